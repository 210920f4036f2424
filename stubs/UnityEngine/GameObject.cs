// Stand-in for Unity's GameObject: a named node with components, active state, lookups and messages by name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// An object in a scene (or, built from a layout by Resources.Load, an asset that only Instantiate copies).
	/// </summary>
	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> _all = new List<GameObject>();

		internal readonly List<Component> _components = new List<Component>();
		internal bool _active = true;
		internal bool _asset;
		internal bool _dontDestroy;
		Transform _transform;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
		}

		internal GameObject(string name, bool building)
		{
			this.name = name;
			_asset = building;
			_transform = new Transform();
			_transform._gameObject = this;
			_components.Add(_transform);
			_all.Add(this);
		}

		public Transform transform { get { return _transform; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return _active; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = _transform; t != null; t = t._parent)
				{
					if (!t._gameObject._active)
					{
						return false;
					}
				}
				return !_transform.root.gameObject._asset && !_destroyed;
			}
		}

		/// <summary>Activates or deactivates the object; OnEnable/OnDisable (and a first Awake) follow as in Unity.</summary>
		public void SetActive(bool value)
		{
			if (_active == value)
			{
				return;
			}
			bool was = activeInHierarchy;
			_active = value;
			PlayerLoop.HierarchyChanged(this, was);
		}

		/// <summary>The active object at a '/' path from a root, or the first active object with that name.</summary>
		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string rootName = slash < 0 ? path : path.Substring(0, slash);
				foreach (GameObject root in SceneObjects())
				{
					if (root._transform._parent != null || root.name != rootName)
					{
						continue;
					}
					Transform t = slash < 0 ? root._transform : root._transform.Find(path.Substring(slash + 1));
					if (t != null && t.gameObject.activeInHierarchy)
					{
						return t.gameObject;
					}
				}
				return null;
			}
			foreach (GameObject go in SceneObjects())
			{
				if (go.name == name && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}

		/// <summary>Every live object in the loaded scenes (not assets), roots first then depth first.</summary>
		internal static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject go in _all.ToArray())
			{
				if (go._transform._parent == null && !go._asset && !go._destroyed)
				{
					foreach (GameObject d in go.SelfAndDescendants())
					{
						yield return d;
					}
				}
			}
		}

		internal IEnumerable<GameObject> SelfAndDescendants()
		{
			yield return this;
			foreach (Transform child in _transform._children.ToArray())
			{
				foreach (GameObject d in child.gameObject.SelfAndDescendants())
				{
					yield return d;
				}
			}
		}

		public T GetComponent<T>()
		{
			foreach (Component c in _components)
			{
				if (c is T t)
				{
					return t;
				}
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			return _components.FirstOrDefault(c => type.IsInstanceOfType(c));
		}

		public Component GetComponent(string type)
		{
			return _components.FirstOrDefault(c => c.GetType().Name == type);
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentsInChildren<T>(false).FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.activeInHierarchy)
			{
				return;
			}
			found.AddRange(go._components.OfType<T>());
			foreach (Transform child in go._transform._children)
			{
				Collect(child.gameObject, includeInactive, found);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>Adds a component; on an active object its Awake and OnEnable run at once.</summary>
		public Component AddComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c._gameObject = this;
			_components.Add(c);
			if (activeInHierarchy)
			{
				PlayerLoop.Wake(c);
			}
			return c;
		}

		/// <summary>Calls the method of that name on every MonoBehaviour of this object (none if it is inactive).</summary>
		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null);
		}

		public void SendMessage(string methodName, object value)
		{
			if (!activeInHierarchy)
			{
				return;
			}
			foreach (Component c in _components.ToArray())
			{
				if (c is MonoBehaviour mb)
				{
					PlayerLoop.Call(mb, methodName, value);
				}
			}
		}

		/// <summary>SendMessage to this object and every active descendant.</summary>
		public void BroadcastMessage(string methodName)
		{
			BroadcastMessage(methodName, null);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			foreach (GameObject go in SelfAndDescendants().ToArray())
			{
				if (go.activeInHierarchy)
				{
					go.SendMessage(methodName, parameter);
				}
			}
		}
	}
}
