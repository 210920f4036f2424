using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Error log of the table loaders: the message is a format whose {0} is the name of the
	/// getter that failed.
	/// </summary>
	public static class Log
	{
		public static void Error(string format, string function)
		{
			Debug.LogError(string.Format(format, function));
		}
	}
}
