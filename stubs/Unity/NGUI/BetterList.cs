// Stands in for NGUI's BetterList<T>: a growable list that exposes its buffer and size (NGUI fills
// vertex buffers through it).
using System.Collections.Generic;

public class BetterList<T>
{
	/// <summary>The backing array; only the first <see cref="size"/> entries are in use.</summary>
	public T[] buffer;

	/// <summary>The number of entries in use.</summary>
	public int size = 0;

	public T this[int i]
	{
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	public void Add(T item)
	{
		if (buffer == null || size == buffer.Length)
		{
			var grown = new T[buffer == null ? 32 : buffer.Length * 2];
			if (buffer != null)
				System.Array.Copy(buffer, grown, size);
			buffer = grown;
		}
		buffer[size++] = item;
	}

	/// <summary>Empties the list and keeps the buffer for reuse.</summary>
	public void Clear()
	{
		size = 0;
	}

	public T[] ToArray()
	{
		var result = new T[size];
		if (size > 0)
			System.Array.Copy(buffer, result, size);
		return result;
	}

	public IEnumerator<T> GetEnumerator()
	{
		for (int i = 0; i < size; i++)
			yield return buffer[i];
	}
}
