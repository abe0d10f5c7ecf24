// Replacement for Data Bind for Unity's data side (Slash.Unity.DataBind.Core.Data): contexts, observable
// properties and collections that the bound UI would listen to.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Slash.Unity.DataBind.Core.Data
{
	/// <summary>Base of the data objects a ContextHolder hands to its bindings.</summary>
	public class Context { }

	/// <summary>A value that raises ValueChanged when it is set to a different value.</summary>
	public class Property<T>
	{
		T value;

		public Property() { }
		public Property(T value) { this.value = value; }

		public event Action ValueChanged;

		public T Value
		{
			get { return value; }
			set
			{
				if (EqualityComparer<T>.Default.Equals(this.value, value)) return;
				this.value = value;
				if (ValueChanged != null) ValueChanged();
			}
		}
	}

	/// <summary>A list that raises ItemAdded and ItemRemoved, for views that build one element per item.</summary>
	public class Collection<T> : IEnumerable<T>
	{
		readonly List<T> items = new List<T>();

		public event Action<T> ItemAdded;
		public event Action<T> ItemRemoved;

		public int Count { get { return items.Count; } }
		public T this[int index] { get { return items[index]; } }

		public void Add(T item)
		{
			items.Add(item);
			if (ItemAdded != null) ItemAdded(item);
		}

		public bool Remove(T item)
		{
			if (!items.Remove(item)) return false;
			if (ItemRemoved != null) ItemRemoved(item);
			return true;
		}

		public IEnumerator<T> GetEnumerator() { return items.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}
}
