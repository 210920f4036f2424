using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Scene singleton component: instance is the one in the scene, or else a new object holding
	/// T that survives scene loads (NetHandler.ReStartGame destroys such objects to start afresh).
	/// </summary>
	public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T _instance;

		public static T instance
		{
			get
			{
				if (null == _instance)
				{
					_instance = (T)FindObjectOfType(typeof(T));
					if (null == _instance)
					{
						GameObject go = new GameObject(typeof(T).Name);
						DontDestroyOnLoad(go);
						_instance = go.AddComponent<T>();
					}
				}
				return _instance;
			}
		}

		protected virtual void OnDestroy()
		{
			if (this == _instance)
			{
				_instance = null;
			}
		}
	}
}
