namespace Creatures
{
	/// <summary>
	/// 트윈 타입
	/// </summary>
	public enum TweenType : int
	{
		/// <summary>
		/// The int backing is explicit; Default is 0 and PingPong is 1.
		/// </summary>
		Default = 0,				// 기본
		PingPong,					// 핑퐁
	}
}
