using System;
using Creatures;
using UnityEngine;
using Xunit;

namespace Creatures.Tests
{
	/// <summary>
	/// NGUI and iTween under the game's own components: a talk bubble fades with iTween and goes.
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
	}
}
