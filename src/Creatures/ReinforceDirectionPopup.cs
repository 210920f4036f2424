/*
 * Plays the reinforcement result sequence for a creature. OpenDirection stores the base, sacrifice
 * and reward creature data, then starts the RunAni coroutine. RunAni instantiates the background
 * prefab under the direction parent, fades the screen, plays sounds and shows either the success
 * layout or the failure layout. When RunAni finishes, or the done button or the Escape key cuts it
 * short, StartEndDirection stops RunAni and runs ResultGambleDirection. That coroutine fades out,
 * restores the music volume, destroys the prefab instance and closes the popup.
 * ContentsViewBase._backController blocks the back key from OpenDirection until ClosePopup.
 */
namespace Creatures
{
	using UnityEngine;
	using System.Collections;

	public class ReinforceDirectionPopup : PopupBase
	{
		/// <summary>
		/// These are the keys passed to GetPart to look up the direction container and the done
		/// button.
		/// </summary>
		public enum ChildParts
		{
			Direction	= 3,
			Done		= 4,
		}

		private GameObject _directionParent;
		private UIButton _done;

		private int _baseHp;
		private int _baseAttack;
		private int _baseDefense;
		private CreatureData _baseCreatureData;

		private int _sacrificeRarity;
		private CreatureData _sacrificeCreatureData;

		private int _rewardHp;
		private int _rewardAttack;
		private int _rewardDefense;
		private CreatureData _rewardCreatureData;

		private bool _isReinforceSuccess = false;

		/// <summary>
		/// Prefab instantiated under the direction parent by RunAni; ResultGambleDirection later
		/// finds the instance as that parent's first child.
		/// </summary>
		public GameObject _reinforceBg;

		public AudioClip _reinforce_start_01;
		public AudioClip _reinforce_result_01;
		public AudioClip _reinforce_result_02;

		/// <summary>
		/// Whole-number percentage shown on the failure layout, derived by the division in
		/// OpenDirection.
		/// </summary>
		private int _bonusPercent;

		public override void OnInitialize( )
		{
			GetComponent<BoxCollider>().enabled = true;
			_directionParent = GetPart<GameObject>(ChildParts.Direction);

			_done = GetPart<UIButton>(ChildParts.Done);
			// Clearing before Add keeps a single StartEndDirection handler even if OnInitialize
			// runs more than once.
			_done.onClick.Clear();
			EventDelegate.Add(_done.onClick, (StartEndDirection));
		}

		void Update( )
		{
			// While the tutorial flag isOpenGambleDirection is set, the Escape shortcut is ignored
			// entirely.
			if(MonoSingleton<TutorialHandler>.instance.isOpenGambleDirection == true)
			{
				return;
			}

			// The done button doubles as the skip gate: once it is hidden (during the tutorial run
			// or after the ending has started), Escape no longer triggers StartEndDirection.
			if(_done.gameObject.activeSelf == false)
				return;

			// Escape is checked only in the Windows editor and on Android, where Unity reports the
			// device back button as Escape.
			if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.Android)
			{
				if(Input.GetKeyUp(KeyCode.Escape))
					StartEndDirection();
			}
		}

		/// <summary>
		/// Uses _done, so OnInitialize must have run first; the popup opens as non-independent and
		/// the animation starts immediately.
		/// </summary>
		public void OpenDirection(CreatureData baseCreatureData, CreatureData sacrificeCreatureData, CreatureData rewardCreatureData, bool isReinforceSuccess, int bonusPercent)
		{
			base.OpenPopup(false);
			// Blocks the shared back-key handling until ClosePopup clears the flag, so the back
			// key cannot leave the view mid-sequence.
			ContentsViewBase._backController.isNotBackKey = true;

			_done.gameObject.SetActive(true);

			_isReinforceSuccess = isReinforceSuccess;
			_baseCreatureData = baseCreatureData;

			_sacrificeRarity = TableCreature.GetRarity(sacrificeCreatureData.tableIndex);
			_sacrificeCreatureData = sacrificeCreatureData;
			_rewardCreatureData = rewardCreatureData;

			// Integer division turns the incoming value into the displayed percent: 1500 becomes
			// 15, 150 becomes 1, and anything under 100 shows as 0.
			_bonusPercent = bonusPercent / 100;

			// During the reinforcement tutorial, the step is marked complete right away and the
			// done button is hidden, so the sequence cannot be skipped and runs to its own end.
			if (MonoSingleton<TutorialHandler>.instance.isOpenDirection == true) {
				MonoSingleton<TutorialHandler>.instance.SetCompleteTutorial(TutorialNo.CreatureReinforce);
				MonoSingleton<TutorialHandler>.instance.HideDirect();
				_done.gameObject.SetActive(false);
			}

			// Started by name so that StartEndDirection can stop it with StopCoroutine("RunAni").
			StartCoroutine("RunAni");
		}

