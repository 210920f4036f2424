using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// 오브젝트, 캐릭터에 대한 시간 설정
	/// </summary>
	public class DirectionObjectValue : MonoBehaviour
	{
		/// 오브젝트 딜레이
		public float _stoneAppearEffectDelay = 0.4f;
		/// <summary>
		/// The stone effect starts 0.4 s in, plays for 0.4 s, and is destroyed after 2.0 s.
		/// </summary>
		public float _stoneAppearEffectTime = 0.4f;
		public float _stoneAppearEffectDestroyDelay = 2.0f;

		/// 스톤에서 젬해칭으로 변신
		public float _creatureAppearAlphaTime = 0.5f;
		public float _creatureAppearTime = 0.6f; // 타일 중심에서 서서히 알파변경

		/// 오브젝트가 생성되기전딜레이
		public float _dungeonObjectCreatePrepareTime = 0.25f;

		// 게임시작 딜레이
		public float _startGameDelay = 1.5f;

		// 빅보스
		public float _bigBossAppearTime = 1.0f;
		/// <summary>
		/// The big boss waits 1.0 s before its 1.0 s appear animation.
		/// </summary>
		public float _bigBossAppearDlay = 1.0f;

		// 다음 던젼 이동 후 적 나오는 딜레이
		public float _nextAreaEnemyAppearDelay = 0.3f;

		/// 캐릭터 선택했을 때, 상승하는 높이
		public float _creatureSelectHeight = 40;
		/// <summary>
		/// Selection lift and foot offset, in the same units as the camera ortho size.
		/// </summary>
		public float _creatureFootHeight = 15;

		/// 배틀전 스킬 최소, 최대값
		public float _skillAmountMin = 0.22f;
		/// <summary>
		/// The pre-battle skill amount is kept between 0.22 and 0.84.
		/// </summary>
		public float _skillAmountMax = 0.84f;

		/// 빅보스 스케일 값
		public Vector3 _bigBossScale = new Vector3(2.0f, 2.0f, 1.0f);
	}
}
