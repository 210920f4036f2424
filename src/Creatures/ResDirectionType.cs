namespace Creatures
{
	/// <summary>
	/// 해당 재화의 방향 기준이 되는 요소를 나타냄
	/// </summary>
	public enum ResDirectionType
	{
		None	= 0,
		Area,
		Bag,
		Gold,
		All,		// None 이외의 다른 아무 것도 모든 경우 해당
		/// <summary>
		/// Values run 0 to 4 in sequence, so they cannot be combined as bit flags.
		/// </summary>
		Count,
	}
}
