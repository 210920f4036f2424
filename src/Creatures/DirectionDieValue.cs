using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// 캐릭터 죽는 처리에 관한 딜레이 값
	/// </summary>
	public class DirectionDieValue : MonoBehaviour
	{
		/// 크리쳐 죽음 애니메이션 타임
		public float _dieStep01Time = 0.7f;
		/// <summary>
		/// Two-step death animation, 0.7 s then 2.5 s.
		/// </summary>
		public float _dieStep02Time = 2.5f;
		
		/// 스톤 나타나는시간, 폭팔 이펙트, 서서히 사라짐
		public float _dieStoneAppearTime = 0.3f; // 돌 스케일 로딩시간
		public float _stoneDieExplosionEffectTime = 0.5f; // 폭팔이펙트
		public float _stoneDisappearAlphaTime = 0.5f; // 서서히 스톤 사라짐
		
		/// 몬스터 죽고 이펙트 없어짐
		public float _dieEffectDestroyTime = 1.0f;
		
		/// 죽음이펙트 사라지기까지 딜레이
		public float _dieProcessTime = 0.5f;
		
		/// 드랍 애니메이션
		public float _dropAnimationTime = 0.6f;		// 드랍 전체 걸리는 시간
		/// <summary>
		/// The gem move (0.3 s) and the scale pop (0.3 s) together fill the 0.6 s total drop time.
		/// </summary>
		public float _dropMoveTime = 0.3f;			// 채집한 젬 지갑으로 움직이는 시간
		public float _dropProcessScaleTime = 0.3f;	// 채집하고 나서 채집 사이코 1 나왔다가 없어지는 시간
		public Vector3 _dropMoveTarget = new Vector3(-100,375,0);

		/// 빅보스 죽을 때
		public float _bigBossDieTimeScale = 0.4F;
		public float _bigBossDieSlowTime = 5.0f;

	}
}
