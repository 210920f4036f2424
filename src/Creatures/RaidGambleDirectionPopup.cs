/*
 * Plays a timed reveal of one reward, an item or a creature, inside a fresh copy of the
 * _raidGambleBg prefab placed under the Direction part. Each OpenDirection overload mutes the
 * object named BGM, looks up the copy's children by fixed index, and starts RunAni_01 for items or
 * RunAni_02 for creatures. Both coroutines, the done button and the Escape key lead to
 * StartEndDirection, which stops them and runs ResultGambleDirection to restore the music, destroy
 * the copy and close. A follow-up popup then shows the reward. While the tutorial's gamble flag is
 * set, the done button is hidden and Escape is ignored.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;
using System;

namespace Creatures
{
	public class RaidGambleDirectionPopup : PopupBase
	{
		/// <summary>
		/// These are the part keys for GetPart; Done follows Direction and so is 4.
		/// </summary>
		public enum ChildParts
		{
			Direction = 3,
			Done,
		}

		public enum DirectionType
		{
			Cp = 0,
			Raid,
		}

		/// <summary>
		/// Records which reward the last OpenDirection set up; DirectionAfterPopupOpen picks the
		/// follow-up popup from it.
		/// </summary>
		private enum OpenType
		{
			None = 0,
			Item,
			Creature
		}

		private GameObject		_directionParent;
		private UIButton 		_done;
		/// <summary>
		/// This is the per-opening copy of _raidGambleBg. The fields below come from its children
		/// by index, so the prefab's child order is part of the contract.
		/// </summary>
		private GameObject 		_RaidGambleBg_01;
		private GameObject 		_reinobj;
		private GameObject 		_illust_01;
		private GameObject 		_item_01;
		private GameObject 		_item_02;
		private GameObject 		_item_03;
		private GameObject 		_item_04;
		/// <summary>
		/// Star objects for rarities 1 to 8, taken from the illustration's children 0 to 7 in
		/// RunAni_02 only.
		/// </summary>
		private GameObject 		_star_01;
		private GameObject 		_star_02;
		private GameObject 		_star_03;
		private GameObject 		_star_04;
		private GameObject 		_star_05;
		private GameObject 		_star_06;
		private GameObject 		_star_07;
		private GameObject 		_star_08;
		/// <summary>
		/// Parent for the elemental effect in RunAni_02: the illustration itself, or its child 1 in
		/// the item-only overload.
		/// </summary>
		private GameObject 		_effLower;
		private GameObject 		_box_01;
		
		private GameObject 		_reinfg;
		/// <summary>
		/// _eff_01 is shown for a gem reward and _eff_02 for gold.
		/// </summary>
		private GameObject		_eff_01;
		private GameObject		_eff_02;

		public		GameObject					_raidGambleBg;
		/// <summary>
		/// Background music source, set to volume 0 while the reveal plays and to 0.5 when it ends.
		/// </summary>
		private		AudioSource					_bgm_01;
		private		AudioSource					_p_audio;
		/// <summary>
		/// The start clip plays 2 seconds into either reveal; result clips 01 to 03 follow creature
		/// rarity, and 04 to 07 follow item type.
		/// </summary>
		public 		AudioClip					_RaidGamble_start_01;
		public 		AudioClip					_RaidGamble_result_01;
		public 		AudioClip					_RaidGamble_result_02;
		public 		AudioClip					_RaidGamble_result_03;
		public 		AudioClip					_RaidGamble_result_04;
		public 		AudioClip					_RaidGamble_result_05;
		public 		AudioClip					_RaidGamble_result_06;
		public 		AudioClip					_RaidGamble_result_07;
		
		private OpenType 						_openType;
		private ItemType 						_itemType;
		private	int 							_itemCount;
		private CreatureData 					_creatureData;
		private int 							_creatureRarity;
		
		/// <summary>
		/// Clearing before adding keeps a repeated initialization from stacking a second
		/// StartEndDirection handler.
		/// </summary>
		public override void OnInitialize()
		{
			this.transform.GetComponent<BoxCollider>().enabled = true;
			
			_directionParent = GetPart<GameObject> (ChildParts.Direction);
			
			_done = GetPart<UIButton> (ChildParts.Done);
			_done.onClick.Clear ();
			EventDelegate.Add (_done.onClick, new EventDelegate.Callback (StartEndDirection));
		}

		/// <summary>
		/// Escape ends the reveal early, but only in the Windows editor or on Android, while the
		/// done button is visible and the tutorial flag is off.
		/// </summary>
		private void Update()
		{
			if (MonoSingleton<TutorialHandler>.instance.isOpenGambleDirection)
			{
				return;
			}
			if(!_done.gameObject.activeSelf)
			{
				return;
			}
			
			if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.Android) 
			{
				if (Input.GetKeyUp (KeyCode.Escape)) 
				{
					StartEndDirection();
				}
			}
		}

		/// <summary>
		/// Starts the creature reveal when creatureData is not null and the item reveal when type
		/// is not None. If both are given, both coroutines run on the same copy and _openType ends
		/// as Item, so only the item popup follows. Unlike the other overloads, this one calls
		/// TutorialHandler.HideDirect in tutorial mode.
		/// </summary>
		public void OpenDirection (DirectionType directionType, CreatureData creatureData, ItemType type = ItemType.None, int value = -1)
		{
			OpenPopup (false);
			
			// Stays set until ClosePopup clears it.
			ContentsViewBase._backController.isNotBackKey = true;

			// A scene object named BGM with an AudioSource must exist, or this throws.
			_bgm_01 = GameObject.Find ("BGM").gameObject.transform.GetComponent<AudioSource>();
			_bgm_01.volume = 0f;
			
			_p_audio = this.transform.GetComponent<AudioSource>();

			// A new copy is made per opening; ResultGambleDirection destroys it.
			_RaidGambleBg_01 = NGUITools.AddChild (_directionParent, _raidGambleBg);
			
			_reinobj = _RaidGambleBg_01.transform.FindChild("Creature_Obj").gameObject;
			
			// Child names must match the prefab exactly, spelling included.
			_reinfg = _RaidGambleBg_01.transform.FindChild("Creatuer_fg").gameObject;
			_eff_01 = _reinfg.transform.GetChild (5).gameObject;
			_eff_02 = _reinfg.transform.GetChild (6).gameObject;
			
			_illust_01 = _reinobj.transform.GetChild(0).gameObject;
			_item_01 = _reinobj.transform.GetChild(1).gameObject;
			_item_02 = _reinobj.transform.GetChild(2).gameObject;
			_item_03 = _reinobj.transform.GetChild(3).gameObject;
			_item_04 = _reinobj.transform.GetChild(4).gameObject;
			_box_01 = _reinobj.transform.GetChild(5).gameObject;
			
			_effLower = _illust_01;
			
			_done.gameObject.SetActive(true);

			if (MonoSingleton<TutorialHandler>.instance.isOpenGambleDirection)
			{
				_done.gameObject.SetActive(false);
				MonoSingleton<TutorialHandler>.instance.HideDirect();
			}

			if (creatureData != null)
			{
				_creatureData = creatureData;
				_openType = OpenType.Creature;
				_creatureRarity = TableCreature.GetRarity (creatureData.tableIndex);
				StartCoroutine ("RunAni_02");
			}
			if (type != ItemType.None)
			{
				_openType = OpenType.Item;
				_itemType = type;
				_itemCount = value;
				StartCoroutine("RunAni_01");
			}
		}

		/// <summary>
		/// Item-only reveal; value is the count shown in the follow-up popup.
		/// </summary>
		public void OpenDirection (ItemType type, int value)
		{
			OpenPopup (false);
			
			ContentsViewBase._backController.isNotBackKey = true;
			
			_openType = OpenType.Item;
			_itemType = type;
			_itemCount = value;

			_bgm_01 = GameObject.Find ("BGM").gameObject.transform.GetComponent<AudioSource>();
			_bgm_01.volume = 0f;
			
			_p_audio = this.transform.GetComponent<AudioSource>();
			
			_RaidGambleBg_01 = NGUITools.AddChild (_directionParent, _raidGambleBg);
			
			_reinobj = _RaidGambleBg_01.transform.FindChild("Creature_Obj").gameObject;
			
			_reinfg = _RaidGambleBg_01.transform.FindChild("Creatuer_fg").gameObject;
			_eff_01 = _reinfg.transform.GetChild (5).gameObject;
			_eff_02 = _reinfg.transform.GetChild (6).gameObject;
			
			_illust_01 = _reinobj.transform.GetChild(0).gameObject;
			_item_01 = _reinobj.transform.GetChild(1).gameObject;
			_item_02 = _reinobj.transform.GetChild(2).gameObject;
			_item_03 = _reinobj.transform.GetChild(3).gameObject;
			_item_04 = _reinobj.transform.GetChild(4).gameObject;
			_box_01 = _reinobj.transform.GetChild(5).gameObject;
			
			// The other overloads use the illustration itself as _effLower.
			_effLower = _illust_01.transform.GetChild(1).gameObject;

			if (MonoSingleton<TutorialHandler>.instance.isOpenGambleDirection)
			{
				_done.gameObject.SetActive(false);
			}
			else
			{
				_done.gameObject.SetActive(true);
			}

			StartCoroutine("RunAni_01");
		}

		/// <summary>
		/// Creature-only reveal; rarity is read from the table here and chooses the star in
		/// RunAni_02.
		/// </summary>
		public void OpenDirection (CreatureData creatureData)
		{
			OpenPopup (false);

			ContentsViewBase._backController.isNotBackKey = true;

			_creatureData = creatureData;
			_openType = OpenType.Creature;

			_bgm_01 = GameObject.Find ("BGM").gameObject.transform.GetComponent<AudioSource>();
			_bgm_01.volume = 0f;
			
			_p_audio = this.transform.GetComponent<AudioSource>();
			
			_RaidGambleBg_01 = NGUITools.AddChild (_directionParent, _raidGambleBg);
			
			_reinobj = _RaidGambleBg_01.transform.FindChild("Creature_Obj").gameObject;
			
			_reinfg = _RaidGambleBg_01.transform.FindChild("Creatuer_fg").gameObject;
			_eff_01 = _reinfg.transform.GetChild (5).gameObject;
			_eff_02 = _reinfg.transform.GetChild (6).gameObject;
			
			_illust_01 = _reinobj.transform.GetChild(0).gameObject;
			_item_01 = _reinobj.transform.GetChild(1).gameObject;
			_item_02 = _reinobj.transform.GetChild(2).gameObject;
			_item_03 = _reinobj.transform.GetChild(3).gameObject;
			_item_04 = _reinobj.transform.GetChild(4).gameObject;
			_box_01 = _reinobj.transform.GetChild(5).gameObject;
			
			_effLower = _illust_01;

			_creatureRarity = TableCreature.GetRarity (creatureData.tableIndex);

			if (MonoSingleton<TutorialHandler>.instance.isOpenGambleDirection)
			{
				_done.gameObject.SetActive(false);
			}
			else
			{
				_done.gameObject.SetActive(true);
			}
			
			StartCoroutine ("RunAni_02");
		}

		/// <summary>
		/// After the screen colour changes from opaque to clear black, the timeline runs: 2 s,
		/// start clip, 2.5 s, a white flash, 0.5 s, the reveal for the item type, then 4 s before
		/// ending. A gem takes 2 + 2.5 + 0.5 + 0.5 + 1 + 4 = 10.5 s, and Gp and Ap take the same
		/// with one 1.5 s wait. Any other item type reveals nothing and ends after 9 s.
		/// </summary>
		private IEnumerator RunAni_01()
		{
			Color colFrom_01 = new Color(0f, 0f, 0f, 1f);
			Color colTo_01 = new Color(0f, 0f, 0f, 0f);
			MonoSingleton<Directors>.instance.ScreenColorTo(colFrom_01, colTo_01, 0.5f, 0f);
			_RaidGambleBg_01.transform.GetComponent<Animator>().Play("ani_RaidGamble_Bg_02");
			yield return new WaitForSeconds (2.0f);
			Util.PlaySound(_p_audio, _RaidGamble_start_01, true);
			yield return new WaitForSeconds (2.5f);
			Color colFrom_02 = new Color(1f, 1f, 1f, 1f);
			Color colTo_02 = new Color(1f, 1f, 1f, 0f);
			MonoSingleton<Directors>.instance.ScreenColorTo(colTo_02, colFrom_02, 0.5f, 0f);
			MonoSingleton<Directors>.instance.ScreenColorTo(colFrom_02, colTo_02, 0.5f, 0.5f);
			yield return new WaitForSeconds (0.5f);
			
			//아이템 보상이 젬일때.
			if(_itemType == ItemType.Gem)
			{
				_box_01.SetActive(false);
				_item_01.SetActive(true);
				_RaidGambleBg_01.transform.GetComponent<Animator>().Play("ani_RaidGamble_Bg_04");
				Util.PlaySound(_p_audio, _RaidGamble_result_04, true);
				yield return new WaitForSeconds (0.5f);
				Util.PlaySound(_p_audio, _RaidGamble_result_05, true);
				_eff_01.SetActive(true);
				yield return new WaitForSeconds (1.0f);
			}

			//아이템 보상이 골드일때.
			if(_itemType == ItemType.Gold)
			{
				_box_01.SetActive(false);
				_item_02.SetActive(true);
				_RaidGambleBg_01.transform.GetComponent<Animator>().Play("ani_RaidGamble_Bg_04");
				Util.PlaySound(_p_audio, _RaidGamble_result_04, true);
				yield return new WaitForSeconds (0.5f);
				Util.PlaySound(_p_audio, _RaidGamble_result_06, true);
				_eff_02.SetActive(true);
				yield return new WaitForSeconds (1.0f);
			}
			
			//아이템 보상이 gp일때.
			if(_itemType == ItemType.Gp)
			{
				// Gp and Ap leave _box_01 visible, unlike gem and gold.
				_item_03.SetActive(true);
				_RaidGambleBg_01.transform.GetComponent<Animator>().Play("ani_RaidGamble_Bg_04");
				Util.PlaySound(_p_audio, _RaidGamble_result_04, true);
				yield return new WaitForSeconds (1.5f);
			}

			//아이템 보상이 ap일때.
			if(_itemType == ItemType.Ap)
			{
				_item_04.SetActive(true);
				_RaidGambleBg_01.transform.GetComponent<Animator>().Play("ani_RaidGamble_Bg_04");
				Util.PlaySound(_p_audio, _RaidGamble_result_07, true);
				yield return new WaitForSeconds (1.5f);
			}

			yield return new WaitForSeconds(4.0f);
			
			StartEndDirection();
		}

		/// <summary>
		/// Sets the illustration sprite and the name and race labels before the illustration is
		/// shown. It then runs the same 5 s opening as RunAni_01, hides the box, shows the
		/// illustration, waits 0.5 s and plays Bg_03. Next it adds the effect and star and ends
		/// after 3.5 s, 9 s in all.
		/// </summary>
		private IEnumerator RunAni_02()
		{
			Color colFrom_01 = new Color(0f, 0f, 0f, 1f);
			Color colTo_01 = new Color(0f, 0f, 0f, 0f);
			
			MonoSingleton<Directors>.instance.ScreenColorTo(colFrom_01, colTo_01, 0.5f, 0f);
			_RaidGambleBg_01.transform.GetComponent<Animator>().Play("ani_RaidGamble_Bg_02");
			
			_star_01 = _illust_01.transform.GetChild(0).gameObject;
			_star_02 = _illust_01.transform.GetChild(1).gameObject;
			_star_03 = _illust_01.transform.GetChild(2).gameObject;
			_star_04 = _illust_01.transform.GetChild(3).gameObject;
			_star_05 = _illust_01.transform.GetChild(4).gameObject;
			_star_06 = _illust_01.transform.GetChild(5).gameObject;
			_star_07 = _illust_01.transform.GetChild(6).gameObject;
			_star_08 = _illust_01.transform.GetChild(7).gameObject;

			Util.ChangeAtlasWithSprite(_illust_01.transform.GetComponent<UISprite>(), TableCreature.GetIllustAtlasName(_creatureData.tableIndex), TableCreature.GetIllustName(_creatureData.tableIndex));
			
			UILabel c_name = _illust_01.transform.GetChild(8).gameObject.transform.GetComponent<UILabel>();
			
			UILabel ctype_name = _illust_01.transform.GetChild(9).gameObject.transform.GetComponent<UILabel>();
			
			string creature_name = TableCreature.GetName (_creatureData.tableIndex);
			
			string creature_type_name = TableCreature.GetRace (_creatureData.tableIndex).ToString();
			
			c_name.text = creature_name;
			
			ctype_name.text = creature_type_name;
			
			yield return new WaitForSeconds (2.0f);
			Util.PlaySound(_p_audio, _RaidGamble_start_01, true);
			yield return new WaitForSeconds (2.5f);
			Color colFrom_02 = new Color(1f, 1f, 1f, 1f);
			Color colTo_02 = new Color(1f, 1f, 1f, 0f);
			
			MonoSingleton<Directors>.instance.ScreenColorTo(colTo_02, colFrom_02, 0.5f, 0f);
			MonoSingleton<Directors>.instance.ScreenColorTo(colFrom_02, colTo_02, 0.5f, 0.5f);
			yield return new WaitForSeconds (0.5f);
			
			_box_01.SetActive(false);
			_illust_01.SetActive(true);
			
			yield return new WaitForSeconds (0.5f);
			
			_RaidGambleBg_01.transform.GetComponent<Animator>().Play("ani_RaidGamble_Bg_03");
			
			//해당 페이지의 타입이 무슨 타입인지 파악한 후 타입에 맞는 이펙트 생산
			ElementalType type = TableCreature.GetElemental( _creatureData.tableIndex );
			// Elements outside these five spawn no effect; the spawned object is named
			// _gacha_eff_02 whatever the element.
			if(type == ElementalType.Fire)
			{
				GameObject creature_eff_02 = ResourceLoader.CreatePrefab("EffectCombat/", "eff_creature_gotcha_fire", _effLower.transform);
				creature_eff_02.name = "_gacha_eff_02";
			}
			if(type == ElementalType.Water)
			{
				GameObject creature_eff_02 = ResourceLoader.CreatePrefab("EffectCombat/", "eff_creature_gotcha_water", _effLower.transform);
				creature_eff_02.name = "_gacha_eff_02";
			}
			if(type == ElementalType.Forest)
			{
				GameObject creature_eff_02 = ResourceLoader.CreatePrefab("EffectCombat/", "eff_creature_gotcha_forest", _effLower.transform);
				creature_eff_02.name = "_gacha_eff_02";
			}
			if(type == ElementalType.Light)
			{
				GameObject creature_eff_02 = ResourceLoader.CreatePrefab("EffectCombat/", "eff_creature_gotcha_light", _effLower.transform);
				creature_eff_02.name = "_gacha_eff_02";
			}
			if(type == ElementalType.Dark)
			{
				GameObject creature_eff_02 = ResourceLoader.CreatePrefab("EffectCombat/", "eff_creature_gotcha_dark", _effLower.transform);
				creature_eff_02.name = "_gacha_eff_02";
			}
			//펫의 등급에 맞는 별을 출력
			if(_creatureRarity == 1)
			{
				// Rarity picks one star and a clip tier: 1–2 play result_01, 3–4 play result_02
				// and 5–8 play result_03. A rarity of 4, for instance, shows _star_04 with
				// result_02, and values outside 1–8 show no star and play nothing.
				_star_01.SetActive(true);
				Util.PlaySound(_p_audio, _RaidGamble_result_01, true);
			}
			if(_creatureRarity == 2)
			{
				_star_02.SetActive(true);
				Util.PlaySound(_p_audio, _RaidGamble_result_01, true);
			}
			if(_creatureRarity == 3)
			{
				_star_03.SetActive(true);
				Util.PlaySound(_p_audio, _RaidGamble_result_02, true);
			}
			if(_creatureRarity == 4)
			{
				_star_04.SetActive(true);
				Util.PlaySound(_p_audio, _RaidGamble_result_02, true);
			}
			if(_creatureRarity == 5)
			{
				_star_05.SetActive(true);
				Util.PlaySound(_p_audio, _RaidGamble_result_03, true);
			}
			if(_creatureRarity == 6)
			{
				_star_06.SetActive(true);
				Util.PlaySound(_p_audio, _RaidGamble_result_03, true);
			}
			if(_creatureRarity == 7)
			{
				_star_07.SetActive(true);
				Util.PlaySound(_p_audio, _RaidGamble_result_03, true);
			}
			if(_creatureRarity == 8)
			{
				_star_08.SetActive(true);
				Util.PlaySound(_p_audio, _RaidGamble_result_03, true);
			}
			// The name and race labels appear only now, after the star.
			_illust_01.transform.GetChild(8).gameObject.SetActive(true);
			_illust_01.transform.GetChild(9).gameObject.SetActive(true);			
			
			yield return new WaitForSeconds(3.5f);
			StartEndDirection();
		}

		/// <summary>
		/// Clears the tutorial flag and releases the back key before the base close.
		/// </summary>
		public override void ClosePopup ()
		{
			if (MonoSingleton<TutorialHandler>.instance.isOpenGambleDirection)
			{
				MonoSingleton<TutorialHandler>.instance.isOpenGambleDirection = false;
			}
			ContentsViewBase._backController.isNotBackKey = false;

			base.ClosePopup ();
		}
		
		/// <summary>
		/// String-named StopCoroutine works here because both reveals were started by name.
		/// </summary>
		private void StartEndDirection()
		{
			StopCoroutine ("RunAni_01");
			StopCoroutine ("RunAni_02");
			StartCoroutine ("ResultGambleDirection");
		}
		
		/// <summary>
		/// Hides done first so neither the button nor Escape can start this again, then changes the
		/// screen colour to black and back, 0.5 s each. The music volume returns at 0.5 s and the
		/// copy is destroyed. After another 0.5 s a garbage collection runs before closing, and the
		/// follow-up popup opens only after this popup has closed.
		/// </summary>
		private IEnumerator ResultGambleDirection()
		{
			_done.gameObject.SetActive(false);
			
			Color colFrom = new Color(0f, 0f, 0f, 0f);
			Color colTo = new Color(0f, 0f, 0f, 1f);
			MonoSingleton<Directors>.instance.ScreenColorTo(colFrom, colTo, 0.5f, 0f);
			MonoSingleton<Directors>.instance.ScreenColorTo(colTo, colFrom, 0.5f, 0.5f);
			
			yield return new WaitForSeconds (0.5f);
			
			_bgm_01.volume = 0.5f;

			Destroy(_RaidGambleBg_01);

			yield return new WaitForSeconds (0.5f);
			
			System.GC.Collect();
			Util.DebugInGame ("System.GC.Collect()");

			ClosePopup ();
			DirectionAfterPopupOpen ();
		}

		private void DirectionAfterPopupOpen()
		{
			if (_openType == OpenType.Item)
			{
				// Shows the item without a cancel button, so done is centred, with its sprite and
				// count in slot 0.
				PortraitPopup popup = (PortraitPopup)PopupBase.GetPopup(PopupUINo.PortraitSmallPopup);
				popup.OpenPopup(true);
				popup.SetPopupLabel("Title_GetItem", "Cont_GetItem", string.Empty, false);

				string sprName = Util.GetItemTypeSpriteName(_itemType);
				popup.SetSlotFromSprite(sprName, _itemCount, 0);

				popup.RefreshPortrait(1);
			}
			if (_openType == OpenType.Creature)
			{
				// Shows the revealed creature with the CreatureBookLayout style.
				CreaturePopup popup = (CreaturePopup)PopupBase.GetPopup(PopupUINo.CreaturePopup);
				popup.OpenPopup(_creatureData);
				popup.SetPopupStyle(CreaturePopupStyle.CreatureBookLayout);
			}
		}
	}
}
