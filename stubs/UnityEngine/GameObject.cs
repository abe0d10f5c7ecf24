// Stand-in for Unity's GameObject: a named, tagged holder of components in a transform hierarchy.
// It is live as soon as it is made; components get Awake and OnEnable when they first become active.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keepOnLoad;
		internal bool prefabAsset;
		internal bool active = true;
		Transform trans;

		public string tag = "Untagged";
		public Transform transform { get { return trans; } }
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			SetTransform(new Transform());
			Engine.Register(this);
		}

		internal void SetTransform(Transform t)
		{
			if (trans != null) { components.Remove(trans); trans.MoveTo(t); }
			t.gameObject = this;
			components.Insert(0, t);
			trans = t;
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (trans.parent == null || trans.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (value == active) return;
			bool was = activeInHierarchy;
			active = value;
			Engine.ActiveChanged(this, was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type need in new[] { req.m_Type0, req.m_Type1 })
					if (need != null && GetComponent(need) == null) AddComponent(need);
			if (type == typeof(RectTransform) && !(trans is RectTransform)) { SetTransform(new RectTransform()); return trans; }
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy) Engine.Wake(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component[] GetComponents(Type type) { return components.FindAll(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }
		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy) return default(T);
			T own = GetComponent<T>();
			if (own != null) return own;
			foreach (Transform child in trans) { T found = child.gameObject.GetComponentInChildren<T>(); if (found != null) return found; }
			return default(T);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		/// <summary>
		/// A method name no MonoBehaviour has is silently ignored here; Unity's default SendMessage
		/// logs an error for a missing receiver.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour) Engine.Call(c, methodName, value);
		}

		/// <summary>
		/// Only an exact name matches here; Unity's Find also takes a hierarchy path, parent and
		/// child names joined by a slash.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.Live()) if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
		/// <summary>
		/// A tag that is not defined gives null here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.Live()) if (go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
	}
}
