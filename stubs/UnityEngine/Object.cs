// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): UnityEngine.Object,
// with Unity's "destroyed objects compare equal to null", Destroy at the end of the frame and Instantiate
// that copies a whole hierarchy and points the references inside it at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId = 1;
		int instanceId = nextId++;
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }
		public int GetInstanceID() { return instanceId; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		public override int GetHashCode() { return instanceId; }
		public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && destroyed); }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) && IsNull(b)) return true;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			EngineHost.QueueDestroy(obj, Time.time + t);
		}
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) EngineHost.DestroyNow(obj); }
		/// <summary>
		/// This stub's empty body does nothing, unlike Unity, which keeps the object alive when a
		/// new scene is loaded.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			Object[] all = FindObjectsOfType(typeof(T));
			T[] result = new T[all.Length];
			for (int i = 0; i < all.Length; i++) result[i] = (T)all[i];
			return result;
		}
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in EngineHost.AllGameObjects())
			{
				if (!go.activeInHierarchy) continue;
				// Asking for a type that GameObject derives from, such as Object itself, finds
				// only the active GameObjects here and skips their components. Unity also returns
				// the components and other loaded objects of that type.
				if (type.IsAssignableFrom(typeof(GameObject))) { found.Add(go); continue; }
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
			}
			return found.ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }
		public static Object Instantiate(Object original) { return Instantiate(original, null, false); }
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
		{
			GameObject srcGo = SourceObject(original);
			if (srcGo == null) return CloneAsset(original);
			Transform t = srcGo.transform;
			GameObject copy = CopyHierarchy(srcGo, parent, instantiateInWorldSpace ? t.position : t.localPosition,
				instantiateInWorldSpace ? t.rotation : t.localRotation, !instantiateInWorldSpace);
			return Pick(original, srcGo, copy);
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Instantiate(original, position, rotation, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			GameObject srcGo = SourceObject(original);
			if (srcGo == null) return CloneAsset(original);
			GameObject copy = CopyHierarchy(srcGo, parent, position, rotation, false);
			return Pick(original, srcGo, copy);
		}

		static GameObject SourceObject(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			if (go != null) return go;
			Component c = original as Component;
			return c != null ? c.gameObject : null;
		}

		static Object Pick(Object original, GameObject srcGo, GameObject copy)
		{
			if (original is GameObject) return copy;
			int index = srcGo.components.IndexOf((Component)original);
			return copy.components[index];
		}

		static Object CloneAsset(Object original)
		{
			Object copy = (Object)original.MemberwiseClone();
			copy.instanceId = nextId++;
			copy.destroyed = false;
			copy.name = original.name + "(Clone)";
			return copy;
		}

		// Copies srcGo with its children: components are made anew and get the serialized fields of their
		// originals; references to objects inside the copied hierarchy are pointed at their copies.
		static GameObject CopyHierarchy(GameObject srcGo, Transform parent, Vector3 position, Quaternion rotation, bool local)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CreateCopies(srcGo, map);
			copy.name = srcGo.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				Component from = pair.Key as Component;
				if (from != null) CopyFields(from, (Component)pair.Value, map);
			}
			copy.transform.SetParent(parent, false);
			if (local) { copy.transform.localPosition = position; copy.transform.localRotation = rotation; }
			else { copy.transform.position = position; copy.transform.rotation = rotation; }
			copy.transform.localScale = srcGo.transform.localScale;
			EngineHost.Activate(copy, true);
			return copy;
		}

		static GameObject CreateCopies(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name, true, src.transform.GetType());
			go.tag = src.tag;
			go.layer = src.layer;
			go.activeSelfValue = src.activeSelf;
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component made = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(made);
				map[c] = made;
			}
			foreach (Transform child in src.transform.children.ToArray())
			{
				GameObject childCopy = CreateCopies(child.gameObject, map);
				childCopy.transform.SetParentRaw(go.transform);
			}
			return go;
		}

		static bool IsSerialized(FieldInfo f, bool engineType)
		{
			if (f.IsStatic || f.IsInitOnly) return false;
			if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			if (f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			if (engineType) return true;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Transform)
			{
				Transform a = (Transform)from, b = (Transform)to;
				b.CopyLocalValues(a);
			}
			for (Type type = from.GetType(); type != null && type != typeof(Component); type = type.BaseType)
			{
				bool engineType = type.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!IsSerialized(f, engineType)) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
				}
			}
			Behaviour fb = from as Behaviour;
			if (fb != null) ((Behaviour)to).enabledValue = fb.enabledValue;
		}

		// Unity's serializer never leaves a serialized field null: a script made at run time gets empty
		// arrays and lists, new instances of [Serializable] classes, and empty strings.
		internal static void FillSerializedFields(object target, int depth)
		{
			if (depth > 6) return;
			for (Type type = target.GetType(); type != null && type.Assembly != typeof(Object).Assembly; type = type.BaseType)
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!IsSerialized(f, false) || f.GetValue(target) != null) continue;
					Type ft = f.FieldType;
					if (ft == typeof(string)) f.SetValue(target, "");
					else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(ft));
					else if (typeof(Object).IsAssignableFrom(ft) || ft.IsAbstract || ft.IsInterface) continue;
					else if (ft.IsClass && (ft.IsDefined(typeof(SerializableAttribute), false) || typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(ft)) && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
					{
						object made = Activator.CreateInstance(ft, true);
						if (!typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(ft)) FillSerializedFields(made, depth + 1);
						f.SetValue(target, made);
					}
				}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null || depth > 8) return value;
			Object uo = value as Object;
			if (uo != null)
			{
				Object mapped;
				return map.TryGetValue(uo, out mapped) ? mapped : value;
			}
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string || typeof(Delegate).IsAssignableFrom(type)) return value;
			if (type.IsArray)
			{
				Array arr = (Array)value;
				Array copy = Array.CreateInstance(type.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (value is IList && type.IsGenericType)
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) list.Add(CopyValue(item, map, depth + 1));
				return list;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && !type.Namespace.StartsWith("System"))
			{
				object copy = type.IsValueType ? value : Activator.CreateInstance(type, true);
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (!IsSerialized(f, type.Assembly == typeof(Object).Assembly)) continue;
					f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
				}
				return copy;
			}
			// Anything else is handed back as the same reference, so the copy shares it with the
			// original. This covers a Dictionary or a class without [Serializable]. Unity does not
			// serialize such fields, so its clone keeps whatever the new instance starts with.
			return value;
		}
	}
}
