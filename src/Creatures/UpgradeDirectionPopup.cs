using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static creatures.Response;

namespace Creatures
{
	/// <summary>
	/// Popup that plays the creature upgrade sequence: RunAni drives effects, sounds and screen
	/// fades while DirectionGage fills the experience gauge, and ResultGambleDirection tears both
	/// down and closes the popup.
	/// </summary>
	public class UpgradeDirectionPopup : PopupBase
	{

		public enum ChildParts
		{
			Direction = 3, //연출 관련 부모 트랜스폼
			Done = 4, //확인 버튼
		}

		//연출 관련 부모 트랜스폼
		GameObject _directionParent;
		//확인 버튼
		UIButton _done;

		//레벨업 배경 프리팹
		public GameObject _upgradeBg; 

		//레벨업 음원
		public AudioClip _gacha_levelup; 

		//크리쳐 성장도 음원
		public AudioClip _gacha_result_01; 

		//크리쳐 성장도 음원
		public AudioClip _gacha_result_02;

		//크리쳐 성장도 음원
		public AudioClip _gacha_result_03;


		//렌더텍스쳐
		private GameObject _renderTex_01;

		//bgm 원본 오디오소스
		private AudioSource _bgm_01;

		//사운드 전용 오디오소스
		private AudioSource _p_audio;

		//레벨업 배경
		private GameObject _upgradebg_01;

		//강화 단위
		private GameObject _upGrade;

		//강에 후 이펙트
		private GameObject _effLower;

		//강화 및 변화 전 캐릭터 일러스트
		private GameObject _illust;

		//강화 단위 텍스트
		private UILocalize _upgrade_text;

		//강화 단위 텍스트 배경
		private UILocalize _upgrade_text_bg;

		//강화 단위 게이지 오브젝트
		private GameObject _upgrade_gague; 

		//강화 단위 게이지 오브젝트 
		private GameObject _upgrade_gague_bg; 

		//크리쳐 레벨
		private GameObject _upgrade_gague_level; 

		//크리쳐 레벨 쉐도우
		private GameObject _upgrade_gague_level_shadow; 

		//경험치 게이지
		private GameObject _upgrade_gague_exp ;

		//레벨을 올릴 타겟 크리쳐
		private CreatureData _target; 

		//크리쳐에게 부여할 경험치
		private float _gainExp; 

		//크리쳐 강화 타입 - 일반강화
		private UpgradeType _upgradeType = UpgradeType.NORMAL_UPGRADE; 


		/// <summary>
		/// The enum values of ChildParts are the part indices passed to GetPart, so they must match
		/// the popup prefab's part order.
		/// </summary>
		public override void OnInitialize()
		{
			this.GetComponent<BoxCollider> ().enabled = true;

			this._directionParent = this.GetPart<GameObject> (ChildParts.Direction);
			this._done = this.GetPart<UIButton> (ChildParts.Done);

			// The listener list is cleared first so a repeated initialize does not register
			// StartEndDirection twice.
			this._done.onClick.Clear ();
			EventDelegate.Add (this._done.onClick, StartEndDirection);
		}

		void Update ()
		{
			// The back key is ignored while the tutorial gamble sequence is open and until the
			// done button is visible, so the sequence cannot be skipped before it allows it.
			if(MonoSingleton<TutorialHandler>.instance.isOpenGambleDirection)
				return;
			if (!_done.gameObject.activeSelf)
				return;

			if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.Android)
			{
				if (Input.GetKeyUp(KeyCode.Escape))
				{
					StartEndDirection();
				}
			}
		}

