using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// 던젼 관련 딜레이 값
	/// </summary>
	public class DirectionDungeonValue : MonoBehaviour
	{
		/// 던젼 관련 딜레이
		public float _areaJumpCount = 4.0f;			// 점프하는 횟수
		/// <summary>
		/// Jump values for moving between dungeon areas. The count is stored as a float.
		/// </summary>
		public float _jumpHeight = 80.0f;			// 점프 높이
		public float _jumpUpTime = 0.2f;			// 점프 올라갈 때
		public float _jumpDownTime = 0.2f;			// 점프 내려갈 때
		public float _wallMoveTime = 0.5f;			// 던젼 변경 시, 낮은 벽 올라오는 시간
	}
}
