using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Holder of one network handler: instance is a T component on its own object that survives
	/// scene loads, made again after NetHandler.ReStartGame has destroyed it.
	/// </summary>
	public class NetSingleton<T> where T : NetHandler
	{
		private static T _instance;

		public static T instance
		{
			get
			{
				if (null == _instance)
				{
					GameObject go = new GameObject(typeof(T).Name);
					Object.DontDestroyOnLoad(go);
					_instance = go.AddComponent<T>();
				}
				return _instance;
			}
		}
	}
}