		private IEnumerator RunAni()
		{
			Color colFrom_01 = new Color( 0f, 0f, 0f, 1f );
			Color colTo_01 = new Color( 0f, 0f, 0f, 0f );

			MonoSingleton<Directors>.instance.ScreenColorTo( colFrom_01, colTo_01, 0.5f, 0f );

			// Background music is muted for the sequence; ResultGambleDirection sets it to 0.5
			// afterwards, not back to its earlier volume.
			AudioSource bgm_01 = GameObject.Find( "BGM" ).gameObject.transform.GetComponent<AudioSource>(); bgm_01.volume = 0f;

			AudioSource p_audio = transform.GetComponent<AudioSource>();

			GameObject reinforceBg_01 = NGUITools.AddChild( _directionParent, _reinforceBg );
			reinforceBg_01.name = "reinforceBg_001";

			// 개체별
			GameObject reinobj = reinforceBg_01.transform.FindChild("Reinforce_Obj").gameObject;
			// The prefab must have children named Reinforce_Obj and Reinforce_Ui. The GetChild
			// indices below depend on child order: the two portraits and the stone sit under the
			// first; the result text, success info, failure info and level counter sit under the
			// second.
			GameObject reinui = reinforceBg_01.transform.FindChild("Reinforce_Ui").gameObject;

			GameObject illust_01 = reinobj.transform.GetChild( 0 ).gameObject;
			GameObject illust_02 = reinobj.transform.GetChild( 1 ).gameObject;
			GameObject stone_01 = reinobj.transform.GetChild( 2 ).gameObject;

			// 개체별
			GameObject complete_text = reinui.transform.GetChild( 0 ).gameObject;
			UILocalize complete_text_01 = reinui.transform.GetChild( 0 ).transform.GetComponent<UILocalize>();
			UILocalize complete_text_02 = complete_text.transform.GetChild( 0 ).transform.GetComponent<UILocalize>();

			// 개체별
			GameObject successinfo_01 = reinui.transform.GetChild( 1 ).gameObject;
			UILabel c_name = successinfo_01.transform.GetChild(1).transform.GetComponent<UILabel>();
			// The shown name comes from the reward creature, not the base creature, and is used
			// only on the success path.
			string creature_name = TableCreature.GetName(_rewardCreatureData.tableIndex);

			// 개체별
			GameObject failedinfo_01 = reinui.transform.GetChild( 2 ).gameObject;

			GameObject reincount = reinui.transform.GetChild( 3 ).gameObject;
			UISprite plus = reincount.transform.GetChild(0).transform.GetComponent<UISprite>();
			UISprite plus_bg = plus.transform.GetChild(0).transform.GetComponent<UISprite>();
			UISprite lcount = reincount.transform.GetChild(1).transform.GetComponent<UISprite>();
			UISprite lcount_bg = lcount.transform.GetChild(0).transform.GetComponent<UISprite>();

			#region 초상화 설정
			Util.ChangeAtlasWithSprite( illust_01.transform.GetComponent<UISprite>(),
										TableCreature.GetIllustAtlasName( _baseCreatureData.tableIndex ),
										TableCreature.GetIllustName( _baseCreatureData.tableIndex ) );

			Util.ChangeAtlasWithSprite( illust_02.transform.GetComponent<UISprite>(),
										TableCreature.GetIllustAtlasName( _sacrificeCreatureData.tableIndex ),
										TableCreature.GetIllustName( _sacrificeCreatureData.tableIndex ) );

			// The stone sprite is chosen from the sacrifice creature's table entry.
			stone_01.transform.GetComponent<UISprite>().spriteName = TableCreature.GetDropImgName( _sacrificeCreatureData.tableIndex );
			#endregion

			reinforceBg_01.transform.GetComponent<Animator>().Play( "ani_Reinforce_Bg_02" );
			// Unskipped timeline: 1.0 s of background, 4.5 s of effect, a 0.6 s flash, then 5.0 s
			// for success or 5.5 s for failure. That gives about 11.1 s or 11.6 s before
			// StartEndDirection.
			yield return new WaitForSeconds( 1.0f );

			Util.PlaySound( p_audio, _reinforce_start_01, true );

			GameObject rein_eff = ResourceLoader.CreatePrefab( "EffectCombat/", "eff_creature_powerup_01", reinui.transform );
			rein_eff.transform.position = new Vector3( 0f, 120f, 0f );
			yield return new WaitForSeconds( 4.5f );

			Color colFrom_02 = new Color( 1f, 1f, 1f, 0f );
			Color colTo_02 = new Color( 1f, 1f, 1f, 1f );

			// The two calls form a white flash that covers the switch to the result layout.
			MonoSingleton<Directors>.instance.ScreenColorTo( colFrom_02, colTo_02, 0.5f, 0f );
			MonoSingleton<Directors>.instance.ScreenColorTo( colTo_02, colFrom_02, 0.5f, 0.6f );
			yield return new WaitForSeconds( 0.6f );

			if( _isReinforceSuccess )
			{
				reinforceBg_01.transform.GetComponent<Animator>().Play( "ani_Reinforce_Bg_success" );

				complete_text.SetActive( true );
				successinfo_01.SetActive( true );

				reincount.SetActive( true );

				// Success sprites append the reward's reinforce level directly, so level 3 gives
				// img_reinforce_03.
				lcount.spriteName = "img_reinforce_0" + _rewardCreatureData.reinforceLevel;
				lcount_bg.spriteName = "img_reinforce_0" + _rewardCreatureData.reinforceLevel + "_giow";
				plus.spriteName = "img_reinforce_plus";
				plus_bg.spriteName = "img_reinforce_plus_glow";

				complete_text_01.value = "UPGRADE SUCCESS";
				complete_text_02.value = "UPGRADE SUCCESS";

				c_name.text = creature_name;

				Util.PlaySound( p_audio, _reinforce_result_01, true );
				yield return new WaitForSeconds( 5.0f );
			}
			else
			{
				reinforceBg_01.transform.GetComponent<Animator>().Play("ani_Reinforce_Bg_failed");

				failedinfo_01.SetActive(true);

				reincount.SetActive( true );

				complete_text.SetActive(true);

				// Failure sprites use one more than the reward data's level, so level 2 gives
				// img_reinforce_03_destroy_01.
				int new_reinforceLevel = _rewardCreatureData.reinforceLevel + 1;
				lcount.spriteName = "img_reinforce_0" + new_reinforceLevel + "_destroy_01";
				lcount_bg.spriteName = "img_reinforce_0" + new_reinforceLevel + "_destroy_02";
				plus.spriteName = "img_reinforce_plus_destroy";
				plus_bg.spriteName = "img_reinforce_plus_destroy";

				complete_text_01.value = "UPGRADE FAILED";
				complete_text_02.value = "UPGRADE FAILED";
				UILabel complete_text_03 = failedinfo_01.transform.GetChild(3).transform.GetComponent<UILabel>();
				// With _bonusPercent of 15 the label reads +15%.
				complete_text_03.text = "+" + _bonusPercent + "%";

				Util.PlaySound(p_audio, _reinforce_result_02, true);
				yield return new WaitForSeconds(5.5f);
			}

			// Reached only when the run is not skipped; skipping calls StartEndDirection itself,
			// which stops this coroutine first.
			StartEndDirection();
		}

