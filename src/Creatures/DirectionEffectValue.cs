using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// 이펙트 시간 관련
	/// </summary>
	public class DirectionEffectValue : MonoBehaviour
	{
		/// 이펙트 딜레이
		public float _hpGaugeDelay  = 0.5f;
		/// <summary>
		/// The HP gauge waits 0.5 s, then animates for 1.0 s.
		/// </summary>
		public float _hpGaugeTime = 1.0f;

		/// 데미지 이펙트 딜레이
		public float _underAttackEffectDelay = 0.25f;

		/// 던젼이 변경될때 먼지 이펙트가 보여야 함
		public float _dustPlayTime = 0.9f;

		/// 화살표 이동 애니메이션  
		public float _arrowAniScale = 1.3f;
		public float _arrowAniSpeed = 1.3f;
		/// <summary>
		/// The turn arrow uses a smaller scale and a slower speed than the move arrow.
		/// </summary>
		public float _arrowAniScaleByTurn = 1.05f;
		public float _arrowAniSpeedByTurn = 0.2f;

		/// 절대기.... 가 날라갈 때
		public float _skillDamageRunTime = 1.0f;
		/// <summary>
		/// Gap between the hits of a multi-hit skill.
		/// </summary>
		public float _skillDamageMultiHitDelay = 0.25f;
	}
}
