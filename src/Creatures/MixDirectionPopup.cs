/*
 * Plays the animation in which a base creature and a sacrificed creature merge into a reward
 * creature, then returns to the previous view with the reward's detail popup open. OpenDirection
 * stores the three creatures and their rarities and starts the RunAni coroutine. RunAni builds the
 * scene from the _mixBg prefab under _directionParent and steps through timed stages. The end
 * stage, ResultGambleDirection, fades out, restores the background music, destroys that scene and
 * closes the popup. It starts after RunAni's last wait or, in Windows editor and player builds,
 * when Escape is released while the done button is shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


namespace Creatures
{
	public class MixDirectionPopup : PopupBase
	{
		/// <summary>
		/// These are GetPart keys: Direction is the parent of the instanced scene, and Done is the
		/// button whose visibility gates the Escape skip.
		/// </summary>
		public enum ChildParts
		{
			Direction = 3,
			Done = 4,
		}

		// 컴포넌트
		private GameObject	_directionParent;	

		private UIButton 	_done;

		//데이터
		private CreatureData _baseCreatureData;
		private CreatureData _sacrificeCreatureData;
		private CreatureData _rewardCreatureData;
		private int 		_baseRarity;
		private int 		_sacrificeRarity;
		private int			_rewardRarity;

		public GameObject 	_mixBg;

		// 오디오 클립
		public AudioClip _mix_start_01;
		public AudioClip _mix_result_01;
		public AudioClip _mix_result_02;
		public AudioClip _mix_result_03;

		public override void OnInitialize()
		{
			transform.GetComponent<BoxCollider>().enabled = true;
			
			_directionParent = GetPart<GameObject>(ChildParts.Direction);
			_done = GetPart<UIButton>(ChildParts.Done);

			// No click handler is set on the done button; only its visibility matters, and Update
			// checks it.
			_done.onClick.Clear();
		}

		void Update()
		{
			if (MonoSingleton<TutorialHandler>.instance.isOpenGambleDirection == true)
				return;

			// ResultGambleDirection hides the done button first, so once the end stage starts,
			// further Escape presses do nothing. During the tutorial the button is hidden from the
			// start.
			if (_done.gameObject.activeSelf == false)
				return;

			// 디버그용
			if (Application.platform == RuntimePlatform.WindowsEditor ||	
				Application.platform == RuntimePlatform.WindowsPlayer)
			{
				if (Input.GetKeyUp(KeyCode.Escape))
				{
					StartEndDirection();
				}
			}
		}

		// 팝업을 연다
		public void OpenDirection(CreatureData baseCreatureData, 
		                          CreatureData sacrificeCreatureData, 
		                          CreatureData rewardCreatureData)
		{
			OpenPopup(false);
			
			// Blocks the back key while the animation plays; ClosePopup sets it back to false.
			ContentsViewBase._backController.isNotBackKey = true;
			_done.gameObject.SetActive(true);
			//--------------------------
			_baseCreatureData = baseCreatureData;
			_baseRarity = TableCreature.GetRarity(baseCreatureData.tableIndex);
			_sacrificeCreatureData = sacrificeCreatureData;
			_sacrificeRarity = TableCreature.GetRarity(sacrificeCreatureData.tableIndex);
			_rewardCreatureData = rewardCreatureData;
			_rewardRarity = TableCreature.GetRarity(rewardCreatureData.tableIndex);
			
			// When opened from the tutorial, the mix tutorial is marked complete and the done
			// button is hidden, so the animation cannot be skipped.
			if( MonoSingleton<TutorialHandler>.instance.isOpenDirection == true )
			{
				MonoSingleton<TutorialHandler>.instance.SetCompleteTutorial(TutorialNo.CreatureMix);
				
				MonoSingleton<TutorialHandler>.instance.HideDirect();
				_done.gameObject.SetActive(false);
			}
			
			StartCoroutine(RunAni());
		}

		IEnumerator RunAni()
		{
			Color colFrom_01 = new Color (0.0f, 0.0f, 0.0f, 1);
			Color colTo_01 = new Color (0.0f, 0.0f, 0.0f, 0);
			// Fades the screen from black to clear, while the music stays muted for the whole
			// animation.
			MonoSingleton<Directors>.instance.ScreenColorTo (colFrom_01, colTo_01, 0.5f, 0.0f);

			AudioSource bgm_01 = GameObject.Find ("BGM").gameObject.transform.GetComponent<AudioSource> ();
			bgm_01.volume = 0.0f;

			AudioSource p_audio = transform.GetComponent<AudioSource> ();

			// The prefab's layout is fixed: Creature_Obj holds the reward, base and sacrifice
			// illustrations at children 0 to 2 and the two stones at 3 and 4.
			GameObject mixBg_01 = NGUITools.AddChild (_directionParent, _mixBg);
			mixBg_01.name = "mixBg_001";

			GameObject reinobj = mixBg_01.transform.FindChild ("Creature_Obj").gameObject;

			GameObject illust_01 = reinobj.transform.GetChild (0).gameObject;
			GameObject illust_02 = reinobj.transform.GetChild (1).gameObject;
			GameObject illust_03 = reinobj.transform.GetChild (2).gameObject;
			GameObject stone_01 = reinobj.transform.GetChild (3).gameObject;
			GameObject stone_02 = reinobj.transform.GetChild (4).gameObject;

			// Children 0 to 7 of the reward illustration are the stars for rarities 1 to 8;
			// children 8 and 9 are its name and race labels.
			GameObject star_01 = illust_01.transform.GetChild (0).gameObject;
			GameObject star_02 = illust_01.transform.GetChild (1).gameObject;
			GameObject star_03 = illust_01.transform.GetChild (2).gameObject;
			GameObject star_04 = illust_01.transform.GetChild (3).gameObject;
			GameObject star_05 = illust_01.transform.GetChild (4).gameObject;
			GameObject star_06 = illust_01.transform.GetChild (5).gameObject;
			GameObject star_07 = illust_01.transform.GetChild (6).gameObject;
			GameObject star_08 = illust_01.transform.GetChild (7).gameObject;

			// Elemental effects are created under the background's child 1.
			GameObject effLower = mixBg_01.transform.GetChild (1).gameObject;

			// 이미지 변경
			Util.ChangeAtlasWithSprite(illust_01.transform.GetComponent<UISprite>(), 
			                                      TableCreature.GetIllustAtlasName(_rewardCreatureData.tableIndex), 
			                                      TableCreature.GetIllustName(_rewardCreatureData.tableIndex));

			Util.ChangeAtlasWithSprite(illust_02.transform.GetComponent<UISprite>(), 
			                                      TableCreature.GetIllustAtlasName(_baseCreatureData.tableIndex), 
			                                      TableCreature.GetIllustName(_baseCreatureData.tableIndex));

			Util.ChangeAtlasWithSprite(illust_03.transform.GetComponent<UISprite>(), 
			                                      TableCreature.GetIllustAtlasName(_sacrificeCreatureData.tableIndex), 
			                                      TableCreature.GetIllustName(_sacrificeCreatureData.tableIndex));
			
			stone_01.transform.GetComponent<UISprite>().spriteName = TableCreature.GetDropImgName(_baseCreatureData.tableIndex);

			stone_02.transform.GetComponent<UISprite>().spriteName = TableCreature.GetDropImgName(_sacrificeCreatureData.tableIndex);

			//----------------------
			// 정보 보여줌
			UILabel c_name = illust_01.transform.GetChild(8).gameObject.transform.GetComponent<UILabel>();
			
			UILabel ctype_name = illust_01.transform.GetChild(9).gameObject.transform.GetComponent<UILabel>();		
			
			string creature_name = TableCreature.GetName(_rewardCreatureData.tableIndex);

			string creature_type_name = TableCreature.GetRace(_rewardCreatureData.tableIndex).ToString();
			
			c_name.text = creature_name;
			
			ctype_name.text = creature_type_name;

			// 백그라운드 애니메이션 작동
			mixBg_01.transform.GetComponent<Animator>().Play("ani_Mix_Bg_02");

			// Timeline from here: after 1 s, the start sound; after 3.2 s more, the stone swap and
			// flash; after 0.5 s, only the reward is shown; after 0.5 s, the result animation,
			// effect and star; after 3.5 s, StartEndDirection. That is 8.7 s in all.
			yield return new WaitForSeconds(1f);

			Util.PlaySound		(p_audio, 	_mix_start_01, 		true);

			yield return new WaitForSeconds(3.2f);

			Color colFrom_02 = new Color (1, 1, 1, 1);
			Color colTo_02 = new Color (1, 1, 1, 0);
			// 돌 이미지 변화
			stone_01.transform.GetComponent<UISprite>().spriteName = TableCreature.GetDropImgName(_rewardCreatureData.tableIndex);

			// A white flash: the screen goes from clear to white, and a second call with 0.5 as
			// its last argument brings it back to clear, hiding the swap of the stone to the
			// reward's sprite.
			MonoSingleton<Directors>.instance.ScreenColorTo (colTo_02, colFrom_02, 0.5f, 0.0f);

			MonoSingleton<Directors>.instance.ScreenColorTo (colFrom_02, colTo_02, 0.5f, 0.5f);		

			yield return new WaitForSeconds(0.5f);

			// From here only the reward illustration is visible; the base, the sacrifice and both
			// stones are hidden.
			illust_01.SetActive(true);
			illust_02.SetActive(false);
			illust_03.SetActive(false);
			stone_01.SetActive(false);
			stone_02.SetActive(false);

			yield return new WaitForSeconds(0.5f);

			mixBg_01.transform.GetComponent<Animator>().Play("ani_Mix_Bg_03");

			ElementalType type = TableCreature.GetElemental(_rewardCreatureData.tableIndex);

			// One effect prefab per element; an element outside these five gets no effect.
			if(type == ElementalType.Fire)
			{
				GameObject creature_eff_02 = ResourceLoader.CreatePrefab("EffectCombat/", "eff_creature_gotcha_fire", effLower.transform);
				creature_eff_02.name = "_gacha_eff_02";
			}
			if(type == ElementalType.Water)
			{
				GameObject creature_eff_02 = ResourceLoader.CreatePrefab("EffectCombat/", "eff_creature_gotcha_water", effLower.transform);
				creature_eff_02.name = "_gacha_eff_02";
			}
			if(type == ElementalType.Forest)
			{
				GameObject creature_eff_02 = ResourceLoader.CreatePrefab("EffectCombat/", "eff_creature_gotcha_forest", effLower.transform);
				creature_eff_02.name = "_gacha_eff_02";
			}
			if(type == ElementalType.Light)
			{
				GameObject creature_eff_02 = ResourceLoader.CreatePrefab("EffectCombat/", "eff_creature_gotcha_light", effLower.transform);
				creature_eff_02.name = "_gacha_eff_02";
			}
			if(type == ElementalType.Dark)
			{
				GameObject creature_eff_02 = ResourceLoader.CreatePrefab("EffectCombat/", "eff_creature_gotcha_dark", effLower.transform);
				creature_eff_02.name = "_gacha_eff_02";
			}

			// 사운드 출력 별에 따라 변경 해줌
			if(_rewardRarity == 1)
			{
				// Only the star matching the rarity is turned on. Rarities 1 and 2 play the first
				// result sound, 3 the second, and 4 to 8 the third. Any other value shows no star
				// and plays no result sound.
				star_01.SetActive(true);
				Util.PlaySound (p_audio, _mix_result_01, true);
			}
			if(_rewardRarity == 2)
			{
				star_02.SetActive(true);
				Util.PlaySound (p_audio, _mix_result_01, true);
			}
			if(_rewardRarity == 3)
			{
				star_03.SetActive(true);
				Util.PlaySound (p_audio, _mix_result_02, true);
			}
			if(_rewardRarity == 4)
			{
				star_04.SetActive(true);
				Util.PlaySound (p_audio, _mix_result_03, true);
			}
			if(_rewardRarity == 5)
			{
				star_05.SetActive(true);
				Util.PlaySound (p_audio, _mix_result_03, true);
			}
			if(_rewardRarity == 6)
			{
				star_06.SetActive(true);
				Util.PlaySound (p_audio, _mix_result_03, true);
			}
			if(_rewardRarity == 7)
			{
				star_07.SetActive(true);
				Util.PlaySound (p_audio, _mix_result_03, true);
			}
			if(_rewardRarity == 8)
			{
				star_08.SetActive(true);
				Util.PlaySound (p_audio, _mix_result_03, true);
			}

			// The name and race labels filled in earlier appear together with the star.
			illust_01.transform.GetChild (8).gameObject.SetActive(true);
			illust_01.transform.GetChild (9).gameObject.SetActive(true);

			yield return new WaitForSeconds(3.5f);

			StartEndDirection();
		}

		public override void ClosePopup()
		{
			// Clearing the tutorial flag and restoring the back key undo what OpenDirection set.
			if(MonoSingleton<TutorialHandler>.instance.isOpenDirection == true)
				MonoSingleton<TutorialHandler>.instance.isOpenDirection = false;	

			ContentsViewBase._backController.isNotBackKey = false;
			
			base.ClosePopup();
		}

		private void StartEndDirection()
		{
			StopCoroutine(RunAni());
			
			StartCoroutine(ResultGambleDirection());
		}

		private IEnumerator ResultGambleDirection()
		{
			_done.gameObject.SetActive(false);

			AudioSource bgm_01 = GameObject.Find ("BGM").gameObject.transform.GetComponent<AudioSource> ();
	
			AudioSource p_audio = transform.GetComponent<AudioSource> ();
			
			// The scene that RunAni added is expected to be the first child of _directionParent.
			GameObject mixBg_01 = _directionParent.transform.GetChild (0).gameObject;

			Color colFrom = new Color (0.0f, 0.0f, 0.0f, 0);
			Color colTo = new Color (0.0f, 0.0f, 0.0f, 1);
			// Black in, then out, in the same pattern as the flash. After 0.5 s, at the dark
			// point, the music volume returns to 0.5 and the scene is destroyed.
			MonoSingleton<Directors>.instance.ScreenColorTo (colFrom, colTo, 0.5f, 0.0f);

			MonoSingleton<Directors>.instance.ScreenColorTo (colTo, colFrom, 0.5f, 0.5f);

			yield return new WaitForSeconds(0.5f);

			bgm_01.volume = 0.5f;

			Destroy (mixBg_01);

			// 만렙 체크
			IsMaxLevelToBackView ();

			yield return new WaitForSeconds(0.5f);

			System.GC.Collect();
			
			ClosePopup();
		}

		private void IsMaxLevelToBackView()
		{
			// Drops the top entry of openViewList and reopens the one under it, so the list needs
			// at least two entries.
			ContentsViewBase.openViewList.RemoveAt(ContentsViewBase.openViewList.Count - 1);
			ContentsViewBase.openViewList[ContentsViewBase.openViewList.Count - 1].OpenView();
			
			// 바로 상세정보 창을 열어줌
			CreaturePopup detailPopup = (CreaturePopup) GetPopup(PopupUINo.CreaturePopup);
			// The reward's detail popup opens straight after the previous view is restored.
			detailPopup.OpenPopup(_rewardCreatureData);
		}
	}
}
