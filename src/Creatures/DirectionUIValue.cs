using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// UI 관련
	/// </summary>
	public class DirectionUIValue : MonoBehaviour
	{
		/// UI 구현시간
		public float _setTopUITweenTime = 0.5f;

		// 일정 시간후에 UI가 내려가게...
		public float _showTopUIWaitTime = 3.0f;

		/// 젬, 골드, 나옴
		public float _resultStoneMoveTime = 1.0f;
		/// <summary>
		/// Stagger between the result stones, each of which moves for 1.0 s.
		/// </summary>
		public float _resultStoneMoveDelay = 0.15f;

		// 새로운 고객 이펙트 작업
		public float _changePortraitEffectTime = 1.0f;

		/// 던젼 종료 후 올라감 레이블
		public float _resultPointAnimationTime = 1.5f;
	}
}