		public override void ClosePopup( )
		{
			// Clears the tutorial direction flag and releases the back-key block set in
			// OpenDirection before the base close runs.
			if(MonoSingleton<TutorialHandler>.instance.isOpenDirection == true) {
				MonoSingleton<TutorialHandler>.instance.isOpenDirection = false;
			}
			ContentsViewBase._backController.isNotBackKey = false;
			base.ClosePopup( );
		}

		private void StartEndDirection()
		{
			// Stopping RunAni first keeps its remaining steps, including its own final
			// StartEndDirection call, from running once the ending has begun.
			StopCoroutine("RunAni");
			StartCoroutine("ResultGambleDirection");
		}

		private IEnumerator ResultGambleDirection( )
		{
			// Hiding the done button stops both the button and the Escape key from triggering
			// another ending.
			_done.gameObject.SetActive(false);

			AudioSource bgm_01 = GameObject.Find( "BGM" ).gameObject.transform.GetComponent<AudioSource>();

			// Assumes the background instance added by RunAni is the direction parent's first
			// child.
			GameObject reinforceBg_01 = _directionParent.transform.GetChild( 0 ).gameObject;
			GameObject illust = reinforceBg_01.transform.Find( "Reinforce_Obj" ).gameObject.transform.GetChild( 0 ).gameObject;

			Color colFrom = new Color( 0f, 0f, 0f, 0f );
			Color colTo = new Color( 0f, 0f, 0f, 1f );

			MonoSingleton<Directors>.instance.ScreenColorTo( colFrom, colTo, 0.5f, 0f );
			MonoSingleton<Directors>.instance.ScreenColorTo( colTo, colFrom, 0.5f, 0.5f );
			yield return new WaitForSeconds( 0.5f );

			bgm_01.volume = 0.5f;
			// The instance is destroyed only after the fade to black, so its removal is not
			// visible.
			Destroy( reinforceBg_01 );

			// When the reward creature's reinforce level reaches the maximum tier for its rarity,
			// the current view is popped and the creature popup is reopened with the reward data.
			if(_rewardCreatureData.reinforceLevel >= TableCreatureUpgrade.GetMaxUpgradeTier(TableCreature.GetRarity(_rewardCreatureData.tableIndex)))
    		{
            	IsMaxLevelToBackView();
			}

			yield return new WaitForSeconds( 0.5f );
			
			// A collection is forced after the background instance is destroyed and before the
			// popup closes.
			System.GC.Collect();
			Util.DebugInGame("System.GC.Collect()");

			ClosePopup();
		}

		private void IsMaxLevelToBackView()
		{
			// Removes the top entry of openViewList and reopens the entry beneath it, so the list
			// needs at least two entries.
			ContentsViewBase.openViewList.RemoveAt(ContentsViewBase.openViewList.Count-1);
			ContentsViewBase.openViewList[ContentsViewBase.openViewList.Count-1].OpenView();

			CreaturePopup creaPopup = (CreaturePopup)PopupBase.GetPopup( PopupUINo.CreaturePopup );
			creaPopup.OpenPopup(_rewardCreatureData);
		}
	}
}
