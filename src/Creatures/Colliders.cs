namespace Creatures
{
	/// <summary>
	/// Keys of WaitCollider.Open/Close(int): only the holder of a key lifts its lock.
	/// NetworkWaitNot is the lock over a sign-in with an outside account.
	/// </summary>
	public enum Colliders
	{
		NetworkWaitNot = 10002,
	}
}
