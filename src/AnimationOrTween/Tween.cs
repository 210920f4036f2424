using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Direction of the animation.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Values are signed so that -1, 0 and 1 can act as a direction sign.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// What to do when finished animating.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Signs match Direction, so a condition can be compared with the current direction value.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	/// <summary>
	/// What to do when OnEnable notification happens.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// The values are explicit, with DoNothing as the 0 default.
		/// </summary>
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2,
	}
}
