using System;
using Creatures;
using UnityEngine;
using Xunit;

namespace Creatures.Tests
{
	/// <summary>
	/// NGUI and iTween under the game's own components: the battle's skill tooltip and pause menu
	/// wire their buttons and toggles, and slide and fade with iTween, as in a battle.
	/// </summary>
	[Collection("Engine")]
	public class UiTests
	{
		public UiTests()
		{
			PlayerLoop.Reset();
			PlayerLoop.SetDataFolder(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "core-ui-tests-" + Guid.NewGuid().ToString("N")));
			GSingleton<StringTableLoader>.instance.ChangeLocalizeNation(LocalizingNations.USA);
		}

		static T Child<T>(GameObject parent, string name) where T : Component
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent.transform;
			return go.AddComponent<T>();
		}

		[Fact]
		public void SkillTooltipSlidesOpenAndItsButtonUsesTheSkillOnlyWhileEnabled()
		{
			// The tooltip as InGameMain finds it: its own button, the use button "01" and the labels.
			GameObject panel = new GameObject("SkillToolTip");
			panel.transform.localPosition = new Vector3(-300f, 0f, 0f);
			panel.AddComponent<UIButton>();
			Child<UISprite>(panel, "01_UseSkill").gameObject.AddComponent<UIButton>();
			Child<UILabel>(panel, "02_Description");
			UILabel name = Child<UILabel>(panel, "03_Name");
			Child<UILabel>(panel, "04_Level");
			CreatureSkillTooltip tooltip = panel.AddComponent<CreatureSkillTooltip>();
			SceneChanger.nextScene = SceneList.None;
			GameHandler.tutorial = MonoSingleton<TutorialHandler>.instance;

			int used = 0, moved = 0;
			tooltip.OpenSkillTooltip(1001, 1, () => used++, () => moved++, null);
			Assert.Equal("Fire Bite", name.text);
			Assert.Equal(SkillTooltipState.Doing, tooltip.skillTooltipState);

			// The slide's oncomplete opens it.
			PlayerLoop.Run(0.3f);
			Assert.True(tooltip.IsOpen());
			Assert.Equal(0f, panel.transform.localPosition.x);

			tooltip.SetEnableState(false);
			PlayerLoop.Click("SkillToolTip/01_UseSkill");
			Assert.Equal(0, used);
			Assert.True(tooltip.IsOpen());

			tooltip.SetEnableState(true);
			PlayerLoop.Click("SkillToolTip/01_UseSkill");
			Assert.Equal(1, used);
			Assert.Equal(1, moved);
			Assert.Equal(SkillTooltipState.Doing, tooltip.skillTooltipState);
			PlayerLoop.Run(0.3f);
			Assert.Equal(SkillTooltipState.Close, tooltip.skillTooltipState);
			Assert.Equal(-300f, panel.transform.localPosition.x);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void TalkBoxFadesOutAfterItsTimeAndIsDestroyed()
		{
			// The label and localizer on the bubble, the sprite its first child.
			GameObject box = new GameObject("TalkBox");
			box.AddComponent<UILabel>();
			box.AddComponent<UILocalize>();
			UISprite back = Child<UISprite>(box, "Back");
			TalkBox talk = box.AddComponent<TalkBox>();

			talk.OpenTalkBox(Vector2.zero, "Cont_Caution", 1f, false);
			PlayerLoop.Run(0.9f);
			Assert.Equal(1f, back.color.a);

			// The fade's onupdate gets the value, its mixed-case "OnComplete" destroys the bubble.
			PlayerLoop.Run(0.25f);
			Assert.InRange(back.color.a, 0.01f, 0.99f);
			PlayerLoop.Run(0.3f);
			Assert.Null(PlayerLoop.FindPath("TalkBox"));
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void PauseMenuTogglesFlipTheSoundOptionsAndReturnClosesIt()
		{
			GameHandler.gameData = new GameObject("InGameData").AddComponent<InGameData>();
			GameHandler.gameData.processorType = ProcessorType.InGame;
			GameHandler.gameData.combatState = CombatState.SelectTile;
			StorageGameOption option = GSingleton<StorageGameOption>.instance;
			option.stateSfx = GameOptionState.ON;
			option.stateBgm = GameOptionState.OFF;

			// Parts by number, each ON/OFF pair a toggle group; closed until opened, as registered.
			GameObject menu = new GameObject("110_Popup_Menu");
			Child<UIToggle>(menu, "01_SfxOn").group = 1;
			Child<UIToggle>(menu, "02_SfxOff").group = 1;
			Child<UIToggle>(menu, "03_BgmOn").group = 2;
			UIToggle bgmOff = Child<UIToggle>(menu, "04_BgmOff");
			bgmOff.group = 2;
			Child<UIButton>(menu, "05_GiveUp");
			Child<UIButton>(menu, "06_Return");
			InGameMenuPopup popup = menu.AddComponent<InGameMenuPopup>();
			menu.SetActive(false);

			popup.OpenPopup(true);
			PlayerLoop.RunFrame();
			Assert.Equal(CombatState.OpenPopup, GameHandler.gameData.combatState);
			Assert.True(bgmOff.value);

			// The toggles' first onChange (their start) leaves the options; each tap flips one.
			Assert.Equal(GameOptionState.ON, option.stateSfx);
			PlayerLoop.Click("110_Popup_Menu/02_SfxOff");
			PlayerLoop.Click("110_Popup_Menu/03_BgmOn");
			Assert.Equal(GameOptionState.OFF, option.stateSfx);
			Assert.Equal(GameOptionState.ON, option.stateBgm);
			Assert.False(bgmOff.value);

			PlayerLoop.Click("110_Popup_Menu/06_Return");
			Assert.False(popup.isOpen);
			Assert.Equal(CombatState.SelectTile, GameHandler.gameData.combatState);
			Assert.Empty(PlayerLoop.Errors);
		}
	}
}
