/*
 * Shows the dungeon's friend creature as an in-game portrait: Awake activates and fills the object
 * only when StorageDungeon holds a friend creature, and otherwise hides it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Creatures
{
	public class InGameFriendPortrait : MonoBehaviour
	{
		public enum Parts
		{
			Flag = 1,
			PortraitImage = 2,
		}

		private UISprite _portraitImage;
		
		protected void Awake()
		{
			StorageDungeon dungeonData = GSingleton<StorageDungeon>.instance;
			
			if( dungeonData.friendCreature != null )
			{
				this.gameObject.SetActive(true);
				InitPortrait();
			}
			else
			{
				this.gameObject.SetActive(false);
			}
		}
		
		public void InitPortrait()
		{
			Dictionary<int, GameObject> GOs = UI.GetUIChildList<GameObject>(this.gameObject);
			_portraitImage = GOs[(int)Parts.PortraitImage].GetComponent<UISprite>();

			int tableIndex = GSingleton<StorageDungeon>.instance.friendCreature.tableIndex;

			string atlasName = TableCreature.GetIngamePotraitAtlasName(tableIndex);
			string spriteName = TableCreature.GetInGamePortraitName(tableIndex);
			Util.ChangeAtlasWithSprite(_portraitImage, atlasName, spriteName);
		}
		
		public void SetEventDelegate(EventDelegate.Callback func)
		{
			// Clearing first makes func the only click handler.
			GetComponent<UIButton>().onClick.Clear();
			EventDelegate.Add(GetComponent<UIButton>().onClick, func);
		}
	}
}//end of namespace
