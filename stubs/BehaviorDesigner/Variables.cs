// Stand-in for Behavior Designer's shared variables (BehaviorDesigner.Runtime): SharedFloat, SharedString
// and the GlobalVariables store that every tree can read.
using System.Collections.Generic;

namespace BehaviorDesigner.Runtime
{
	public abstract class SharedVariable
	{
		public string Name { get; set; }
		public abstract object GetValue();
		public abstract void SetValue(object value);
	}

	public class SharedVariable<T> : SharedVariable
	{
		public T Value { get; set; }
		public override object GetValue() { return Value; }
		public override void SetValue(object value) { Value = (T)value; }
	}

	public class SharedFloat : SharedVariable<float>
	{
		public static implicit operator SharedFloat(float value) { return new SharedFloat { Value = value }; }
	}

	public class SharedString : SharedVariable<string>
	{
		public static implicit operator SharedString(string value) { return new SharedString { Value = value }; }
	}

	/// <summary>The variables shared by all trees, by name.</summary>
	public class GlobalVariables
	{
		static GlobalVariables instance;
		readonly Dictionary<string, SharedVariable> variables = new Dictionary<string, SharedVariable>();

		public static GlobalVariables Instance { get { return instance ?? (instance = new GlobalVariables()); } }

		public SharedVariable GetVariable(string name)
		{
			SharedVariable v;
			return variables.TryGetValue(name, out v) ? v : null;
		}

		/// <summary>Sets the named variable, creating it on first use (Behavior Designer's editor would have declared it).</summary>
		public void SetVariableValue(string name, object value)
		{
			SharedVariable v = GetVariable(name);
			if (v == null) variables[name] = v = new SharedVariable<object> { Name = name };
			v.SetValue(value);
		}
	}
}
