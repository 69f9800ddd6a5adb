using System;
using System.IO;
using ProtoBuf.Meta;

/// <summary>
/// Reads and writes the Proto contracts with protobuf-net. Every instance shares the default
/// runtime model, which builds each contract's serializer on first use.
/// </summary>
public class ProtoSerializer
{
	public void Serialize(Stream dest, object value)
	{
		RuntimeTypeModel.Default.Serialize(dest, value);
	}

	/// <summary>
	/// Reads into value when it is not null, otherwise into a new instance of type.
	/// </summary>
	public object Deserialize(Stream source, object value, Type type)
	{
		return RuntimeTypeModel.Default.Deserialize(source, value, type);
	}
}