		/// <summary>
		/// gainExp is scaled for display only: NORMAL x1, GREAT x1.5, SUPER x2, so 100 exp shows as
		/// 100, 150 or 200 on the gauge.
		/// </summary>
		public void OpenDirection( CreatureData target, UpgradeType type, int gainExp )
		{
			OpenPopup (false);
			
			//갇챠 연출 끝나기 전까지 뒤로가기 막기
			ContentsViewBase._backController.isNotBackKey = true;

			//크리쳐 아이디
			_target = target;

			// The done button stays hidden until RunAni reaches its effect step, which also keeps
			// Update from handling the back key.
			this._done.gameObject.SetActive (false);

			//강화 소울 종류 테이블
			int rateTableID = TableInitData.GetEnforceRateTableNo(1);

			//강화 소울 종류에 따른 계수
			float addExp = 1f;

			if (type == UpgradeType.GREAT_UPGRADE) {
				addExp = 1.5f;
			}
			else if (type == UpgradeType.SUPER_UPGRADE) {
				addExp = 2f;
			}


			//연출 exp 값
			_gainExp = gainExp * addExp;


			//연출 강화단위
			_upgradeType = type;

			
			//레벨업 연출 프리팹 생성
			_upgradebg_01 = NGUITools.AddChild (this._directionParent, this._upgradeBg);

			//연출 배경 컬러 어둡게 처리
			Color colFrom = new Color (1f, 1f ,1f, 1f);
			// Fades the screen overlay from opaque white to transparent over one second, revealing
			// the upgrade background.
			Color colTo = new Color (1f, 1f ,1f, 0f);
			MonoSingleton<Directors>.instance.ScreenColorTo( colFrom, colTo, 1f, 0 );


			//리소스요청 세팅
			_bgm_01 = GameObject.Find ("BGM").gameObject.transform.GetComponent<AudioSource> ();
			_p_audio = transform.GetComponent<AudioSource> ();


			//크리쳐 강화 단위
			Transform ugd_01 = _upgradebg_01.transform.GetChild (3).transform;
			_upGrade = ugd_01.GetChild (0).gameObject;
			_effLower = _upgradebg_01.transform.GetChild (1).gameObject;
			_illust = _upgradebg_01.transform.FindChild("Creature_Obj").gameObject.transform.GetChild (0).gameObject;
			
			//강화 단위
			Transform ugd_04 = _upGrade.transform;
			_upgrade_text = ugd_04.GetChild (0).transform.GetComponent<UILocalize>();
			_upgrade_text_bg = _upgrade_text.transform.GetChild (0).transform.GetComponent<UILocalize>();
			_upgrade_gague = ugd_04.GetChild (1).gameObject;
			_upgrade_gague_bg = _upgrade_gague.transform.GetChild (0).gameObject;
			_upgrade_gague_level = _upgrade_gague.transform.GetChild (1).gameObject;
			_upgrade_gague_level_shadow = _upgrade_gague_level.transform.GetChild (0).gameObject;
			_upgrade_gague_exp = _upgrade_gague.transform.GetChild (2).gameObject;
			
			//튜토리얼체크
			if(MonoSingleton<TutorialHandler> .instance.isOpenDirection)
			{
				// In the tutorial the level-up step is marked complete here, and the done button
				// is never shown, so the sequence only ends through RunAni's own finish.
				MonoSingleton<TutorialHandler>.instance.SetCompleteTutorial(TutorialNo.CreatureLevelUp);
				MonoSingleton<TutorialHandler>.instance.HideDirect();

				this._done.gameObject.SetActive (false);
			}

			//연출에 따른 코루틴 실행
			StartCoroutine ("RunAni");
			StartCoroutine ("DirectionGage");

		}
	
