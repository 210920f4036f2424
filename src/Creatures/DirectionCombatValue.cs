using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// 전투 관련 딜레이 값
	/// </summary>
	public class DirectionCombatValue : MonoBehaviour
	{
		/// 손가락 대기시간
		public float _fingerDelay = 0.15f;

		// 공격거리
		public float _attackDistance = 40;

		/// 공격 시간
		public float _frontTime =0.1f;
		/// <summary>
		/// Attack timing, split into the part before the hit and the part after it.
		/// </summary>
		public float _backTime = 0.1f;

		/// 반격시간
		public float _couterAttackDelay = 1.0f;
		/// <summary>
		/// The counter-attack waits 1.0 s before its 0.25 s front motion.
		/// </summary>
		public float _couterFrontTime = 0.25f;

		/// 타켓변경(안씀)
		public float _targetChangeDelay = 0.1f;

		/// 어태커변경(안씀)
		public float _attackerChangeDelay = 0.1f;

		/// 후반전투딜레이
		public float _combatAfterDelay = 0.5f;

		/// 필드스킬 데미지 딜레이
		public float _fieldSkillDamageDealy = 0.5f;

		/// 에리어 해제 딜레이
		public float _areaClearDelay = 0.1f;

		/// 에이아이 프리딜레이 포스트딜레이
		public float _aiPreDelayTime = 0.5f;
		/// <summary>
		/// Delays before and after each AI turn, so AI moves can be followed on screen.
		/// </summary>
		public float _aiPostDelayTime = 0.5f;

		/// 넉백
		public float _knockbackTime = 0.5f;
		/// <summary>
		/// The knockback wait (1.5 s) is longer than the knockback motion itself (0.5 s).
		/// </summary>
		public float _knockbackWaitTime = 1.5f;
	}
}
