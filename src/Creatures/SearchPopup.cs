/*
 * Runs the PvP matchmaking wait popup. Opening with a match request or a friend-match request
 * sends REQUEST_MATCH to the game server. Notifications from the game and arena network handlers,
 * registered only while the object is enabled, then drive the flow through OnNotifyDelegate. A
 * REQUEST_MATCH notification connects to the arena server and starts WaitConnectingArena, which
 * retries the connection until CELL_ARENA_PLAYER_INFO arrives. That notification closes the popup
 * and opens the deck-selection view with the opponent snapshot. The loading sprite spins while
 * _isPlay is set, and only the SetSearchPopup overloads set it.
 */
namespace Creatures
{
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;
	using creatures;

	public class SearchPopup : PopupBase
	{
		/// <summary>
		/// Keys into the child dictionary built by UI.GetUIChildList in OnInitialize.
		/// </summary>
		public enum Construction
		{
			LoadingImage	= 1,
            PopupText		= 2,
			PopupTitleLabel	= 4,
		}

        private UISprite _loadingImage;
        private UILabel _popupText;
		private UILabel _popupTitle;

		private bool _isPlay;
		private bool _isReceiveNotifyOpponentInfo;
		private float rotateValue;
		private float speed = 100f;
		/// <summary>
		/// Static, so the flag outlives any one popup instance; OpenPopupWithFriendMatch sets it
		/// and the cancel response clears it.
		/// </summary>
		private static bool _isFriendMatch = false;

		#region Get / Set
		public static bool isFriendMatch
		{
			get 
			{
				return _isFriendMatch;
			}
			set 
			{
				_isFriendMatch = value;
			}
		}
		#endregion

		public void OnEnable( )
		{
			// The same handler serves both network handlers; OnDisable undoes the registration.
			NetSingleton<GameNetHandler_Clone>.instance.SetNotifyDelegate( OnNotifyDelegate );
			NetSingleton<ArenaNetHandler_Clone>.instance.SetNotifyDelegate( OnNotifyDelegate );
		}

		public void OnDisable( )
		{
			NetSingleton<GameNetHandler_Clone>.instance.ResetNotifyDelegate();
			NetSingleton<ArenaNetHandler_Clone>.instance.ResetNotifyDelegate();
		}

		public override void OnInitialize( )
        {
            // 서치 팝업 초기화
            Dictionary<int, GameObject> p_search_popup = new Dictionary<int, GameObject>();
            // Fills the dictionary keyed by child index; a missing key makes the lookups below
            // throw KeyNotFoundException.
            UI.GetUIChildList<GameObject>( p_search_popup, this.gameObject );

			_loadingImage = p_search_popup[ (int)Construction.LoadingImage ].GetComponent<UISprite>();
			_popupText = p_search_popup[ (int)Construction.PopupText ].GetComponent<UILabel>();
			_popupTitle = p_search_popup[ (int)Construction.PopupTitleLabel ].GetComponent<UILabel>();

            // _cancelButton comes from PopupBase; clearing first leaves MatchingCancel as its only
            // handler.
            _cancelButton.onClick.Clear();
            EventDelegate.Add( _cancelButton.onClick, ( MatchingCancel ) );
        }

		public void SetSearchPopup( string value )
		{
			_popupText.text = Localization.Get( value );
			// Starts the spinner in Update; nothing in this class resets _isPlay.
			_isPlay = true;
		}

		public void SetSearchPopup( string title, string value )
		{
			_popupTitle.text = Localization.Get( title );
			_popupText.text = Localization.Get( value );
			_isPlay = true;
		}

        public override void OpenPopup( bool isIndependent )
        {
            base.OpenPopup( isIndependent );
        }

		public void MatchingCancel( )
		{
			// Cancelling is ignored while the arena handler is connecting, which follows a
			// REQUEST_MATCH notification.
			if(NetSingleton<ArenaNetHandler_Clone>.instance.isConnecting == true)
				return;

			Request req_01 = new Request();
			req_01.serial = 1;
			this.SendGameServer( C2S_Command.CANCEL_MATCHING, req_01, ResponseCancelMatching, false );
		}

		public void OpenPopupWithRequestMatch( )
		{
			OpenPopup( false );

			Request req_01 = new Request();
			req_01.serial = 1;

			// Until the first PvP tutorial is completed, the request is flagged as a tutorial
			// match and cancelling is disabled.
			if( GSingleton<StorageScenario>.instance.IsCompletedTutorial( TutorialNo.FirstPvPEnd ) == false )
			{
				req_01.tutorial_match = true;
				_cancelButton.isEnabled = false;
			}

			this.SendGameServer( C2S_Command.REQUEST_MATCH, req_01, ResponseRequestMatch, false );
		}

		public void OpenPopupWithFriendMatch(ulong friendId)
		{
			OpenPopup( false );
			_isFriendMatch = true;

			Request req_01 = new Request();
			req_01.facebook_id = friendId;
			req_01.friendly_match = true;
			this.SendGameServer( C2S_Command.REQUEST_MATCH, req_01, ResponseRequestMatch, false );
		}

