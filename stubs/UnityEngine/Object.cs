// Stand-in for UnityEngine.Object: names, Unity's null check for destroyed objects, Destroy, Instantiate, FindObjectOfType, DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Base of everything the engine owns. A destroyed object compares equal to null, as in Unity.
	/// </summary>
	public class Object
	{
		string _name = "";
		internal bool _destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		/// <summary>Destroys the object at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		/// <summary>Destroys the object after t seconds of game time (at the end of that frame).</summary>
		public static void Destroy(Object obj, float t)
		{
			if ((object)obj != null)
			{
				PlayerLoop.QueueDestroy(obj, t);
			}
		}

		/// <summary>A copy of the object; a GameObject or component is copied with its whole tree.</summary>
		public static Object Instantiate(Object original)
		{
			if ((object)original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			return Cloner.Clone(original);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		/// <summary>The first active object of the type in the loaded scenes.</summary>
		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in GameObject.SceneObjects())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (type == typeof(GameObject))
				{
					return go;
				}
				foreach (Component c in go._components)
				{
					if (type.IsInstanceOfType(c) && !(c is Behaviour b && !b.enabled))
					{
						return c;
					}
				}
			}
			return null;
		}

		/// <summary>Keeps the object's root alive when another scene is loaded.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
			{
				go.transform.root.gameObject._dontDestroy = true;
			}
		}

		static bool Alive(Object o)
		{
			return (object)o != null && !o._destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			if ((object)a == null || (object)b == null)
			{
				return !Alive(a) && !Alive(b);
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return Alive(o);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : (other == null && !Alive(this));
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}
	}

	/// <summary>
	/// Instantiate's deep copy: objects, components and their inspector fields (public or [SerializeField];
	/// every field for the stand-ins' own types), with references into the copied tree pointed at the copies.
	/// </summary>
	static class Cloner
	{
		public static Object Clone(Object original)
		{
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp == null)
			{
				Object copy = (Object)CloneMethod.Invoke(original, null);
				copy._destroyed = false;
				return copy;
			}
			GameObject source = go ?? comp.gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject result = CopyTree(source, null, map);
			result.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component from && !(from is Transform))
				{
					CopyFields(from, pair.Value, map, 0);
				}
			}
			foreach (GameObject d in result.SelfAndDescendants())
			{
				d._asset = false;
			}
			PlayerLoop.Enter(result);
			return go != null ? result : map[comp];
		}

		static readonly MethodInfo CloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, true);
			copy._active = source._active;
			copy.tag = source.tag;
			copy.layer = source.layer;
			map[source] = copy;
			Transform st = source.transform, ct = copy.transform;
			map[st] = ct;
			ct._localPosition = st._localPosition;
			ct._localRotation = st._localRotation;
			ct._localScale = st._localScale;
			if (parent != null)
			{
				ct._parent = parent;
				parent._children.Add(ct);
			}
			foreach (Component c in source._components)
			{
				if (c is Transform)
				{
					continue;
				}
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n._gameObject = copy;
				copy._components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in st._children)
			{
				CopyTree(child.gameObject, ct, map);
			}
			return copy;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				bool standIn = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool inspected = f.IsPublic || standIn || f.IsDefined(typeof(SerializeField), false);
					if (inspected && !f.IsDefined(typeof(NonSerializedAttribute), false) && (standIn || !f.IsInitOnly) && Serialized(f.FieldType))
					{
						f.SetValue(to, Remap(f.GetValue(from), map, depth));
					}
				}
			}
			if (from is Behaviour b)
			{
				((Behaviour)to)._enabled = b._enabled;
			}
		}

		/// <summary>Whether Unity would keep a field of this type in a prefab (dictionaries, delegates and the like it does not).</summary>
		static bool Serialized(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
			{
				return true;
			}
			if (t.IsArray)
			{
				return t.GetArrayRank() == 1 && Serialized(t.GetElementType());
			}
			if (t.IsGenericType)
			{
				return t.GetGenericTypeDefinition() == typeof(List<>) && Serialized(t.GetGenericArguments()[0]);
			}
			if (typeof(Delegate).IsAssignableFrom(t) || t.Assembly.GetName().Name.StartsWith("System"))
			{
				return false;
			}
			return t.IsValueType && t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false);
		}

		/// <summary>The copy's value: references into the copied tree point at the copies; arrays, lists and [Serializable] objects are copied.</summary>
		static object Remap(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null || value is string || value.GetType().IsValueType)
			{
				return value;
			}
			if (value is Object o)
			{
				return map.TryGetValue(o, out Object c) ? c : o;
			}
			if (value is Array array)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
				{
					copy.SetValue(Remap(copy.GetValue(i), map, depth), i);
				}
				return copy;
			}
			if (value is IList list)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
				{
					copy.Add(Remap(item, map, depth));
				}
				return copy;
			}
			if (depth >= 7)
			{
				return null;
			}
			object fresh = RuntimeHelpers.GetUninitializedObject(value.GetType());
			CopyFields(value, fresh, map, depth + 1);
			return fresh;
		}
	}
}
