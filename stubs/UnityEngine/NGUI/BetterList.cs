// Stand-in for NGUI's BetterList<T>: a growable array whose buffer and size the caller reads directly.
using System;

public class BetterList<T>
{
    /// <summary>
    /// Starts as an empty array here. In NGUI the buffer is null until the first Add.
    /// </summary>
    public T[] buffer = new T[0];
    public int size;

    public T this[int i]
    {
        get { return buffer[i]; }
        set { buffer[i] = value; }
    }

    public void Add(T item)
    {
        if (size == buffer.Length)
        {
            Array.Resize(ref buffer, Math.Max(8, buffer.Length * 2));
        }
        buffer[size++] = item;
    }

    public void Clear()
    {
        size = 0;
    }
}