		private void Update( )
        {
			if(_isPlay == true)
			{
				// At speed 100 the angle drops by 100 degrees per second, about 1.67 degrees per
				// frame at 60 frames per second.
				rotateValue -= Time.deltaTime * speed;
				_loadingImage.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, rotateValue));
			}
        }

		/// <summary>
		/// Polls every 0.1 s until the opponent notification sets _isReceiveNotifyOpponentInfo. It
		/// reconnects roughly every 4 s (near 4, 8, 12 and 16 s) and gives up at about 20 s.
		/// </summary>
		IEnumerator WaitConnectingArena()
		{
			float waitTime = 0;
			float totalWaitTime = 0;
			while(true)
			{
				if(_isReceiveNotifyOpponentInfo == true)
					break;

				yield return new WaitForSeconds(0.1f);
				waitTime += 0.1f;
				totalWaitTime += 0.1f;

				// 4초가 되면 다시 접속한다
				if(waitTime >= 4 && totalWaitTime < 20)
				{
					NetSingleton<ArenaNetHandler_Clone>.instance.ConnectServer(null);
					waitTime = 0;
				}

				// 총 20초 이상이면 서버 통신이 불가능하다는 팝업을 띄운다.
				if(totalWaitTime >= 20)
				{
					// On giving up, the popup closes and a global error popup opens without a
					// cancel button; its confirmation calls ReStartGame.
					ClosePopup();
					GlobalSystemPopup.OpenPopup();
					GlobalSystemPopup.SetPopup("Title_Error", "Cont_PvpArenaUnaccessile", false);
					GlobalSystemPopup.SetConfirmationFunc(NetSingleton<ArenaNetHandler_Clone>.instance.ReStartGame);
					break;
				}
			}

			StopCoroutine(WaitConnectingArena());
		}

		
		void OpenPvPSelectDeckView(creatures.Response notify)
		{
			_popupText.text = Localization.Get( "Cont_WiatFriendBattle01" );
			ClosePopup();

			// 매칭 성공 메세지
			_popupText.text = Localization.Get( "SucceedMatching" );

			// 로컬 시뮬레이션 진행을 위한 상대방 초기화
			GSingleton<StorageArena>.instance.SetBattleFieldData(notify.duel_snapshot);
			// 대결 시점에서 상대를 초기화 해주면 미리보기 초상화도 미리 골라둘 필요 없음
			PvpSelectDeckView pvpSelectDeckView = (PvpSelectDeckView)ContentsViewBase.GetView( ViewNo.PvpSelectDeckView );
			// The duel snapshot is stored in StorageArena before the view opens. SetEnemyData then
			// reads StorageArena.duelSnapshot to build the opponent info.
			pvpSelectDeckView.OpenView();

			// 이전 정보 가지고 있기
			LadderUserData ladderUser = null;
			ladderUser = GSingleton<StorageArena>.instance.SetEnemyData(GSingleton<StorageArena>.instance.duelSnapshot);
			// The enemy summary is filled only when SetEnemyData returns a ladder user.
			if ( ladderUser != null)
			{
				pvpSelectDeckView.pvpEnemySimpleInfo.SetSimpleInfo( ladderUser );
			}

			// 특수 패치(광고채널)
			IGAWorks.AdBrix_Retention("succeedMatch");
		}

		private void ResponseRequestMatch( Response msg )
		{
		}

		private void ResponseCancelMatching(Response msg)
		{
			// A cancelled friend match clears the shared static flag.
			if(_isFriendMatch == true)
				_isFriendMatch = false;

			_popupText.text = Localization.Get( "CancelMatch" );
			// WaitCollider stays open until the CANCEL_MATCHING notification closes it together
			// with the popup.
			WaitCollider.Open();
		}

		/// <summary>
		/// Returns true for the commands listed here and false for any other id.
		/// </summary>
		public bool OnNotifyDelegate( int rmiId, Response msg )
		{
			switch ( rmiId )
			{
				case 5200:
					break;

				case (int)S2C_Command.CANCEL_MATCHING:
					WaitCollider.Close();
					ClosePopup();
					break;
				
				case (int)S2C_Command.REQUEST_MATCH:
					// Reset so that WaitConnectingArena waits for a fresh CELL_ARENA_PLAYER_INFO
					// notification.
					_isReceiveNotifyOpponentInfo = false;
					NetSingleton<ArenaNetHandler_Clone>.instance.SetServerInfo( msg.arena_server_info );
					NetSingleton<ArenaNetHandler_Clone>.instance.ConnectServer(null);
					_popupText.text = Localization.Get( "SucceedMatching" );
			
					// Once a match is found, cancelling is disabled.
					_cancelButton.isEnabled = false;
					WaitCollider.Close();
					StartCoroutine(WaitConnectingArena());
					break;
				
				case (int)S2C_Command.MATCHING_COMPLETED:
					break;
				
				case (int)S2C_Command.CELL_ARENA_PLAYER_INFO:
					// Setting this flag ends the WaitConnectingArena loop at its next check.
					_isReceiveNotifyOpponentInfo = true;					

					_popupText.text = Localization.Get( "Cont_SearchingOpponent_02" );
					OpenPvPSelectDeckView(msg);
					break;
				
				default:
					// Error codes 218 and 117 close the popup; the method still returns false.
					if ( msg.error_code == 218 || msg.error_code == 117 )
						ClosePopup();
					return false;
			}
			return true;
		}
	}
}