		//경험치게이지 연출
		IEnumerator DirectionGage()
		{
			//경험치 관련 게이지
			UISprite gage = this._upgrade_gague.GetComponent<UISprite> ();
			UILabel level = this._upgrade_gague_level.GetComponent<UILabel>();
			UILabel levelShadow = this._upgrade_gague_level_shadow.GetComponent<UILabel>();
			UILabel exp = this._upgrade_gague_exp.GetComponent<UILabel>();

			//경험치 게이지 시작치
			int curLevel = this._target.level;
			int maxLevel = TableCreature.GetMaxLevel( this._target.tableIndex );
			
			float curExp = this._target.curLevelExp;
			float nextExp = TableCreature.GetExpFromExpTable( this._target.tableIndex, this._target.level );
			int tableIndex = this._target.tableIndex;

			//경험치 게이지
			gage.fillAmount = curExp / nextExp;
			exp.text = string.Format( "{0}/{1}",(int)curExp,(int)nextExp );

			//레벨
			level.text = curLevel.ToString();
			levelShadow.text = curLevel.ToString();

			//연출이 시작되기 전까지 2초 대기
			yield return new WaitForSeconds(2f);

			//가산 경험치
			float curGatherExp = this._gainExp;

			//레벨업 이펙트 시작
			while (true) {

				// At or above max level the pending exp is discarded by setting it negative, which
				// makes the check below break out of the loop after showing MAX.
				if( maxLevel <= curLevel )
				{
					curGatherExp = -1f;
					gage.fillAmount = 1f;
					exp.text = string.Format( "MAX" );
				}else
				{
					//경험치게이지 처리
					gage.fillAmount = curExp / nextExp;
					exp.text = string.Format( "{0}/{1}",(int)curExp,(int)nextExp );
				}
				
				//지급 경험치 소모
				if (curGatherExp <= 0f)
					break;

				//경험치 증가
				float expTick = Time.deltaTime * (this._gainExp * 0.5f);
				if (curGatherExp - expTick < 0f)
				{
					expTick = curGatherExp;
				}

				curExp += expTick;
				curGatherExp -= expTick;

				// Leftover exp carries into the next level, for example 120 of 100 becomes level
				// +1 with 20.
				if (curExp > nextExp)
				{
					curExp -= nextExp;
					curLevel += 1;
					level.text = curLevel.ToString();
					levelShadow.text = curLevel.ToString();
					//maxLevel이 됐을 경우 루프 탈출 조건 발생을 위한 조건
					nextExp = TableCreature.GetExpFromExpTable(tableIndex, curLevel);
				}

				//코루틴 당분간 중지
				yield return 0;
			}

		}


