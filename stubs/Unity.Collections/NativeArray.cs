// Stand-in for Unity.Collections (NativeArray, Allocator, ReadOnlyAttribute): a NativeArray is a
// managed array; copies of it share the same elements, as copies of Unity's do.
using System;

namespace Unity.Collections
{
    public enum Allocator
    {
        Invalid,
        None,
        Temp,
        TempJob,
        Persistent,
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter)]
    public sealed class ReadOnlyAttribute : Attribute
    {
    }

    public partial struct NativeArray<T> : IDisposable where T : struct
    {
        private T[] items;

        public NativeArray(int length, Allocator allocator)
        {
            items = new T[length];
        }

        public T this[int index]
        {
            get { return items[index]; }
            set { items[index] = value; }
        }

        public int Length
        {
            get { return items == null ? 0 : items.Length; }
        }

        public void Dispose()
        {
            items = null;
        }
    }
}
