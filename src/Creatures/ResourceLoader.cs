/*
 * Loads Unity assets from Resources and keeps them in one static dictionary. Every overload ends
 * in LoadResource(path, type), which returns the cached asset or calls Resources.Load and stores
 * only non-null results. CreatePrefab overloads instantiate a copy of the cached GameObject, then
 * either reparent it or set its world position and rotation. ReleaseAllResource empties the
 * dictionary so later calls load again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Front end of Resources: a path and a name are joined into one resource path, and what is
	/// loaded stays cached (PreLoadResourceHandler loads ahead of use) until ReleaseAllResource
	/// drops the cache.
	/// </summary>
	public static class ResourceLoader
	{
		/// <summary>
		/// The key is the path plus ':' plus the type's short name, so one path asked for as
		/// GameObject and as Object makes two entries, e.g. 'UI/Panel:GameObject' and
		/// 'UI/Panel:Object'.
		/// </summary>
		private static Dictionary<string, UnityEngine.Object> _cache = new Dictionary<string, UnityEngine.Object>();

		/// <summary>
		/// A null or empty path gives just the name, and a path already ending in '/' gets no
		/// second slash: ('UI', 'Btn') and ('UI/', 'Btn') both give 'UI/Btn'.
		/// </summary>
		private static string MakePath(string path, string name)
		{
			if (string.IsNullOrEmpty(path) || path.EndsWith("/"))
			{
				return path + name;
			}
			return path + "/" + name;
		}

		public static UnityEngine.Object LoadResource(string path)
		{
			return LoadResource(path, typeof(UnityEngine.Object));
		}

		public static UnityEngine.Object LoadResource(string path, string name)
		{
			return LoadResource(MakePath(path, name), typeof(UnityEngine.Object));
		}

		public static UnityEngine.Object LoadResource(string path, string name, Type type)
		{
			return LoadResource(MakePath(path, name), type);
		}

		public static UnityEngine.Object LoadResource(string path, Type type)
		{
			UnityEngine.Object res;
			string key = path + ":" + type.Name;
			// An unloaded (destroyed) asset is loaded again.
			if (_cache.TryGetValue(key, out res) && null != res)
			{
				return res;
			}

			res = Resources.Load(path, type);
			// Failures are not cached, so each later call for this path tries Resources.Load again
			// and logs again.
			if (res == null)
			{
				Debug.LogError("ResourceLoader: no resource " + path);
				return null;
			}
			_cache[key] = res;
			return res;
		}

		public static GameObject CreatePrefab(string path)
		{
			GameObject prefab = LoadResource(path, typeof(GameObject)) as GameObject;
			if (prefab == null)
			{
				return null;
			}
			return (GameObject)UnityEngine.Object.Instantiate(prefab);
		}

		public static GameObject CreatePrefab(string path, string name)
		{
			return CreatePrefab(MakePath(path, name));
		}

		/// <summary>
		/// The copy is put under parent with the prefab's own local position, rotation and scale.
		/// </summary>
		public static GameObject CreatePrefab(string path, Transform parent)
		{
			GameObject go = CreatePrefab(path);
			if (go != null)
			{
				Vector3 pos = go.transform.localPosition;
				Quaternion rot = go.transform.localRotation;
				Vector3 scale = go.transform.localScale;
				// Setting parent keeps the world pose and rewrites the local values, so the
				// prefab's saved local position, rotation and scale are put back after it.
				go.transform.parent = parent;
				go.transform.localPosition = pos;
				go.transform.localRotation = rot;
				go.transform.localScale = scale;
			}
			return go;
		}

		public static GameObject CreatePrefab(string path, string name, Transform parent)
		{
			return CreatePrefab(MakePath(path, name), parent);
		}

		public static GameObject CreatePrefab(string path, Vector3 position)
		{
			return CreatePrefab(path, position, Quaternion.identity);
		}

		public static GameObject CreatePrefab(string path, string name, Vector3 position)
		{
			return CreatePrefab(MakePath(path, name), position, Quaternion.identity);
		}

		public static GameObject CreatePrefab(string path, string name, Vector3 position, Quaternion rotation)
		{
			return CreatePrefab(MakePath(path, name), position, rotation);
		}

		private static GameObject CreatePrefab(string path, Vector3 position, Quaternion rotation)
		{
			GameObject prefab = LoadResource(path, typeof(GameObject)) as GameObject;
			if (prefab == null)
			{
				return null;
			}
			GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
			go.transform.position = position;
			go.transform.rotation = rotation;
			return go;
		}

		public static void ReleaseAllResource()
		{
			// Only the dictionary is emptied; assets already loaded or instantiated are not
			// unloaded here, and the next request for any path goes to Resources.Load.
			_cache.Clear();
		}
	}
}
