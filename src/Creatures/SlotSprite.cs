/*
 * Slot showing an icon sprite and an optional number: Awake initializes once, and SetSpriteSlot
 * swaps the icon's atlas and sprite and writes the value, leaving the label empty for -1 or any
 * other negative.
 */
using UnityEngine;

namespace Creatures
{
	public sealed class SlotSprite : SlotBase
	{
		public enum Parts
		{
			Backgound = 0,
			Portrait = 1,
			Value = 2
		}

		private UISprite _icon;
		private UILabel _value;
		
		public static SlotSprite current
		{
			get { return (SlotSprite)SlotBase.current; }
		}
		
		public UISprite icon
		{
			get { return _icon; }
		}
		
		private void Awake()
		{
			InitSlot();	
		}

		public override void InitSlot()
		{
			if(_isInitialize)
				return;
			
			base.InitSlot();
			
			_icon = _parts[(int)Parts.Portrait].GetComponent<UISprite>();
			_value = _parts[(int)Parts.Value].GetComponent<UILabel>();
		}
		
		public void SetSpriteSlot(string spriteName, int value = -1, string atlasName = null)
		{
			Util.ChangeAtlasWithSprite(_icon, atlasName, spriteName);

			// Zero is shown as "0"; the default -1 blanks the label.
			if(value > -1)
			{
				_value.text = value.ToString();
			}
			else
			{
				_value.text = string.Empty;
			}
		}
	}
}
