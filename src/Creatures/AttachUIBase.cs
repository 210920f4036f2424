using System;
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Base of a shared panel that content views borrow: Attach moves it under a view's slot and
	/// shows it, Detach hides it and returns it under the attach root. Parts are keyed by the
	/// number their names start with, as in ContentsViewBase.
	/// </summary>
	public abstract class AttachUIBase : MonoBehaviour
	{
		private static Transform _attachUIParent = null;

		private Dictionary<int, GameObject> _parts = new Dictionary<int, GameObject>();
		private bool _isInitialize = false;

		public abstract void OnInitialize();

		void InitAttachUI()
		{
			if (_isInitialize == true) return;
			_isInitialize = true;
			_parts = UI.GetUIChildList<GameObject>(this.gameObject);
			this.OnInitialize();
		}

		/// <summary>
		/// The panel takes the slot's position and scale.
		/// </summary>
		public virtual void Attach(Transform parentTrs)
		{
			InitAttachUI();
			transform.parent = parentTrs;
			transform.localPosition = Vector3.zero;
			transform.localScale = Vector3.one;
			gameObject.SetActive(true);
		}

		public virtual void Detach()
		{
			gameObject.SetActive(false);
			if (null != _attachUIParent)
			{
				transform.parent = _attachUIParent;
			}
		}

		protected T GetPart<T>(Enum partEnum) where T : UnityEngine.Object
		{
			return GetPart<T>(Convert.ToInt32(partEnum));
		}

		protected T GetPart<T>(int partIndex) where T : UnityEngine.Object
		{
			if (_parts.ContainsKey(partIndex) == false) return null;
			if (typeof(T) == typeof(GameObject))
			{
				return _parts[partIndex] as T;
			}
			return _parts[partIndex].GetComponent(typeof(T)) as T;
		}

		/// <summary>
		/// ContentsViewBase.InitializeAttachUI registers the panels; this keeps their root for
		/// Detach.
		/// </summary>
		public static void InitializeAttachUI(GameObject attachUIParent)
		{
			_attachUIParent = attachUIParent.transform;
		}
	}
}
