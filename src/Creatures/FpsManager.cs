using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// The frame rate the game asks of the engine (StartApplication sets it from the low-end option).
	/// </summary>
	public class FpsManager : GSingleton<FpsManager>
	{
		public int gameFPS
		{
			set { Application.targetFrameRate = value; }
		}
	}
}
