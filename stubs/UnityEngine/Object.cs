// Stand-in for UnityEngine.Object (Unity 4): fake null, name, Destroy, DontDestroyOnLoad, Find, Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		internal readonly int id = ++lastId;
		internal bool destroyed;
		// Left by an earlier game at EngineHost.Reset: a new process would hold none of it.
		internal bool stale;
		internal bool keepOnLoad;
		string objectName = "";

		public string name
		{
			get { Component c = this as Component; return c != null && c.go != null ? c.go.name : objectName; }
			set { Component c = this as Component; if (c != null && c.go != null) c.go.name = value; else objectName = value; }
		}

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static implicit operator bool(Object o) { return Alive(o); }

		// As Unity: a destroyed object equals null.
		public static bool operator ==(Object a, Object b)
		{
			bool la = Alive(a), lb = Alive(b);
			return la && lb ? ReferenceEquals(a, b) : la == lb;
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		// Takes effect at the end of the frame (after t seconds of game time).
		public static void Destroy(Object obj, float t)
		{
			if (Alive(obj))
				EngineHost.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (Alive(obj))
				EngineHost.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			if (!Alive(obj))
				return;
			Component c = obj as Component;
			(c != null ? c.go : obj).keepOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			List<Object> found = EngineHost.FindObjects(type, true);
			return found.Count > 0 ? found[0] : null;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		// The array is of the asked type, so `as T[]` works as in Unity.
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = EngineHost.FindObjects(type, false);
			Object[] result = (Object[])Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), found.Count);
			found.CopyTo(result);
			return result;
		}

		public static Object Instantiate(Object original) { return Clone(original, false, Vector3.zero, Quaternion.identity); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, true, position, rotation); }

		// Copies the whole object tree of a GameObject or Component (a scene object, even from a prefab): every component's
		// fields; references into the copied tree point at the copies. Awake/OnEnable follow once the copy is whole.
		static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (!Alive(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			Component component = original as Component;
			GameObject source = component != null ? component.go : original as GameObject;
			if (source == null)
			{
				Object copy = (Object)New(original.GetType());
				map[original] = copy;
				CopyFields(original, copy, map);
				copy.name = original.name + "(Clone)";
				if (copy is ScriptableObject)
					EngineHost.AddAsset((ScriptableObject)copy);
				return copy;
			}
			List<Component> created = new List<Component>(), sources = new List<Component>();
			GameObject root;
			EngineHost.deferDepth++;
			try
			{
				root = CopyTree(source, null, map, created, sources);
				for (int i = 0; i < created.Count; i++)
				{
					Component from = sources[i], c = created[i];
					CopyFields(from, c, map);
					if (c is Behaviour)
						((Behaviour)c).enabledValue = ((Behaviour)from).enabledValue;
				}
				root.name = source.name + "(Clone)";
				if (place)
				{
					root.transformValue.position = position;
					root.transformValue.rotation = rotation;
				}
				foreach (Component c in created)
				{
					EngineHost.Register(c);
					EngineHost.Refresh(c);
				}
			}
			finally
			{
				EngineHost.deferDepth--;
			}
			EngineHost.Flush();
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject source, GameObject parent, Dictionary<object, object> map, List<Component> created, List<Component> sources)
		{
			GameObject g = new GameObject(source.name, false);
			g.layer = source.layer;
			g.tag = source.tag;
			g.activeSelfValue = source.activeSelfValue;
			Transform from = source.transformValue, to = g.transformValue;
			map[source] = g;
			map[from] = to;
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			if (parent != null)
			{
				to.parentValue = parent.transformValue;
				parent.transformValue.children.Add(to);
			}
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component copy = (Component)New(c.GetType());
				g.Attach(copy);
				map[c] = copy;
				created.Add(copy);
				sources.Add(c);
			}
			foreach (Transform child in from.children)
				CopyTree(child.go, g, map, created, sources);
			return g;
		}

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static readonly Dictionary<Type, bool> plainStructs = new Dictionary<Type, bool>();

		static object New(Type type)
		{
			return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
		}

		// Instance fields of every access level through the class hierarchy, below the engine's own base classes.
		static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] fields;
			if (fieldCache.TryGetValue(type, out fields))
				return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			// Private fields that lack [SerializeField], and fields marked [NonSerialized], are
			// collected too, so Instantiate in this stub copies their values. Unity's Instantiate
			// goes through serialization and leaves such fields as the new object's initialiser
			// sets them.
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour)
				&& t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly || type.IsValueType)
						list.Add(f);
			return fieldCache[type] = list.ToArray();
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(from.GetType()))
			{
				object value;
				if (Map(f.GetValue(from), map, out value))
					f.SetValue(to, value);
			}
		}

		// The copy of one field value; false leaves the field as the new object's initialiser gave it (delegates, plain
		// classes that are neither [Serializable] nor the engine's own).
		static bool Map(object value, Dictionary<object, object> map, out object result)
		{
			result = value;
			if (value == null || value is string)
				return true;
			object mapped;
			if (value is Object)
			{
				if (map.TryGetValue(value, out mapped))
					result = mapped;
				return true;
			}
			Type type = value.GetType();
			if (type.IsValueType)
			{
				if (!type.IsPrimitive && !type.IsEnum && !IsPlainStruct(type))
					CopyFields(value, value, map);
				return true;
			}
			if (value is Delegate || value is YieldInstruction)
				return false;
			if (map.TryGetValue(value, out mapped))
			{
				result = mapped;
				return true;
			}
			if (value is Array)
			{
				Array from = (Array)value;
				Array to = Array.CreateInstance(type.GetElementType(), from.Length);
				for (int i = 0; i < from.Length; i++)
					to.SetValue(Element(from.GetValue(i), map), i);
				result = to;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList to = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
					to.Add(Element(item, map));
				result = to;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				// Dictionary fields keep their entries in the copy here. Unity does not serialize
				// dictionaries, so its Instantiate leaves them as the initialiser gave them.
				IDictionary to = (IDictionary)Activator.CreateInstance(type);
				foreach (DictionaryEntry item in (IDictionary)value)
					to[Element(item.Key, map)] = Element(item.Value, map);
				result = to;
				return true;
			}
			if (type.Assembly != typeof(object).Assembly && (type.IsDefined(typeof(SerializableAttribute), false) || type.Assembly == typeof(Object).Assembly))
			{
				object copy = New(type);
				// In this stub, one copy stands for every reference to the same instance. Unity 4
				// serializes such classes inline, so fields that shared one instance each get
				// their own separate copy there.
				map[value] = copy;
				CopyFields(value, copy, map);
				result = copy;
				return true;
			}
			return false;
		}

		static object Element(object value, Dictionary<object, object> map)
		{
			object result;
			return Map(value, map, out result) ? result : value;
		}

		static bool IsPlainStruct(Type type)
		{
			bool plain;
			if (plainStructs.TryGetValue(type, out plain))
				return plain;
			plain = true;
			foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.FieldType.IsPrimitive && !f.FieldType.IsEnum && (!f.FieldType.IsValueType || !IsPlainStruct(f.FieldType)))
					plain = false;
			return plainStructs[type] = plain;
		}
	}
}
