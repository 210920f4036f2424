namespace Creatures
{
	public enum RootNo
	{
		UserInfo	= 1,
		TabView		= 2,    // 하단에 붙어있는 탭 부모
		ContentsView= 3,	// 게임 기능 View 부모
		// 92 ~ 99		: 유기체 시스템에 정의된 PopupUI Parent
		AttachUI	= 91,
		PopupUI		= 92,
		BackButton	= 99,
	}
}