		//연출 코루틴
		IEnumerator RunAni()
		{

			//배경음 일시 중지
			_bgm_01.volume = 0f;

			//레벨업 배경 이름 변경
			_upgradebg_01.name = "upgrade_001";

			//강화 단위 활성화
			_upGrade.SetActive (true);

			//화면 변화 색상 컬러
			Color colFrom = new Color (1f, 1f ,1f, 1f);
			Color colTo = new Color (1f, 1f ,1f, 0f);

			//키우기 이미지
			Util.ChangeAtlasWithSprite (this._illust.transform.GetComponent<UISprite> (), TableCreature.GetIllustAtlasName (this._target.tableIndex), TableCreature.GetIllustName (this._target.tableIndex));

			//크리쳐 강화 효과 생성
			GameObject crature_eff_02 = ResourceLoader.CreatePrefab("EffectCombat/", "eff_creature_powerup_02", this._effLower.transform);
			// The power-up effect is created now but kept hidden until after the result sound.
			crature_eff_02.SetActive (false);

			//대성공
			if (_upgradeType == UpgradeType.GREAT_UPGRADE)
			{
				//강화 연출 배경 변경
				_upgradebg_01.transform.GetChild (3).transform.GetComponent<Animator> ().Play ("ani_Upgrade_Bg_02");
				
				//강화 단위 변경
				_upgrade_text.value = "GREAT";
				_upgrade_text_bg.value = "GREAT";
				_upgrade_gague.transform.GetComponent<UISprite> ().spriteName = "img_gague_great";
				_upgrade_gague_bg.transform.GetComponent<UISprite> ().spriteName = "img_gague_great_bg";
				
				//일러스트변경
				yield return new WaitForSeconds(1f);
				//레벨업 연출 이펙트 출력
				GameObject eff_01 = ResourceLoader.CreatePrefab ("EffectCombat/", "eff_creature_powerup_01", _upgradebg_01.transform);
				eff_01.name = "_gacha_eff_01";
				eff_01.transform.localPosition = new Vector3 (0, -90 ,0);
				//레벨업 사운드 재생
				Util.PlaySound (_p_audio, _gacha_levelup, true);
				//게이지 쉐이크 패턴 셋팅
				iTween.ShakePosition (_upgrade_gague, iTween.Hash ("y", 5f, "time", 2.6f));

				//확인버튼 생성
				if( !MonoSingleton<TutorialHandler>.instance.isOpenDirection )
					this._done.gameObject.SetActive (true);
				
				//연출 끝 대기
				yield return new WaitForSeconds(2.4f);
				
				//연출시 화면 처리
				MonoSingleton<Directors>.instance.ScreenColorTo(colTo, colFrom, 0.5f, 0f);
				// Two overlapping fades: white flashes in over 0.5s, then fades back out starting
				// 0.5s later.
				MonoSingleton<Directors>.instance.ScreenColorTo(colFrom, colTo, 0.5f, 0.5f);
				yield return new WaitForSeconds(0.5f);
				
				//결과 사운드 재생
				Util.PlaySound (_p_audio, _gacha_result_02, true);
			}
			//대대성공
			else if (_upgradeType == UpgradeType.SUPER_UPGRADE)
			{
				//강화 연출 배경 변경
				_upgradebg_01.transform.GetChild (3).transform.GetComponent<Animator> ().Play ("ani_Upgrade_Bg_03");
				
				//강화 단위 변경
				_upgrade_text.value = "SUPER";
				_upgrade_text_bg.value = "SUPER";
				
				_upgrade_gague.transform.GetComponent<UISprite> ().spriteName = "img_gague_super";
				_upgrade_gague_bg.transform.GetComponent<UISprite> ().spriteName = "img_gague_super_bg";
				
				
				//일러스트변경
				yield return new WaitForSeconds(1f);
				
				//레벨업 연출 이펙트 출력
				GameObject eff_01 = ResourceLoader.CreatePrefab ("EffectCombat/", "eff_creature_powerup_01", _upgradebg_01.transform);
				eff_01.name = "_gacha_eff_01";
				eff_01.transform.localPosition = new Vector3 (0, -90 ,0);
				
				//레벨업 사운드 재생
				Util.PlaySound (_p_audio, _gacha_levelup, true);
				
				//게이지 쉐이크 패턴 셋팅
				iTween.ShakePosition (_upgrade_gague, iTween.Hash ("y", 10f, "time", 2.6f));
				
				//확인버튼 생성

				if( !MonoSingleton<TutorialHandler>.instance.isOpenDirection )
					this._done.gameObject.SetActive (true);
				
				//연출 끝 대기
				yield return new WaitForSeconds(2.4f);
				
				//연출시 화면 처리
				MonoSingleton<Directors>.instance.ScreenColorTo(colTo, colFrom, 0.5f, 0f);
				MonoSingleton<Directors>.instance.ScreenColorTo(colFrom, colTo, 0.5f, 0.5f);
				yield return new WaitForSeconds(0.5f);
				
				//결과 사운드 재생
				Util.PlaySound (_p_audio, _gacha_result_03, true);
			}
			//일반
			else
			{
				//강화 연출 배경 변경
				_upgradebg_01.transform.GetChild (3).transform.GetComponent<Animator> ().Play ("ani_Upgrade_Bg_01");

				//강화 단위 변경
				_upgrade_text.value = "NORMAL";
				_upgrade_text_bg.value = "NORMAL";
				// The normal branch only changes the gauge background sprite; the gauge sprite
				// itself is left as the prefab sets it.
				_upgrade_gague_bg.transform.GetComponent<UISprite> ().spriteName = "img_gague_normal_bg";

				//일러스트변경
				yield return new WaitForSeconds(1f);

				//레벨업 연출 이펙트 출력
				GameObject eff_01 = ResourceLoader.CreatePrefab ("EffectCombat/", "eff_creature_powerup_01", _upgradebg_01.transform);
				eff_01.name = "_gacha_eff_01";
				eff_01.transform.localPosition = new Vector3 (0, -90 ,0);

				//레벨업 사운드 재생
				Util.PlaySound (_p_audio, _gacha_levelup, true);

				//확인버튼 생성
				if( !MonoSingleton<TutorialHandler>.instance.isOpenDirection )
					this._done.gameObject.SetActive (true);
	
				//연출 끝 대기
				yield return new WaitForSeconds(2.4f);
	
				//연출시 화면 처리
				MonoSingleton<Directors>.instance.ScreenColorTo(colTo, colFrom, 0.5f, 0f);
				MonoSingleton<Directors>.instance.ScreenColorTo(colFrom, colTo, 0.5f, 0.5f);
				yield return new WaitForSeconds(0.5f);

				//결과 사운드 재생
				Util.PlaySound (_p_audio, _gacha_result_01, true);
			}

			//대기
			yield return new WaitForSeconds(0.5f);

			//크리쳐 강화 효과 출력
			crature_eff_02.SetActive (true);
			crature_eff_02.transform.localPosition = new Vector3 (0, -60 ,0);

			//대기
			yield return new WaitForSeconds(2.1f);

			//종료 코루틴 실행
			StartCoroutine ("ResultGambleDirection");
		}
		

