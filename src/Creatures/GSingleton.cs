using System;

namespace Creatures
{
	/// <summary>
	/// Process-wide singleton of a plain class: the first read of instance creates it with its
	/// public constructor (the table loaders read their table there).
	/// </summary>
	public class GSingleton<T> where T : class, new()
	{
		private static T _instance;

		public static T instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new T();
				}
				return _instance;
			}
		}
	}
}
