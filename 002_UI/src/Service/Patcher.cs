/*
 * Rebuilds a protobuf-serialized object from a Patch made of instructions. Each instruction either
 * supplies literal bytes or copies a run of the source. The typed overload serializes the source,
 * applies the instructions to those bytes and deserializes the result as T.
 */
using System;
using System.IO;
using Proto;
using ProtoBuf;

namespace Service
{
	public class Patcher<T> where T : class
	{
		private static readonly ProtoSerializer protoSerializer = new ProtoSerializer();

		public T apply(Object source, Patch patch)
		{
			byte[] sourceBytes;
			using (var ms = new MemoryStream())
			{
				protoSerializer.Serialize(ms, source);
				sourceBytes = ms.ToArray();
			}

			var resultBytes = apply(sourceBytes, patch);

			var resultStream = new MemoryStream(resultBytes);
			return protoSerializer.Deserialize(resultStream, null, typeof(T)) as T;
		}

		public Byte[] apply(Byte[] source, Patch patch)
		{
			// A first pass sums the output length to presize the stream; for example, 4 literal
			// bytes plus a 10-byte copy give 14.
			var size = 0;
			foreach (var pdc in patch.instructions)
			{
				if (pdc.data != null)
				{
					size += pdc.data.Length;
				}
				else
				{
					size += pdc.length;
				}
			}

            var target = new MemoryStream(size);

		    foreach (var pdc in patch.instructions)
		    {
                if (pdc.data != null)
                {
                    target.Write(pdc.data, 0, pdc.data.Length);
                }
                else
                {
                    target.Write(source, (int) pdc.offset, pdc.length);
                }
		    }
            return target.ToArray();
		}
	}
}
