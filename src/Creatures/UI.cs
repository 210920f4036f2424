using System;
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Part lookup of the layouts: a child is keyed by the number its name starts with ("03_OK" is
	/// part 3); children whose names start with no number, or that lack a T, are left out.
	/// </summary>
	public static class UI
	{
		public static Dictionary<int, T> GetUIChildList<T>(GameObject parent) where T : UnityEngine.Object
		{
			Dictionary<int, T> list = new Dictionary<int, T>();
			GetUIChildList<T>(list, parent);
			return list;
		}

		/// <summary>
		/// Adds the children of parent to list; a key already there is replaced.
		/// </summary>
		public static void GetUIChildList<T>(Dictionary<int, T> list, GameObject parent) where T : UnityEngine.Object
		{
			Transform trs = parent.transform;
			for (int i = 0; i < trs.childCount; ++i)
			{
				Transform child = trs.GetChild(i);
				int key = GetPartNumber(child.name);
				if (key < 0)
				{
					continue;
				}

				T part = null;
				if (typeof(T) == typeof(GameObject))
				{
					part = child.gameObject as T;
				}
				else
				{
					part = child.GetComponent(typeof(T)) as T;
				}

				if (null != part)
				{
					list[key] = part;
				}
			}
		}

		/// <summary>
		/// The number a name starts with, or -1 when it starts with no digit.
		/// </summary>
		private static int GetPartNumber(string name)
		{
			int count = 0;
			while (count < name.Length && char.IsDigit(name[count]))
			{
				++count;
			}
			if (0 == count)
			{
				return -1;
			}
			return Convert.ToInt32(name.Substring(0, count));
		}

		public static void RemoveAllChildObject(GameObject parent)
		{
			RemoveAllChildObject(parent.transform);
		}

		public static void RemoveAllChildObject(Transform parent)
		{
			for (int i = parent.childCount - 1; i >= 0; --i)
			{
				UnityEngine.Object.Destroy(parent.GetChild(i).gameObject);
			}
		}

		/// <summary>
		/// An EventDelegate parameter whose value is obj (of the given type) itself.
		/// </summary>
		public static EventDelegate.Parameter MakeParameter(UnityEngine.Object obj, Type type)
		{
			EventDelegate.Parameter param = new EventDelegate.Parameter();
			param.value = obj;
			return param;
		}
	}
}
