// Stand-in for Unity's Component, Transform, Behaviour and the inert components (renderers, colliders, Camera, Animator, AudioSource).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A part attached to a GameObject.</summary>
	public class Component : Object
	{
		internal GameObject _gameObject;

		public GameObject gameObject { get { return _gameObject; } }

		public Transform transform { get { return _gameObject.transform; } }

		public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }

		public Collider collider { get { return _gameObject.GetComponent<Collider>(); } }

		public T GetComponent<T>()
		{
			return _gameObject.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return _gameObject.GetComponent(type);
		}

		public Component GetComponent(string type)
		{
			return _gameObject.GetComponent(type);
		}

		public T GetComponentInChildren<T>()
		{
			return _gameObject.GetComponentInChildren<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] found = _gameObject.GetComponentsInChildren<T>(includeInactive);
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return _gameObject.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return _gameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public void SendMessage(string methodName)
		{
			_gameObject.SendMessage(methodName, null);
		}

		public void SendMessage(string methodName, object value)
		{
			_gameObject.SendMessage(methodName, value);
		}

		public void BroadcastMessage(string methodName)
		{
			_gameObject.BroadcastMessage(methodName, null);
		}
	}

	/// <summary>Position, rotation and scale, and the place in the hierarchy.</summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();
		internal Vector3 _localPosition;
		internal Quaternion _localRotation = Quaternion.identity;
		internal Vector3 _localScale = Vector3.one;

		/// <summary>Setting the parent keeps the world position, as in Unity; activation follows the new parent.</summary>
		public Transform parent
		{
			get { return _parent; }
			set { SetParent(value, true); }
		}

		internal void SetParent(Transform p, bool worldPositionStays)
		{
			if ((object)p == _parent)
			{
				return;
			}
			for (Transform t = p; t != null; t = t._parent)
			{
				if (t == this)
				{
					return;
				}
			}
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool was = gameObject.activeInHierarchy;
			if (_parent != null)
			{
				_parent._children.Remove(this);
			}
			_parent = p;
			if (p != null)
			{
				p._children.Add(this);
				if (p.root.gameObject._asset == false)
				{
					_gameObject._asset = false;
				}
			}
			if (worldPositionStays)
			{
				rotation = rot;
				position = pos;
				Vector3 ps = p != null ? p.lossyScale : Vector3.one;
				_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			PlayerLoop.HierarchyChanged(gameObject, was);
		}

		static float Div(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		internal Transform root
		{
			get
			{
				Transform t = this;
				while (t._parent != null)
				{
					t = t._parent;
				}
				return t;
			}
		}

		public int childCount { get { return _children.Count; } }

		public Transform GetChild(int index)
		{
			if (index < 0 || index >= _children.Count)
			{
				throw new UnityException("Transform child out of bounds");
			}
			return _children[index];
		}

		/// <summary>The descendant at a '/' path of child names (active or not), or null.</summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0)
				{
					continue;
				}
				Transform next = null;
				foreach (Transform c in t._children)
				{
					if (c.name == part && !c._destroyed)
					{
						next = c;
						break;
					}
				}
				if (next == null)
				{
					return null;
				}
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		public IEnumerator GetEnumerator()
		{
			// Yields a copy of the child list, so children moved or added during a foreach do not
			// change what is visited, unlike Unity, whose enumerator reads the live children by
			// index.
			return _children.ToArray().GetEnumerator();
		}

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }

		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }

		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

		internal Vector3 lossyScale
		{
			get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set
			{
				if (_parent == null)
				{
					_localRotation = value;
				}
				else
				{
					Quaternion p = _parent.rotation;
					_localRotation = new Quaternion(-p.x, -p.y, -p.z, p.w) * value;
				}
			}
		}

		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
			set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 scaled = Vector3.Scale(lossyScale, p);
			return position + rotation * scaled;
		}

		public Vector3 TransformVector(Vector3 v)
		{
			return rotation * Vector3.Scale(lossyScale, v);
		}

		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Quaternion r = rotation;
			Vector3 local = new Quaternion(-r.x, -r.y, -r.z, r.w) * (p - position);
			Vector3 s = lossyScale;
			return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return _localRotation.eulerAngles; }
			set { _localRotation = Quaternion.Euler(value); }
		}

		public Vector3 up { get { return rotation * Vector3.up; } }

		public void Rotate(Vector3 axis, float angle)
		{
			_localRotation = _localRotation * Quaternion.AngleAxis(angle, axis);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			_localRotation = _localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt(Transform target)
		{
			Vector3 d = (target.position - position).normalized;
			if (d.sqrMagnitude == 0f)
			{
				return;
			}
			float yaw = (float)(Math.Atan2(d.x, d.z) * 180.0 / Math.PI);
			float pitch = (float)(-Math.Asin(Math.Clamp(d.y, -1f, 1f)) * 180.0 / Math.PI);
			rotation = Quaternion.Euler(pitch, yaw, 0f);
		}
	}

	/// <summary>A component that can be switched on and off.</summary>
	public class Behaviour : Component
	{
		internal bool _enabled = true;

		/// <summary>Switching calls OnEnable/OnDisable on an active, awake behaviour, as in Unity.</summary>
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled != value)
				{
					_enabled = value;
					PlayerLoop.EnabledChanged(this);
				}
			}
		}

		public bool isActiveAndEnabled { get { return _enabled && _gameObject.activeInHierarchy; } }
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message)
		{
		}
	}

	/// <summary>Inert: holds materials and sorting settings.</summary>
	public class Renderer : Component
	{
		Material[] _materials = new Material[] { new Material((Shader)null) };

		public bool enabled = true;
		public string sortingLayerName = "Default";

		/// <summary>
		/// Reads and writes the first stored material directly, unlike Unity, where
		/// renderer.material gives this renderer its own copy of a shared material.
		/// </summary>
		public Material material { get { return _materials[0]; } set { _materials = new Material[] { value }; } }

		public Material[] materials { get { return _materials; } set { _materials = value; } }
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
		public Sprite sprite;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	/// <summary>Inert: a collider; Physics.Raycast hits the one under the player's pointer.</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	/// <summary>Inert: remembers the state it is played or set to.</summary>
	public class Animator : Behaviour
	{
		public float speed = 1f;

		/// <summary>
		/// The state name is ignored here, unlike Unity, where Play switches the animator to that
		/// state.
		/// </summary>
		public void Play(string stateName)
		{
		}

		public void Rebind()
		{
		}

		public void StartPlayback()
		{
		}

		public void StopPlayback()
		{
		}
	}

	/// <summary>Inert: no sound.</summary>
	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public bool mute;
		public AudioClip clip;

		public void Play() { }

		public void PlayOneShot(AudioClip clip) { }
	}

	/// <summary>A camera; the first camera enabled in the scene is Camera.main. Screen and world are the same plane here.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 1f;

		/// <summary>The first enabled camera tagged MainCamera, else the first enabled camera.</summary>
		public static Camera main
		{
			get
			{
				Camera[] all = allCameras;
				foreach (Camera c in all)
				{
					if (c.gameObject.tag == "MainCamera")
					{
						return c;
					}
				}
				// With no enabled camera tagged MainCamera this falls back to the first enabled
				// camera, unlike Unity, where Camera.main is then null.
				return all.Length > 0 ? all[0] : null;
			}
		}

		public static Camera[] allCameras
		{
			get
			{
				var all = new List<Camera>();
				foreach (GameObject go in GameObject.SceneObjects())
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.isActiveAndEnabled)
					{
						all.Add(c);
					}
				}
				return all.ToArray();
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			// Returns the point unchanged, ignoring the camera's position, rotation and size,
			// unlike Unity, which projects screen pixels into the world.
			return position;
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			// The ray starts at the screen point itself and runs along world forward whatever the
			// camera's pose, unlike Unity, which casts from the camera through that pixel.
			return new Ray(position, Vector3.forward);
		}
	}
}
