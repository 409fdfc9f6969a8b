// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): GameObject, with its
// components, tag, layer, activation and lookups.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		Transform transformValue;
		string tagValue = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] components) : this(name, false, typeof(Transform))
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool quiet, Type transformType)
		{
			this.name = name;
			if (typeof(RectTransform).IsAssignableFrom(transformType)) transformValue = new RectTransform();
			else transformValue = new Transform();
			Attach(transformValue);
			EngineHost.Register(this);
		}

		public Transform transform { get { return transformValue; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy
		{
			get
			{
				if (destroyed) return false;
				for (Transform t = transformValue; t != null; t = t.parentValue)
					if (!t.gameObject.activeSelfValue) return false;
				return true;
			}
		}
		/// <summary>
		/// Any string is kept as the tag in this stub, unlike Unity, which throws a UnityException
		/// when a tag that is not defined in the tag manager is set.
		/// </summary>
		public string tag { get { return tagValue; } set { tagValue = value; } }
		/// <summary>
		/// Any int is kept as the layer in this stub, unlike Unity, which reports an error for a
		/// layer outside 0 to 31.
		/// </summary>
		public int layer { get; set; }

		public bool CompareTag(string tag) { return tagValue == tag; }

		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			bool wasActive = activeInHierarchy;
			activeSelfValue = value;
			bool nowActive = activeInHierarchy;
			if (wasActive != nowActive) EngineHost.Activate(this, nowActive);
		}

		internal void Attach(Component c)
		{
			c.gameObjectValue = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			if (typeof(Transform).IsAssignableFrom(componentType))
			{
				if (componentType.IsInstanceOfType(transformValue)) return transformValue;
				Transform made = (Transform)Activator.CreateInstance(componentType, true);
				made.CopyLocalValues(transformValue);
				transformValue.ReplaceWith(made);
				components[components.IndexOf(transformValue)] = made;
				made.gameObjectValue = this;
				transformValue.destroyed = true;
				transformValue = made;
				return made;
			}
			foreach (object a in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				Type required = ((RequireComponent)a).m_Type0;
				if (required != null && GetComponent(required) == null) AddComponent(required);
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			FillSerializedFields(c, 0);
			Attach(c);
			EngineHost.Added(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() { return Collect<T>(this, false, true, false); }
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] all = Collect<T>(this, true, includeInactive, true);
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return Collect<T>(this, true, false, false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Collect<T>(this, true, includeInactive, false); }
		public T GetComponentInParent<T>() { return GetComponentInParent<T>(false); }
		public T GetComponentInParent<T>(bool includeInactive)
		{
			for (Transform t = transformValue; t != null; t = t.parentValue)
			{
				if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
				T found = t.gameObject.GetComponent<T>();
				if (found != null && !(found is Object && !(Object)(object)found)) return found;
			}
			return default(T);
		}

		// Depth-first, this object first, as Unity orders them. activeOnly: children that are inactive in the
		// hierarchy are skipped (the object itself too, as Unity does unless includeInactive).
		static T[] Collect<T>(GameObject root, bool children, bool includeInactive, bool firstOnly, Type filter = null)
		{
			List<T> found = new List<T>();
			Type type = filter ?? typeof(T);
			Walk(root, children, includeInactive, firstOnly, type, found);
			return found.ToArray();
		}
		static void Walk<T>(GameObject go, bool children, bool includeInactive, bool firstOnly, Type type, List<T> found)
		{
			if (children && !includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.components)
			{
				if (c.destroyed || !type.IsInstanceOfType(c)) continue;
				found.Add((T)(object)c);
				if (firstOnly) return;
			}
			if (!children) return;
			foreach (Transform child in go.transform.children.ToArray())
			{
				Walk(child.gameObject, true, includeInactive, firstOnly, type, found);
				if (firstOnly && found.Count > 0) return;
			}
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed && EngineHost.CallMessage(mb, methodName, value, true)) received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in EngineHost.AllGameObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (name.Contains("/"))
				{
					if (go.transform.parentValue != null) continue;
					string trimmed = name.TrimStart('/');
					int slash = trimmed.IndexOf('/');
					if (slash < 0) { if (go.name == trimmed) return go; continue; }
					if (go.name != trimmed.Substring(0, slash)) continue;
					Transform t = go.transform.Find(trimmed.Substring(slash + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				else if (go.name == name) return go;
			}
			return null;
		}
		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws
		/// a UnityException.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in EngineHost.AllGameObjects())
				if (go.activeInHierarchy && go.tagValue == tag) found.Add(go);
			return found.ToArray();
		}
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
