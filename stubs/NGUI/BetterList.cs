// Stands in for NGUI's BetterList<T>: a growable list whose buffer and size the game reads directly.
using System.Collections.Generic;

public class BetterList<T>
{
	public T[] buffer;
	public int size;

	public T this[int i]
	{
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	public IEnumerator<T> GetEnumerator()
	{
		for (int i = 0; i < size; i++)
		{
			yield return buffer[i];
		}
	}

	public void Add(T item)
	{
		if (buffer == null || size == buffer.Length)
		{
			System.Array.Resize(ref buffer, size == 0 ? 8 : size * 2);
		}
		buffer[size++] = item;
	}

	public void Clear()
	{
		if (buffer != null)
		{
			System.Array.Clear(buffer, 0, size);
		}
		size = 0;
	}

	public T Pop()
	{
		if (size == 0)
		{
			return default(T);
		}
		T item = buffer[--size];
		buffer[size] = default(T);
		return item;
	}

	public void RemoveAt(int index)
	{
		if (index < 0 || index >= size)
		{
			return;
		}
		--size;
		System.Array.Copy(buffer, index + 1, buffer, index, size - index);
		buffer[size] = default(T);
	}
}