		/// <summary>
		/// Skips the rest of the sequence; both animation coroutines are stopped so they do not
		/// touch objects that ResultGambleDirection destroys.
		/// </summary>
		void StartEndDirection() 
		{
			StopCoroutine ("RunAni");
			StopCoroutine ("DirectionGage");
			StartCoroutine ("ResultGambleDirection");
		}




		//크리쳐 연출 결과
		IEnumerator ResultGambleDirection()
		{
			this._done.gameObject.SetActive (false);

			//배경음
			AudioSource bgm_01 = GameObject.Find ("BGM").gameObject.transform.GetComponent<AudioSource> ();
			
			//색상 처리 창
			Color colFrom = new Color (0f, 0f, 0f, 0f);
			Color colTo = new Color (0f, 0f, 0f, 1f);
			
			//색상 변경
			MonoSingleton<Directors>.instance.ScreenColorTo(colFrom, colTo, 0.5f, 0f);
			MonoSingleton<Directors>.instance.ScreenColorTo(colTo, colFrom, 0.5f, 0.5f);
			
			//강화 연출 프리팹 삭제
			Destroy (_upgradebg_01.transform.Find ("_gacha_eff_01").gameObject);
			
			//대기
			yield return new WaitForSeconds(0.5f);
			
			//연출삭제
			bgm_01.volume = 0.5f;
			Destroy (_upgradebg_01);


			// The check uses the level stored in _target, not the gauge's animated level, so it
			// only triggers if that data already reflects the upgrade.
			if ( !MonoSingleton<TutorialHandler>.instance.isOpenDirection && _target.level >= TableCreature.GetMaxLevel( _target.tableIndex ) ) {
				IsMaxLevelToBackView();
			}

			yield return new WaitForSeconds(0.5f);

			//팝업 끝내기
			ClosePopup ();
			
			//강제 GC 실행
			System.GC.Collect();
			
		}

		//팝업 강제 종료
		public override void ClosePopup ()
		{
			//크리쳐 레벨 업 팝업인지 확인
			if (MonoSingleton<TutorialHandler>.instance.isOpenDirection) 
			{
				MonoSingleton<TutorialHandler>.instance.isOpenDirection = false;
			}

			ContentsViewBase._backController.isNotBackKey = false;
			
			//팝업 끝내기
			base.ClosePopup ();
		}


		//연출후 MaxLevel 크리쳐 일경우 뷰를 알법 도감으로 이동시킨다.
		void IsMaxLevelToBackView()
		{
			// The creature is appended to the shared max-level list and the updated list is handed
			// to the book data.
			List<uint> reqCreatureList = GSingleton<StorageUser>.instance.creatureMaxLevelList;
			reqCreatureList.Add ((uint)this._target.creatureId);
			GSingleton<StorageUser>.instance.creatureMaxLevelData.SetCreatureBookData (reqCreatureList);

			//열려진 뷰 몽창 닫기
			ContentsViewBase.openViewList.RemoveAt (ContentsViewBase.openViewList.Count - 1);
			ContentsViewBase.openViewList [ContentsViewBase.openViewList.Count - 1].OpenView ();

			//크리쳐 팝업 열기
			CreaturePopup popup = (CreaturePopup)GetPopup (PopupUINo.CreaturePopup);
			popup.OpenPopup (this._target);

			GSingleton<DirectionFlags>.instance.AddMaxLevel (this._target.tableIndex);
		}
	}
}
