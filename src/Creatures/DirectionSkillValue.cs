using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// 스킬 관련
	/// </summary>
	public class DirectionSkillValue : MonoBehaviour
	{
		/// 스킬 동작에 대한 딜레이
		public float _activeSkillRunTime = 1.0f;					// 움직이는 시간
		/// <summary>
		/// 0.125 = 0.5 / 4, so four steps fill 0.5 s.
		/// </summary>
		public float _activeSkillRunDelay = 0.125f;					// 중간 딜레이 0.5/4 0.5 4번 완벽히 표시
		public float _activeSkillWideAreaRunTime = 5;					// 레인보우샷 적 한명을 위해 아래 달림
		public float _buffSkillRunTime = 1.5f;						// 움직이는 시간
		public float _buffSkillRunDelay = 0.1f;						// 각 버프 마다 천천히 커지고 나서 동작
		/// <summary>
		/// Time spent charging before a charge-type skill fires.
		/// </summary>
		public float _chargingSkillRunTime = 1.0f;					// 스킬 준비하는 시간

		/// 스킬 동작에 대한 기타 딜레이
		public float _showSkillRangeTime = 0.5f;
		public float _showFieldSkillRangeTime = 1.0f;
		public float _abilityCastingTime = 0.8f;
		public float _reviveDelay = 0.25f;
		public float _skillCutInTime = 2.0f;
		public float _skillSerialDelay = 0.15f;

		/// 기타 컬러값
		public Color _skillMarkColor = new Color(1.0f,1.0f,1.0f,0.0f);
		/// <summary>
		/// Mark colours start with zero alpha. Only the RGB part picks the tint.
		/// </summary>
		public Color _skillTargetMarkColor = new Color(1.0f,1.0f,1.0f,0.0f);
		public Color _fieldSkillMarkColor = new Color(1.0f, 0f,0f, 0.0f);
		public Color _chargingSkillMarkColor = new Color(0.0f,1.0f,0.0f,0.0f);
	}
}
