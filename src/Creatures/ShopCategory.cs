namespace Creatures
{
	public enum ShopCategory
	{
		None = 0,
		Gamble,					// 뽑기(skill stone)
		Charge,					// 충전
        ApBp,                   // AP, BP
		Vip,					// VIP
		Guild,					// 길드	(유기체)
		Event,					// 이벤트(클라이언트)
		TutorialGamble,			// 튜토리얼 전용 Gamble
		IAP,					// 인앱상품 - 구글에서 처리해줌
		/// <summary>
		/// Count is 9, one past IAP (8); add new categories above it.
		/// </summary>
		Count,
	}
}
