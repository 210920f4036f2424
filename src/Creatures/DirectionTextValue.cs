using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// 텍스트 실행 시간
	/// </summary>
	public class DirectionTextValue : MonoBehaviour
	{
		/// 텍스트 구현 시간
		public float _startGameTextTime = 1.6f; // 게임 스타트 보여질 때까지의 시간
		
		/// <summary>
		/// Team-turn text duration, covering the spin and the display.
		/// </summary>
		public float _setTeamTurnTextTime = 1.0f;// 돌고, 보여지고, 때까지
		
		// 던전 클리어 텍스트
		public float _dungeonClearTextTime = 2.0f;
		
		// 필드스킬 워닝시간
		public float _fieldSkillWarningTime = 1.5f;
		
		// 보스스킬 워닝시간
		public float _bossWarningTime = 1.0f;

		// 해칭이 말할 때 나오는 시간
		public float _talkboxHeightGap = 60;
		/// <summary>
		/// The talk box sits twice as high over a boss (120 against 60).
		/// </summary>
		public float _talkboxHeightGapBoss = 120;
	}
}
