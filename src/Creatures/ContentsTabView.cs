/*
 * Manages a menu tab bar: each numbered child button opens the view whose ViewNo equals its
 * number, PVP and guild stay locked until the player's rank unlocks them, and the tab that owns
 * the current view is highlighted. Initialize copies the unlock ranks from the rank table into
 * StorageUser once, then builds the buttons through MenuIconRefresh, which can be called again to
 * rebuild them. SetSelectIcon moves the highlight. Handlers are bound by method name, so
 * DeactiveNewButton and ContentLockPopup must keep their names and parameter lists.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Creatures
{
	public class ContentsTabView : MonoBehaviour
	{
		/// <summary>
		/// Child numbers of the tab buttons; MenuIconRefresh casts the same numbers to ViewNo, so
		/// they must equal the view numbers.
		/// </summary>
		private enum Parts : int
		{
			MainButton			= 1,
			InvenButton			= 21,
			ShopButton			= 31,
			PVPButton			= 41,
			GuildButton			= 51,
			QuestButton			= 84,
		}

		/// <summary>
		/// Child numbers inside each tab button.
		/// </summary>
		private enum ButtonParts : int
		{
			NewIcon				= 1,
			Label				= 2,
			LockIcon			= 3,
			BackSprite			= 4,
			SelectSprite		= 5,
		}

		private Dictionary<int, GameObject> _parts;
		private bool _isInit = false;

		public void Awake()
		{
		}

		/// <summary>
		/// Runs once; later calls return at once, so MenuIconRefresh must be called directly to
		/// rebuild after a rank or guild change.
		/// </summary>
		public void Initialize()
		{
			if( _isInit ) { return; }

			// Ranks run from 1 to the table count inclusive; if several ranks unlock the same
			// content, the highest wins because later matches overwrite.
			for( int rank = 1; rank <= TableUserRank.GetTableCount(); rank++ )
			{
				if( TableUserRank.GetUnlockContents( rank ) == GameContents.GuildMenu )
				{
					GSingleton<StorageUser>.instance.unlockGuildRank = rank;
				}

				if( TableUserRank.GetUnlockContents( rank ) == GameContents.PvpMenu )
				{
					GSingleton<StorageUser>.instance.unlockPvpRank = rank;
				}

				if( TableUserRank.GetUnlockContents( rank ) == GameContents.AdventMenu )
				{
					GSingleton<StorageUser>.instance.unlockAdventRank = rank;
				}

				if( TableUserRank.GetUnlockContents( rank ) == GameContents.RuinsMenu )
				{
					GSingleton<StorageUser>.instance.unlockRuinsRank = rank;
				}
			}

			MenuIconRefresh();
			_isInit = true;
		}

		/// <summary>
		/// Bound by name in MenuIconRefresh with the clicked button as its single parameter; hides
		/// that button's new icon.
		/// </summary>
		public void DeactiveNewButton( GameObject button )
		{
			Dictionary<int, GameObject> go = UI.GetUIChildList<GameObject>( button );
			go[(int)ButtonParts.NewIcon].SetActive( false );
		}

		public void MenuIconRefresh()
		{
			// Re-reads the children on each call, so binding follows the current hierarchy.
			_parts = UI.GetUIChildList<GameObject>( gameObject );

			Dictionary<int, GameObject>.Enumerator menuList = _parts.GetEnumerator();

			while( menuList.MoveNext() )
			{
				ContentsViewBase view = ContentsViewBase.GetView( (ViewNo)menuList.Current.Key );
				// Clearing first keeps repeated refreshes from stacking duplicate handlers; each
				// button then gets the view's OpenView plus a DeactiveNewButton call with itself
				// as the parameter.
				menuList.Current.Value.GetComponent<UIButton>().onClick.Clear();
				EventDelegate.Add( menuList.Current.Value.GetComponent<UIButton>().onClick, view.OpenView );
				EventDelegate newIconOff = new EventDelegate( this, "DeactiveNewButton" );
				newIconOff.parameters[ 0 ] = UI.MakeParameter( menuList.Current.Value, typeof( GameObject ) );
				EventDelegate.Add( menuList.Current.Value.GetComponent<UIButton>().onClick, newIconOff );
			}
			
			// A locked PVP button loses its open handlers and only shows a popup; parameters 0 to
			// 2 fill ContentLockPopup's rank, title and content in that order.
			if( GSingleton<StorageUser>.instance.rank < GSingleton<StorageUser>.instance.unlockPvpRank )
			{
				Dictionary<int, GameObject> list = UI.GetUIChildList<GameObject>( _parts[(int)Parts.PVPButton] );
				list[(int)ButtonParts.LockIcon].SetActive( true );
				list[(int)ButtonParts.BackSprite].GetComponent<UISprite>().color = Color.gray;
				_parts[(int)Parts.PVPButton].GetComponent<UIButton>().onClick.Clear();
				EventDelegate setPopup = new EventDelegate( this, "ContentLockPopup" );
				setPopup.parameters[ 0 ].value = GSingleton<StorageUser>.instance.unlockPvpRank;
				setPopup.parameters[ 1 ].value = "Title_LockPvp";
				setPopup.parameters[ 2 ].value = "Cont_LockPvp";
				EventDelegate.Add( _parts[(int)Parts.PVPButton].GetComponent<UIButton>().onClick, setPopup );
			}
			else
			{
				Dictionary<int, GameObject> list = UI.GetUIChildList<GameObject>( _parts[(int)Parts.PVPButton] );
				list[(int)ButtonParts.LockIcon].SetActive( false );
				list[(int)ButtonParts.BackSprite].GetComponent<UISprite>().color = Color.white;
				// Unlocked buttons keep the handlers bound in the loop above.
				EventDelegate setPopup = new EventDelegate( this, "ContentLockPopup" );
				EventDelegate.Remove( _parts[(int)Parts.PVPButton].GetComponent<UIButton>().onClick, setPopup );
			}
			
			// The guild tab counts as locked only for a guildless player below the unlock rank; a
			// guild member below that rank keeps it open.
			if( ( 0 >= GSingleton<StorageUser>.instance.guildId ) && 
			   ( GSingleton<StorageUser>.instance.unlockGuildRank > GSingleton<StorageUser>.instance.rank ) )
			{
				Dictionary<int, GameObject> list = UI.GetUIChildList<GameObject>( _parts[(int)Parts.GuildButton] );
				list[(int)ButtonParts.LockIcon].SetActive( true );
				list[(int)ButtonParts.BackSprite].GetComponent<UISprite>().color = Color.gray;
				_parts[(int)Parts.GuildButton].GetComponent<UIButton>().onClick.Clear();
				EventDelegate setPopup = new EventDelegate( this, "ContentLockPopup" );
				setPopup.parameters[ 0 ].value = GSingleton<StorageUser>.instance.unlockGuildRank;
				setPopup.parameters[ 1 ].value = "Title_LockGuild";
				setPopup.parameters[ 2 ].value = "Cont_LockGuild";
				EventDelegate.Add( _parts[(int)Parts.GuildButton].GetComponent<UIButton>().onClick, setPopup );
			}
			else
			{
				Dictionary<int, GameObject> list = UI.GetUIChildList<GameObject>( _parts[(int)Parts.GuildButton] );
				list[(int)ButtonParts.LockIcon].SetActive( false );
				list[(int)ButtonParts.BackSprite].GetComponent<UISprite>().color = Color.white;
				EventDelegate setPopup = new EventDelegate( this, "ContentLockPopup" );
				EventDelegate.Remove( _parts[(int)Parts.GuildButton].GetComponent<UIButton>().onClick, setPopup );

				// The unlocked guild tab shows its new icon until the FirstGuild tutorial is
				// completed.
				if( !GSingleton<StorageScenario>.instance.IsCompletedTutorial( TutorialNo.FirstGuild ) )
				{
					list[(int)ButtonParts.NewIcon].SetActive( true );
				}
				else
				{
					list[(int)ButtonParts.NewIcon].SetActive( false );
				}
			}
		}

		public void SetSelectIcon( ViewNo viewNo )
		{
			// When a temporary view was pushed, its openViewList entry is popped and the flag
			// cleared so this happens once.
			if( ContentsViewBase.isAddTempView )
			{
				ContentsViewBase.isAddTempView = false;
				ContentsViewBase.openViewList.RemoveAt( ContentsViewBase.openViewList.Count - 1 );
			}
			
			// _parts is still null if MenuIconRefresh has not run yet.
			if( null == _parts )
			{
				_parts = UI.GetUIChildList<GameObject>( gameObject );	
			}

			Dictionary<int, GameObject> go = null;

			// Every highlight is cleared first, so at most one tab ends up selected.
			foreach( KeyValuePair<int, GameObject> btn in _parts )
			{
				go = UI.GetUIChildList<GameObject>( btn.Value );	
				go[ (int)ButtonParts.SelectSprite ].SetActive( false );
			}

			// Views not listed here leave every tab unhighlighted.
			switch( viewNo )
			{
				case ViewNo.MainUIView:
				{
					go = UI.GetUIChildList<GameObject>( _parts[ (int)Parts.MainButton ] );	
					go[ (int)ButtonParts.SelectSprite ].SetActive( true );
				}
				break;
					
				case ViewNo.Creature:
				case ViewNo.Upgrade:
				case ViewNo.Evolution:
				case ViewNo.Mix:
				case ViewNo.Reinforce:
				{
					go = UI.GetUIChildList<GameObject>( _parts[ (int)Parts.InvenButton ] );	
					go[ (int)ButtonParts.SelectSprite ].SetActive( true );
				}
				break;

				case ViewNo.GuildMain:
				case ViewNo.GuildMemberListViewer:
				case ViewNo.GuildListViewer:
				case ViewNo.RaidView:
				case ViewNo.RaidHistoryListViewer:
				case ViewNo.RequestUpgradeView:
				{
					go = UI.GetUIChildList<GameObject>( _parts[ (int)Parts.GuildButton ] );	
					go[ (int)ButtonParts.SelectSprite ].SetActive( true );
				}
				break;

				case ViewNo.PVP:
				case ViewNo.LeagueMyListViewer:
				case ViewNo.LeagueTopListViewer:
				case ViewNo.BattleRecordListViewer:
				{
					go = UI.GetUIChildList<GameObject>( _parts[ (int)Parts.PVPButton ] );	
					go[ (int)ButtonParts.SelectSprite ].SetActive( true );
				}
				break;

				case ViewNo.ShopItemListViewer:
				{
					go = UI.GetUIChildList<GameObject>( _parts[ (int)Parts.ShopButton ] );	
					go[ (int)ButtonParts.SelectSprite ].SetActive( true );
				}
				break;
			}
		}

		private void ContentLockPopup( int rank, string title, string content )
		{
			// Shows a popup with the given title and content keys and no confirmation action.
			GlobalSystemPopup.OpenPopup();
			GlobalSystemPopup.SetPopup( title, content, false );
		}

		/// <summary>
		/// Needs _parts filled by MenuIconRefresh or SetSelectIcon first; an unknown number yields
		/// null.
		/// </summary>
		public GameObject GetUIGameObject( int number )
		{
			GameObject go = null;
			_parts.TryGetValue( number, out go );
			return go;
		}
	}
}
