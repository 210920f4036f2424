namespace Creatures
{
	/// <summary>
	/// Explicit values keep each portrait state's number fixed even if members are reordered.
	/// </summary>
	public enum PortraitState
	{
        Empty       = 0,    // 빈 초상화
        Unknown     = 1,    // 출현한 생명체
        Normal      = 2,    // 평상시
        Equipped    = 3,    // 덱에 들어있는 애들
        Checked     = 4,    // 선택된 애들
        Upgrade     = 5,    // 진화시에 사용하는 초상화
	}
}
