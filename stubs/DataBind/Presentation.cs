// Replacement for Data Bind for Unity's presentation side (Slash.Unity.DataBind.Core.Presentation): the
// component holding a context, data providers and the bindings they read.
using System;
using UnityEngine;

namespace Slash.Unity.DataBind.Core.Presentation
{
	/// <summary>Holds the context (any object) that the UI below it is bound to.</summary>
	public class ContextHolder : MonoBehaviour
	{
		public object Context { get; set; }
	}

	/// <summary>A component that supplies a value computed from its bindings and announces when it changes.</summary>
	public abstract class DataProvider : MonoBehaviour
	{
		public event Action<object> ValueChanged;

		public abstract object Value { get; }

		/// <summary>Recomputes the value; called whenever one of the added bindings changes.</summary>
		protected abstract void UpdateValue();

		protected void AddBinding(DataBinding binding)
		{
			if (binding != null) binding.ValueChanged += UpdateValue;
		}

		protected void OnValueChanged(object newValue)
		{
			if (ValueChanged != null) ValueChanged(newValue);
		}
	}

	/// <summary>A value source for a provider: another provider when one is set, else a constant.</summary>
	[Serializable]
	public class DataBinding
	{
		DataProvider provider;
		string constant;

		public event Action ValueChanged;

		public DataProvider Provider
		{
			get { return provider; }
			set
			{
				if (provider != null) provider.ValueChanged -= ProviderChanged;
				provider = value;
				if (provider != null) provider.ValueChanged += ProviderChanged;
				Changed();
			}
		}

		public string Constant
		{
			get { return constant; }
			set { constant = value; Changed(); }
		}

		public object Value { get { return provider != null ? provider.Value : constant; } }

		public T GetValue<T>()
		{
			object value = Value;
			if (value == null) return default(T);
			if (value is T) return (T)value;
			return (T)Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
		}

		void ProviderChanged(object value) { Changed(); }

		void Changed()
		{
			if (ValueChanged != null) ValueChanged();
		}
	}
}
