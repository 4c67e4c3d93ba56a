using System;
using System.Collections.Generic;

namespace Commons.Unity
{
	/// <summary>
	/// Keeps recycled items for reuse; Get hands out a recycled item or makes a new one with the
	/// factory.
	/// </summary>
	public class ObjectPool<T>
	{
		private readonly Func<T> factory;
		private readonly Stack<T> free = new Stack<T>();
		private Action<T> onRecycle;

		public ObjectPool(Func<T> factory, int initialCount = 0)
		{
			this.factory = factory;
			EnsureCount(initialCount);
		}

		public void OnRecycle(Action<T> action)
		{
			onRecycle = action;
		}

		/// <summary>
		/// Makes items until at least count are waiting in the pool.
		/// </summary>
		public void EnsureCount(int count)
		{
			while (free.Count < count)
			{
				free.Push(factory());
			}
		}

		public T Get()
		{
			return free.Count > 0 ? free.Pop() : factory();
		}

		public void Recycle(T item)
		{
			onRecycle?.Invoke(item);
			free.Push(item);
		}
	}
}
