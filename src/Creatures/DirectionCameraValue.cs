using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// 카메라 관련 선언
	/// </summary>
	public class DirectionCameraValue : MonoBehaviour
	{
		/// 카메라 쉐이크 파워
		public float _cameraShakeForAttack = 10;
		/// <summary>
		/// Shake strengths per event, set in the inspector. A critical hit shakes twice as hard as
		/// a normal attack (20 against 10).
		/// </summary>
		public float _cameraShakeForCritical = 20;
		public float _cameraShakeForRangeSkill = 15;
		public float _cameraShakeForBigBossAppear = 15;

		/// 카메라 쉐이크 타임
		public float _cameraShakeTimeForAttack = 0.15f;
		public float _cameraShakeTimeForCritical = 0.25f;
		/// <summary>
		/// The range-skill shake lasts much longer (3.5 s) than the other shakes (0.15 to 0.5 s).
		/// </summary>
		public float _cameraShakeTimeForRangeSkill = 3.5f;
		public float _cameraShakeTimeForBigBossAppear = 0.5f;

		// 캐릭터 쉐이크 타임
		public float _creatureShakeTime = 0.2f;
		public float _creatureShakeLength = 10;

		/// 카메라 쥼인, 아웃
		public float _cameraZoomRate = 0.9f;
		/// <summary>
		/// Zoom rates below 1 shrink the view. The big boss zooms less (0.95 against 0.9).
		/// </summary>
		public float _cameraZoomRateBigBoss = 0.95f;
		public float _cameraZoomInTime = 0.15f;
		public float _cameraZoomOutTime = 0.5f;

		/// 카메라 오쏘사이즈
		public float _cameraOrthoSize = 440;
	}
}
