// Stand-in for Spine's ExposedList: a list whose backing array (Items) is open to the caller.
using System;

namespace Spine
{
    public class ExposedList<T>
    {
        public T[] Items = new T[0];
        public int Count;

        public void Add(T item)
        {
            if (Count == Items.Length)
            {
                Array.Resize(ref Items, Math.Max(4, Count * 2));
            }
            Items[Count++] = item;
        }

        public void Resize(int newSize)
        {
            if (newSize > Items.Length)
            {
                Array.Resize(ref Items, newSize);
            }
            for (int i = newSize; i < Count; i++)
            {
                Items[i] = default(T);
            }
            Count = newSize;
        }
    }
}
