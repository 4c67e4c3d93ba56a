using System;
using System.Collections.Generic;

namespace Commons
{
    /// <summary>
    /// The smallest item (by CompareTo) comes out first; equal items come out in the order they
    /// went in. Kept as a sorted list, as it only holds a handful of items.
    /// </summary>
    public class PriorityQueue<T> where T : IComparable<T>
    {
        private readonly List<T> items = new List<T>();

        public int Count => items.Count;

        public void Enqueue(T item)
        {
            int index = items.Count;
            while (index > 0 && items[index - 1].CompareTo(item) > 0)
            {
                index--;
            }
            items.Insert(index, item);
        }

        /// <exception cref="InvalidOperationException">The queue is empty.</exception>
        public T Peek()
        {
            if (items.Count == 0)
            {
                throw new InvalidOperationException("The queue is empty");
            }
            return items[0];
        }

        public T Dequeue()
        {
            var first = Peek();
            items.RemoveAt(0);
            return first;
        }

        /// <summary>
        /// Removes the given item (found by reference for classes); false when it isn't queued.
        /// </summary>
        public bool Remove(T item)
        {
            int index = items.FindIndex(x => EqualityComparer<T>.Default.Equals(x, item));
            if (index < 0)
            {
                return false;
            }
            items.RemoveAt(index);
            return true;
        }
    }
}
