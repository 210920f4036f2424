/*
 * Runs a chat panel with a guild tab and a world tab: it turns chat records held in StorageUser
 * into prefab rows and sends typed messages to the game server. Two coroutines started in OnEnable
 * poll StorageUser and ChatData counters every frame. UpdateAllChat feeds world rows, and
 * UpdateChat feeds guild rows and applies edits and deletions. ToggleChatMode swaps the visible
 * list, the send buttons and the tab highlight. The send buttons call SendChat, and the server's
 * reply is handled in ResponseChat. UpdateChatInfoPosition restacks each tab's rows in the order
 * of its SortedDictionary.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using creatures;

namespace Creatures
{
	public class ChatView : NetBehaviour 
	{
		private enum Parts : int
		{
			ChattingPage = 1,
		}
		
		private enum ChattingPageParts : int
		{
			ChattingInput = 1,
			AllChattingList = 2,
			GuildChattingList = 3,
			CloseChat = 4,
			NormalEnterChat = 5,
			FreeEnterChat = 6,
			GemEnterChat = 7,
			AllChatButton = 11,
			GuildChatButton = 12,
			SelectTab = 13,
		}

		private enum ChatType
		{
			GuildChat = 1,
			AllChat = 2,
		}

		private bool		_isOpen 				= false;

		public UIButton 	_openButton				= null;
		private UILabel 	_newChatCount			= null;

		private Transform 	_chattingParent 		= null;
		private UIInput 	_chattingInput			= null;

		private Transform 	_guildChatListParent	= null;
		private Transform 	_allChatListParent	= null;

		private UIButton 	_closeButton 			= null;
		private UIButton 	_guildEnterChat 		= null;
		private UIButton 	_freeEnterChat 			= null;
		private UILabel 	_freeChatCount 			= null;
		private UIButton 	_gemEnterChat 			= null;
		private UIButton	_changeAllChat			= null;
		private UIButton	_changeGuildChat		= null;

		private Transform	_selectSprite			= null;

		/// <summary>
		/// Rows for each tab keyed by chat id; the ReverseComparer wrapped around the default
		/// comparer sets the enumeration order, which is also the stacking order used by
		/// UpdateChatInfoPosition.
		/// </summary>
		private SortedDictionary<long, ChatSimpleInfo> 	_guildChatList			= new SortedDictionary<long, ChatSimpleInfo>(new ReverseComparer<long>(Comparer<long>.Default));
		private SortedDictionary<long, ChatSimpleInfo> 	_allChatList			= new SortedDictionary<long, ChatSimpleInfo>(new ReverseComparer<long>(Comparer<long>.Default));

		/// <summary>
		/// Last tab successfully chosen; OpenChat restores it for players in a guild.
		/// </summary>
		private ChatType									_curChatType			= ChatType.GuildChat;
		/// <summary>
		/// Type of the latest send; ResponseChat reads it to decide whether to apply the server gem
		/// balance or spend one free world chat.
		/// </summary>
		private creatures.Request.ChatType					_sendType				= creatures.Request.ChatType.CHANNEL_CHAT;

		public bool isOpen { get { return _isOpen; } }

		public void Awake()
		{
			// A guildId of zero or less is treated everywhere here as having no guild, so such
			// players start on the world tab.
			if( 0 >= GSingleton<StorageUser>.instance.guildId )
			{
				_curChatType = ChatType.AllChat;
			}

			// Children are found by their numeric index, matching the Parts and ChattingPageParts
			// values; a number missing from the hierarchy makes the dictionary lookup throw.
			Dictionary<int, Transform> go = UI.GetUIChildList<Transform>( gameObject );
			_chattingParent = go[ (int)Parts.ChattingPage ];
			// Parks the chat page off screen below; OpenChat and CloseChat animate it in and out
			// through UIDirectionHandler.
			_chattingParent.transform.localPosition = new Vector3( 0f, -1200f, 0f );
			
			EventDelegate.Add( _openButton.onClick, OpenChat );

			Dictionary<int, UILabel> mini = UI.GetUIChildList<UILabel>( _openButton.gameObject );
			// Child 1 of the open button is the unread badge, hidden until UpdateChatCount shows
			// it.
			_newChatCount = mini[1].GetComponent<UILabel>();
			_newChatCount.gameObject.SetActive( false );

			Dictionary<int, GameObject> goo = UI.GetUIChildList<GameObject>( _chattingParent.gameObject );
			_chattingInput = goo[ (int)ChattingPageParts.ChattingInput ].GetComponent<UIInput>();
			_guildChatListParent = goo[ (int)ChattingPageParts.GuildChattingList ].GetComponent<Transform>();
			_allChatListParent = goo[ (int)ChattingPageParts.AllChattingList ].GetComponent<Transform>();

			_closeButton = goo[ (int)ChattingPageParts.CloseChat ].GetComponent<UIButton>();
			EventDelegate.Add( _closeButton.onClick, CloseChat );

			_guildEnterChat = goo[ (int)ChattingPageParts.NormalEnterChat ].GetComponent<UIButton>();
			EventDelegate.Add( _guildEnterChat.onClick, SendGuildChat );

			_freeEnterChat = goo[ (int)ChattingPageParts.FreeEnterChat ].GetComponent<UIButton>();
			EventDelegate.Add( _freeEnterChat.onClick, SendFreeAllChat );
			_freeChatCount = UI.GetUIChildList<UILabel>( _freeEnterChat.gameObject )[ 1 ];
			
			_gemEnterChat = goo[ (int)ChattingPageParts.GemEnterChat ].GetComponent<UIButton>();
			EventDelegate.Add( _gemEnterChat.onClick, SendGemAllChat );
			
			_changeGuildChat = goo[ (int)ChattingPageParts.GuildChatButton ].GetComponent<UIButton>();
			EventDelegate.Add( _changeGuildChat.onClick, ChangeGuildChatMode );
			
			_changeAllChat = goo[ (int)ChattingPageParts.AllChatButton ].GetComponent<UIButton>();
			EventDelegate.Add( _changeAllChat.onClick, ChangeAllChatMode );

			_selectSprite = goo[ (int)ChattingPageParts.SelectTab ].GetComponent<Transform>();
		}

		private void OnEnable()
		{
			// Both coroutines loop forever and yield every frame, polling shared state rather than
			// reacting to events.
			StartCoroutine( UpdateChat() );
			StartCoroutine( UpdateAllChat() );
		}

		private void OnDisable()
		{
			StopCoroutine( UpdateChat() );
			StopCoroutine( UpdateAllChat() );
		}

		private void ChangeAllChatMode()
		{
			ToggleChatMode( ChatType.AllChat );
		}

		private void ChangeGuildChatMode()
		{
			ToggleChatMode( ChatType.GuildChat );
		}

		/// <summary>
		/// Switching to the world tab always succeeds; the guild tab is refused with a popup when
		/// the player has no guild, and then _curChatType is left unchanged.
		/// </summary>
		private void ToggleChatMode( ChatType type )
		{
			if( type == ChatType.AllChat )
			{
				_guildChatListParent.gameObject.SetActive( false );
				_allChatListParent.gameObject.SetActive( true );
				_guildEnterChat.gameObject.SetActive( false );
				_selectSprite.transform.localPosition = _changeAllChat.transform.localPosition;
				
				// While free chats remain, the free button shows the count, e.g. freeChatCount 3
				// shows "(3)"; at zero the gem button replaces it.
				if( 0 < GSingleton<StorageUser>.instance.freeChatCount )
				{
					_freeEnterChat.gameObject.SetActive( true );
					_gemEnterChat.gameObject.SetActive( false );
					_freeChatCount.text = string.Format( "({0})", GSingleton<StorageUser>.instance.freeChatCount );
				}
				else
				{
					_freeEnterChat.gameObject.SetActive( false );
					_gemEnterChat.gameObject.SetActive( true );
				}
			}
			else
			{
				if( 0 >= GSingleton<StorageUser>.instance.guildId )
				{
					// Below the unlock rank the popup only informs; otherwise its confirmation
					// opens the guild screen.
					if( GSingleton<StorageUser>.instance.rank < GSingleton<StorageUser>.instance.unlockGuildRank )
					{
						GlobalSystemPopup.OpenPopup();
						GlobalSystemPopup.SetPopup( "Title_LockGuild", "Cont_LockGuild", false );
					}
					else
					{
						GlobalSystemPopup.OpenPopup();
						GlobalSystemPopup.SetPopup( "Title_NotGuildMember", "Cont_NotGuildMember", true );
						GlobalSystemPopup.SetConfirmationFunc( OpenGuildMain );
					}
					
					return;
				}

				_selectSprite.transform.localPosition = _changeGuildChat.transform.localPosition;

				_guildChatListParent.gameObject.SetActive( true );
				_allChatListParent.gameObject.SetActive( false );

				_guildEnterChat.gameObject.SetActive( true );
				_freeEnterChat.gameObject.SetActive( false );
				_gemEnterChat.gameObject.SetActive( false );
			}

			_curChatType = type;
		}

		private void OpenGuildMain()
		{
			GuildMainView guildMain	= ContentsViewBase.GetView<GuildMainView>( ViewNo.GuildMain );
			guildMain.OpenView();
			CloseChat();
		}

		/// <summary>
		/// Destroys only the guild tab's row objects and empties its map; the world tab is
		/// untouched.
		/// </summary>
		private void RemoveAllChatSimpleInfo()
		{
			UI.RemoveAllChildObject( _guildChatListParent.gameObject );
			_guildChatList.Clear();
		}

		private void AddLine( ChatData data, ChatType type )
		{
			Transform listParent = null;
			SortedDictionary<long, ChatSimpleInfo> chatList = null;

			if( type == ChatType.AllChat )
			{
				listParent	= _allChatListParent;
				chatList	= _allChatList;
				
				// Keeps a window of 100 world messages: when order 150 arrives, the row keyed 50
				// is destroyed and removed from this map and from StorageUser's allChatList.
				if( 100 < ChatData.allChatLastOrder )
				{
					int listEndNumber	= (int)ChatData.allChatLastOrder - 100;
					
					if( _allChatList.ContainsKey( listEndNumber ) )
					{
						Destroy( _allChatList[ listEndNumber ].gameObject );
						_allChatList.Remove( listEndNumber );
						GSingleton<StorageUser>.instance.allChatList.Remove( listEndNumber );
					}
				}
			}
			else
			{
				listParent	= _guildChatListParent;
				chatList	= _guildChatList;
			}

			// A chat id already in the map adds nothing, so the repeated full loads in UpdateChat
			// do not duplicate rows.
			if( !chatList.ContainsKey( data.chatId ) )
			{
				GameObject go		= ResourceLoader.CreatePrefab( "UI/SimpleInfo/", "ChatItem", listParent );
				ChatSimpleInfo info = go.GetComponent<ChatSimpleInfo>();
				info.InitChatSimpleInfo( this, data );
				chatList.Add( data.chatId, info );
			}
		}

		private void UpdateChatCount( ChatData data )
		{
			// Shows the unread badge with the running count held by GameNetHandler_Clone.
			_newChatCount.gameObject.SetActive( true );
			_newChatCount.text = NetSingleton<GameNetHandler_Clone>.instance.newChatCount.ToString();
		}

		private void UpdateChatInfoPosition( ChatType type )
		{
			float y							= 0.0f;
			SortedDictionary<long, ChatSimpleInfo> chatList = null;

			if( type == ChatType.AllChat )
			{
				chatList = _allChatList;
			}
			else
			{
				chatList = _guildChatList;
			}

			// Each row is placed at the running offset and returns its own height: heights 40 then
			// 60 put rows at 0 and 40, leaving y at 100.
			foreach( ChatSimpleInfo simpleInfo in chatList.Values )
			{
				float height = simpleInfo.SetPosition( y );
				y += height;
			}
		}

		/// <summary>
		/// Adds at most one world message per frame, walking order numbers one by one from 1 up to
		/// allChatLastOrder. Order numbers no longer present in the stored allChatList are skipped.
		/// </summary>
		public IEnumerator UpdateAllChat()
		{
			// Starts at zero each time the coroutine starts, so every stored world message up to
			// the current last order is replayed, one per frame.
			long lastAllChatID = 0;

			while( true )
			{
				if( lastAllChatID < ChatData.allChatLastOrder )
				{
					if( lastAllChatID != ChatData.allChatLastOrder )
					{
						lastAllChatID++;
					}
					
					if( GSingleton<StorageUser>.instance.allChatList.ContainsKey( lastAllChatID ) )
					{
						ChatData lastData = GSingleton<StorageUser>.instance.allChatList[ lastAllChatID ];
						AddLine( lastData, ChatType.AllChat );
						
						UpdateChatInfoPosition( ChatType.AllChat );
					}
				}
				
				yield return 0;
			}
		}

		/// <summary>
		/// Idles until StorageUser holds guild chats, then loads all of them and enters an inner
		/// loop that tracks new, edited and deleted guild messages until the player leaves the
		/// guild.
		/// </summary>
		public IEnumerator UpdateChat()
		{
			while( true )
			{
				if( 0 < GSingleton<StorageUser>.instance.guildChatList.Count )
				{
					ChatData lastChat = null;

					foreach( ChatData data in GSingleton<StorageUser>.instance.guildChatList.Values )
					{
						AddLine( data, ChatType.GuildChat );

						if( lastChat == null )
						{
							lastChat = data;
						}
					}

					UpdateChatCount( lastChat );
					
					UpdateChatInfoPosition( ChatType.GuildChat );

					// The initial bulk load is not counted as unread, so the count and badge are
					// reset right after it.
					NetSingleton<GameNetHandler_Clone>.instance.ResetNewChatCount();
					_newChatCount.gameObject.SetActive( false );
				}
				else
				{
					yield return 0;

					continue;
				}

				// Only the newest order is followed: if it jumps from 10 to 12 between frames,
				// only message 12 is added here.
				long lastGuildChatID		= ChatData.guildChatLastOrder;

				while( true )
				{
					if( 0 >= GSingleton<StorageUser>.instance.guildId )
					{
						// Leaving the guild destroys the guild rows and falls back to the outer
						// loop, which waits for guild chats again.
						RemoveAllChatSimpleInfo();
						
						break;
					}

					if( lastGuildChatID < ChatData.guildChatLastOrder )
					{
						lastGuildChatID				= ChatData.guildChatLastOrder;
						
						// StorageUser must already hold the message for the new last order, or the
						// indexer throws.
						ChatData lastData = GSingleton<StorageUser>.instance.guildChatList[ lastGuildChatID ];
						AddLine( lastData, ChatType.GuildChat );
						UpdateChatCount( lastData );
						
						UpdateChatInfoPosition( ChatType.GuildChat );

						ChatData.WriteChatData();
						
						// A replay share or support request posted by this player opens the panel
						// on the guild tab.
						if( lastData.writerId == GSingleton<StorageUser>.instance.userId )
						{
							if( lastData.parsingType == MessageParsingType.ReplayShare || lastData.parsingType == MessageParsingType.SupportRequest )
							{
								OpenChat();
								ToggleChatMode( ChatType.GuildChat );
							}
						}
					}
					
					// A modifiedChatDataId above zero marks one pending change to a row that must
					// exist in _guildChatList; resetting it to -1 afterwards makes it run once.
					if( 0 < ChatData.modifiedChatDataId )
					{
						ChatData data = _guildChatList[ ChatData.modifiedChatDataId ].chatData;
						
						// Deletion drops the row from both maps, destroys it and restacks the
						// rest; otherwise the row refreshes from its data.
						if( data.isDeleted )
						{
							ChatSimpleInfo simpleInfo = _guildChatList[ ChatData.modifiedChatDataId ];
							_guildChatList.Remove( ChatData.modifiedChatDataId );
							GSingleton<StorageUser>.instance.guildChatList.Remove( ChatData.modifiedChatDataId );
							Destroy( simpleInfo.gameObject );
							UpdateChatInfoPosition( ChatType.GuildChat );
						}
						else
						{
							_guildChatList[ ChatData.modifiedChatDataId ].UpdateUpgradeData();
						}
						
						ChatData.modifiedChatDataId	= -1;
						ChatData.WriteChatData();
					}
					
					yield return 0;
				}

				yield return 0;
			}
		}

		public void SendGuildChat()
		{
			SendChat( creatures.Request.ChatType.GUILD_CHAT );
			_sendType = creatures.Request.ChatType.GUILD_CHAT;
		}

		public void SendFreeAllChat()
		{
			// With no free chats left nothing is sent; re-toggling shows the gem button instead.
			if( 0 >= GSingleton<StorageUser>.instance.freeChatCount )
			{
				ToggleChatMode( ChatType.AllChat );
				return;
			}

			SendChat( creatures.Request.ChatType.CHANNEL_CHAT );
			_sendType = creatures.Request.ChatType.CHANNEL_CHAT;
			// Re-toggling refreshes the button choice and the free count label.
			ToggleChatMode( ChatType.AllChat );
		}
		
		public void SendGemAllChat()
		{
			// With fewer than one gem the typed text is discarded and the popup's confirmation
			// opens the shop.
			if( 1 > GSingleton<StorageUser>.instance.gem )
			{
				_chattingInput.value = string.Empty;
				
				GlobalSystemPopup.OpenPopup();
				GlobalSystemPopup.SetPopup( "Title_Caution", "Cont_NotEnoughGem", true );
				GlobalSystemPopup.SetConfirmationFunc( OpenShopView );

				return;
			}

			// _sendType changes only when a request was actually sent.
			if( SendChat( creatures.Request.ChatType.GEM_CHAT ) )
			{
				_sendType = creatures.Request.ChatType.GEM_CHAT;
			}
		}

		public void OpenShopView()
		{
			CloseChat();
			ShopItemListViewer view = ContentsViewBase.GetView<ShopItemListViewer>( ViewNo.ShopItemListViewer );
			view.OpenView();
			view.OpenSecondListViewer( ShopCategory.Charge );
		}

		/// <summary>
		/// Returns true once a request is dispatched, not when the server accepts it; empty input
		/// or forbidden words return false, and forbidden input is also cleared.
		/// </summary>
		public bool SendChat( creatures.Request.ChatType type )
		{
			string inputString = _chattingInput.value;

			if( string.IsNullOrEmpty( inputString ) )
			{
				return false;
			}

			if( !Util.IsFreeOfForbiddenWords( inputString ) )
			{
				_chattingInput.value = string.Empty;

				InstancePopup.OpenAndSetPopup( "Cont_ForbiddenWord", 3 );

				return false;
			}
		
			// Input failing the byte check for chat input is shortened by CutStringInByte with a
			// limit of 64 instead of being rejected.
			if( !Util.IsStringCheckToByte( Creatures.ChatType.ChatingInput, inputString ) )
			{
				inputString = Util.CutStringInByte( inputString, 64 );
			}

			creatures.Request request	= new creatures.Request();
			request.chat_ment 			= inputString;
			request.chat_type 			= type;

			// The server reply is handled in ResponseChat.
			SendGameServer( C2S_Command.CHAT, request, ResponseChat, false );
						
			_chattingInput.value 		= string.Empty;

			return true;
		}

		public void OpenChat()
		{
			_isOpen = true;

			// Guildless players always land on the world tab; others get the last tab they chose.
			if( 0 >= GSingleton<StorageUser>.instance.guildId )
			{
				ToggleChatMode( ChatType.AllChat );
			}
			else
			{
				ToggleChatMode( _curChatType );
			}

			UIDirectionHandler.ChattingOpenDirection( _chattingParent.gameObject );
		}

		public void CloseChat()
		{
			_isOpen = false;
			UIDirectionHandler.ChattingCloseDirection( _chattingParent.gameObject );

			// Closing counts as reading, so the unread count and badge are reset.
			NetSingleton<GameNetHandler_Clone>.instance.ResetNewChatCount();
			_newChatCount.gameObject.SetActive( false );
		}

		/// <summary>
		/// Gem sends take the gem balance from the reply; free world sends decrement the local free
		/// count and, at zero, switch to the gem button; guild sends change nothing.
		/// </summary>
		private void ResponseChat( creatures.Response msg )
		{
			if( _sendType == creatures.Request.ChatType.GEM_CHAT )
			{
				GSingleton<StorageUser>.instance.gem	= msg.server_gem;
				ContentsViewBase._topUserInfo.RefreshSingleData( ItemType.Gem );
			}
			else if( _sendType == creatures.Request.ChatType.CHANNEL_CHAT )
			{
				GSingleton<StorageUser>.instance.freeChatCount--;
				
				if( 0 >= GSingleton<StorageUser>.instance.freeChatCount )
				{
					ToggleChatMode( ChatType.AllChat );
				}
				
				_freeChatCount.text = string.Format( "({0})", GSingleton<StorageUser>.instance.freeChatCount );
			}
		}
	}
}
