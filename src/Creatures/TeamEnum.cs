namespace Creatures
{
	public enum TeamEnum
	{
		None = -1,			// 미지정
        BlueTeam = 0,		// 아군
        RedTeam = 1,		// 적군
		CreatureUI = 2,		// 생명체 UI

		/// <summary>
		/// Count is 3, covering BlueTeam, RedTeam and CreatureUI; None at -1 falls outside it.
		/// </summary>
		Count,
	}
}
