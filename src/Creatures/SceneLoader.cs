/*
 * Runs the loading scene that sits between two real scenes. Awake sets the logo, releases all
 * resources and forces a garbage collection on the heavier transitions, then finds the UI parts it
 * needs. OnEnable routes server notifications from both network handlers into OnNotifyDelegate.
 * Start launches StartLoading, which moves a progress gauge through several phases. Between phases
 * it waits on isReceivedMinimumData flags that the response callbacks set at the end of a request
 * chain (my info, then event regions, then mail count). Those callbacks and notifications can
 * change SceneChanger.nextScene before the coroutine finally loads it with activation held back
 * until the gauge is full.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using creatures;

namespace Creatures
{
	public class SceneLoader : NetBehaviour
	{
		public Sprite						_launchedLogoKOR;
		public Sprite						_launchedLogoTWN;

		private LoadingContents				_loadingContents;
		private UISprite					_progress;

		private bool						_isContinuePvP = false;
		private bool						_isReceiveNotifyOpponentInfo = false;
		private bool						_isReceiveSucceedMatching = false;
		private GameObject					_arenaReconnecting;
		private PreLoadResourceHandler		_preLoadResourceHandler;

		/// <summary>
		/// Static, so it outlives this component: the one-time event sends in ResponseGetMyInfo
		/// happen once per application run, not once per loading scene.
		/// </summary>
		private static bool					_isFirstGeyMyInfo = false;
		
		/// <summary>
		/// Stays -1 unless a non-empty my-info response sets it; the guild request runs only for
		/// values above zero.
		/// </summary>
		private int		_guildId = -1;
		
		private bool	IsContinuePvP
		{
			get{ return _isContinuePvP; }
			set
			{
				// The UI swap runs before the field is stored, so the gauge in use always follows
				// the new PvP state.
				ResetProgressUI(value);
				_isContinuePvP = value;
			}
		}
		
		private void		Awake()
		{
			SpriteRenderer spritePS = null;
			Transform uiRoot = null;
			uiRoot = GameObject.Find("UI Root").transform;
			if( uiRoot != null)
			{
				Transform view = uiRoot.FindChild("Loading_01");
				if( view != null)
				{
					Transform tf = view.FindChild("img_title");
					spritePS = tf.GetComponent<SpriteRenderer>();
				}
			}
			if( spritePS != null)
			{
				if(CreaturesConfig._language == LocalizingNations.KOR)
				{
					spritePS.sprite = _launchedLogoKOR;
				}
				else if(CreaturesConfig._language == LocalizingNations.TWN)
				{
					spritePS.sprite = _launchedLogoTWN;
				}
			}

			// 리소스 압박으로 [컨텐츠씬 - 인게임] 사이에 가비지콜렉터(GC)강제실행. conetents <-> InGame
			if(SceneChanger.nextScene == SceneList.Contents)
			{
				// Entering Contents from any of the four in-game scenes releases every loaded
				// resource before the next scene loads.
				if (SceneChanger.preScene == SceneList.Tutorial ||
					SceneChanger.preScene == SceneList.InGame ||
					SceneChanger.preScene == SceneList.InGamePvP ||
					SceneChanger.preScene == SceneList.InGameReplay)
				{
					ResourceLoader.ReleaseAllResource();
					System.GC.Collect();
					
					Util.DebugInGame("InGame -> Contents : System.GC.Collect()");
				}
			}
			else
			{
				// For any other target, the same release runs when the previous scene was Tutorial
				// or InGame, or when the target is InGamePvP or InGameReplay.
				if (SceneChanger.preScene == SceneList.Tutorial ||
					SceneChanger.preScene == SceneList.InGame ||
					SceneChanger.nextScene == SceneList.InGamePvP ||
					SceneChanger.nextScene == SceneList.InGameReplay)
				{
					ResourceLoader.ReleaseAllResource();
					System.GC.Collect();
					
					Util.DebugInGame("Contents -> InGame : System.GC.Collect()");
				}
			}

			Transform ui_root = GameObject.Find("/UI Root").transform;
			_arenaReconnecting = ui_root.FindChild("ArenaReconnect").gameObject;
			_arenaReconnecting.SetActive(false);

			_preLoadResourceHandler = GameObject.Find("/PreLoadResourceHandler").GetComponent<PreLoadResourceHandler>();

			// The flag is cleared after writing, so the account is saved once per request rather
			// than in every loading scene.
			if(AccountInfo.instance.isNeedSaveAccountInfo)
			{
				AccountInfo.instance.WriteUserAccount();
				AccountInfo.instance.isNeedSaveAccountInfo = false;
			}
			
			GameObject loading_01 = GameObject.Find("/UI Root/Loading_01");
			if(loading_01 != null)
			{
				_loadingContents = loading_01.GetComponent<LoadingContents>();
			}
		}

		public void		OnEnable()
		{
			// Both handlers send their notifications here only while this object is enabled;
			// OnDisable resets the delegates.
			NetSingleton<GameNetHandler_Clone>.instance.SetNotifyDelegate(OnNotifyDelegate);
			NetSingleton<ArenaNetHandler_Clone>.instance.SetNotifyDelegate(OnNotifyDelegate);
		}
		
		private void		ResetProgressUI(bool isPvP)
		{
			if (_loadingContents == null)
				return;
			if( _arenaReconnecting)
			{
				_arenaReconnecting.SetActive(isPvP);	// 재접속 시
			}
			if( _loadingContents._loadingGaugeObj)
			{
				_loadingContents._loadingGaugeObj.SetActive(!isPvP);	// 일반 시작시 로딩바
			}

			// The current fill is carried over to the newly chosen gauge, so the bar does not jump
			// back to zero when the mode switches; for example, 0.3 on the normal gauge becomes
			// 0.3 on the arena gauge.
			float prevProgress = 0.0f;
			if(_progress != null)
			{
				prevProgress = _progress.fillAmount;
			}
			
			if (isPvP == true)
			{
				GameObject arenaGague = GameObject.Find("/UI Root/ArenaReconnect/ArenaReconnect_gague");
				if( arenaGague)
				{
					_progress = arenaGague.GetComponent<UISprite>();
				}
			}
			else
			{
				_progress = _loadingContents._loadingGaugeSpr;
			}
			
			if (_progress != null)
			{
				_progress.fillAmount = prevProgress;
			}
		}
		
		public void		Start()
		{
			StartCoroutine(StartLoading());
		}

		public void		OnDisable()
		{
			NetSingleton<GameNetHandler_Clone>.instance.ResetNotifyDelegate();
			NetSingleton<ArenaNetHandler_Clone>.instance.ResetNotifyDelegate();
			
			// The reconnect UI and the preload handler are destroyed together with this loader.
			Destroy(_arenaReconnecting);
			Destroy(_preLoadResourceHandler);
		}
		
		private IEnumerator	StartLoading()
		{
			SoundManager.instance.ClearSoundList();

			// Assigning through the property also calls ResetProgressUI, which is what first sets
			// _progress to the normal loading gauge.
			IsContinuePvP = false;

			float progress = 0f;
			float time = 0f;
			// Over one second of unscaled time, progress climbs as time * 0.3; after a final frame
			// at time 1.02 it reads about 0.306.
			float recip30 = 0.3f;
			// [0.0f ~ 0.3f] 로딩
			while(time < 1.0f)
			{
				time += Time.unscaledDeltaTime;
				progress = time * recip30;

				UpdateLoading(progress);
				yield return 0;
			}
				
			// 네트워크 연결
			if( SceneChanger.preScene != SceneList.InGame && StorageDungeon.instance.IsHaveSaveData() && SceneChanger.nextScene != SceneList.None)
				SceneChanger.nextScene = SceneList.InGame;		//	퀵슬롯으로 게임 종료 시점 기억하고 있으면
			
			// With no target, the coroutine stops here and no scene is loaded.
			if (SceneChanger.nextScene == SceneList.None) yield break;
	
			// Cleared before any request; the else branch, or the last callback of the request
			// chain, sets it back to true.
			NetSingleton<GameNetHandler_Clone>.instance.isReceivedMinimumData = false;
			
			if( SceneChanger.nextScene == SceneList.Contents ||
			    ( SceneChanger.nextScene == SceneList.InGame && StorageDungeon.instance.IsHaveSaveData() ))
			{
				RequestMyInfo();
			}
			else
			{
				NetSingleton<GameNetHandler_Clone>.instance.isReceivedMinimumData = true;
			}

			// No timeout: this loop exits only once a callback sets the flag. Progress creeps up
			// at 0.1 per second and holds at 0.3.
			while (NetSingleton<GameNetHandler_Clone>.instance.isReceivedMinimumData == false)
			{
				// [~ 0.3f] 호출에 의한 로딩
				progress += 0.1f * Time.deltaTime;
				if (progress > 0.3f)
					progress = 0.3f;
				
				UpdateLoading(progress);
				yield return 0;
			}

			// 길드사용자의 길드정보 요청
			if( 0 < _guildId && !IsContinuePvP )
			{
				// The guild request reuses the same flag, which ResponseGetMyGuildInfo sets back
				// to true.
				NetSingleton<GameNetHandler_Clone>.instance.isReceivedMinimumData = false;
				
				NetSingleton<GameNetHandler_Clone>.instance.RequestGetMyGuildInfo(ResponseGetMyGuildInfo);

				while (NetSingleton<GameNetHandler_Clone>.instance.isReceivedMinimumData == false)
				{
					// [0.3f ~ 0.5f] 호출에 의한 로딩
					progress += 0.2f * Time.deltaTime;
					// Progress starts at 0.3 and rises by 0.2 per second, so the loop leaves after
					// about one second even without a reply.
					if (progress > 0.5f)
						break;

					UpdateLoading(progress);
					yield return 0;
				}
			}

			if (IsContinuePvP)
			{
				float pvpReconnetWaitTime = 0f;
				// PvP reconnect waits in 0.1-second steps, moving the gauge toward a cap of 0.8,
				// until an arena notification sets the arena flag.
				while (NetSingleton<ArenaNetHandler_Clone>.instance.isReceivedMinimumData == false)
				{
					// [~ 0.8f] 호출에 의한 로딩
					progress += 0.1f * Time.deltaTime;
					if (progress > 0.8f)
						progress = 0.8f;

					if(NetSingleton<ArenaNetHandler_Clone>.instance.isReceivedMinimumData)
						break;

					UpdateLoading(progress);
					yield return new WaitForSeconds(0.1f);
					pvpReconnetWaitTime += 0.1f;

					// After more than 20 seconds of accumulated waits (roughly 200 steps), the
					// arena handler restarts the game and loading continues.
					if( 20 < pvpReconnetWaitTime )
					{//	예외 상황
						NetSingleton<ArenaNetHandler_Clone>.instance.ReStartGame();
						break;
					}
				}
			}

			if(_preLoadResourceHandler != null)
			{
				_preLoadResourceHandler.PreLoadCreature();
			}

			float prevProgress = progress;
			float recipPrevProgress = 1.0f - prevProgress;
			// Gives the rate for the final phase; with prevProgress 0.3 the rate is 1 / 0.7, about
			// 1.43 per second.
			recipPrevProgress = 1.0f / recipPrevProgress;


			AsyncOperation async = SceneChanger.ChangeNextScene();
			if (async == null)
				yield break;
			// With activation held back, Unity stops the load at progress 0.9, which is why the
			// loop waits for exactly that value.
			async.allowSceneActivation = false;
			while (async.progress < 0.9f)
			{
				yield return 0;
			}

			// [prevProgress ~ 1.0f(100%)] 로딩
			time = 0f;
			while (time < 1.0f)
			{
				time += Time.unscaledDeltaTime;

				progress = prevProgress + (time * recipPrevProgress);
				
				UpdateLoading(progress);
				yield return 0;
			}
			
			// Progress is set to 1 explicitly, and the filled bar stays visible for one more
			// second.
			UpdateLoading(1f);
			yield return new WaitForSeconds(1f);

			// curScene is updated just before the new scene is allowed to activate.
			SceneChanger.curScene = SceneChanger.nextScene;
			async.allowSceneActivation = true;
		}

		private void		UpdateLoading(float progress)
		{
			if (_progress == null)
				return;

			_progress.fillAmount= progress;
		}
		
		// network func - Start
		private void	RequestMyInfo()
		{
			// 서버에 요청할 데이타
			creatures.Request req = new creatures.Request();
			req.serial	= (int)SerialConstantValue.NORMAL_REQUIRED;
			
			// ResponseGetMyInfo continues the request chain when the reply arrives.
			SendGameServer(C2S_Command.GET_MY_INFO, req, ResponseGetMyInfo, false);
		}
		
		/// <summary>
		/// A non-empty reply stores the user, sets PvP mode and the guild id, and routes to
		/// Contents. An empty reply routes by tutorial progress: finished creature creation goes to
		/// Contents, finished big-boss combat goes to Create, otherwise Tutorial with its starting
		/// dungeon prepared.
		/// </summary>
		private void	ResponseGetMyInfo(Response msg)
		{
			// 메일 정보 읽기
			MailData.LoadMailData();

			if( msg.my_info.empty == false)
			{
				StorageUser.instance.SetMyInfo( msg.my_info );
				// Setting this to true swaps the gauge to the arena reconnect bar and changes how
				// the rest of loading behaves.
				IsContinuePvP  = msg.my_info.is_pvp;
				_guildId = msg.my_info.guild_id;
				
				if( ! _isFirstGeyMyInfo )
				{
					MonoSingleton<ServiceModuleForDranoNex>.instance.SendLevelEventRestAPI ();
					MonoSingleton<ServiceModuleForDranoNex>.instance.SendLifeEventRestAPI();
					MonoSingleton<ServiceModuleForDranoNex>.instance.SendCurrencyEvent();
					_isFirstGeyMyInfo  = true;
				}
				
				SceneChanger.nextScene = SceneList.Contents;
			}
			else
			{
				if( StorageScenario.instance.IsCompletedTutorial(TutorialNo.CreatureCreate) )
				{
					SceneChanger.nextScene = SceneList.Contents;
				}
				else if( StorageScenario.instance.IsCompletedTutorial(TutorialNo.CombatBigboss) )
				{
					// 무조건 CreateScene으로 가게끔 한다.
					SceneChanger.nextScene = SceneList.Create;
				}
				else
				{
					SceneChanger.nextScene = SceneList.Tutorial;
					
					{
						StorageDungeon storeDungeon= StorageDungeon.instance;
						
						// Sets the tutorial region first, because the dungeon number and the area
						// list are both derived from it in turn.
						storeDungeon.currentRegionNo = TableInitData.GetTutorialDefaultRegionNo(1);
						storeDungeon.currentDungeonNo = TableRegion.GetStartDungeonNo( StorageDungeon.instance.currentRegionNo);
						
						storeDungeon.currentAreaList.Clear();
						storeDungeon.currentAreaList = TableDungeon.ComposeRandomArea( storeDungeon.currentDungeonNo);
					}
				}
			}
			
			// The flag stays false on this path; the next request in the chain sets it.
			if( msg.my_info.empty == false )
			{
				if( IsContinuePvP == true )
				{//	pvp 일때는 이벤트 보지 않기
					RequsetMailCount();
				}
				else
				{
					RequsetEventRegions();
				}
			}
			else
			{
				// Saved dungeon data sends the player back into InGame unless they just came from
				// there.
				if( SceneChanger.preScene != SceneList.InGame && StorageDungeon.instance.IsHaveSaveData() )
				{
					SceneChanger.nextScene = SceneList.InGame;
				}
				NetSingleton<GameNetHandler_Clone>.instance.isReceivedMinimumData = true;
			}
		}
		

		private void	RequsetEventRegions()
		{
			// 서버에 요청할 데이타
			creatures.Request req = new creatures.Request();
			req.mail_id	= 0;
			
			SendGameServer(C2S_Command.GET_EVENT_REGIONS, req, ResponseEventRegions, false);
		}
		
		// 이벤트중인 지역 요청 결과
		private void	ResponseEventRegions(Response msg)
		{
			// Both lists are cleared and rebuilt from the reply, so an empty reply leaves them
			// empty rather than stale.
			StorageDungeon.instance.hotTimeEventList.Clear();
			for (int i = 0 ; i < msg.hottime_event_list.Count ; i++)
			{
				EventRegion eventRegion;
				eventRegion = new EventRegion();

				eventRegion.regioniIndex	= msg.hottime_event_list[i].region_index;
				eventRegion.apBonus			= msg.hottime_event_list[i].action_point_bonus;
				eventRegion.expBonus		= msg.hottime_event_list[i].exp_bonus;
				eventRegion.goldBonus		= msg.hottime_event_list[i].gold_bonus;
				eventRegion.dropBonus		= msg.hottime_event_list[i].drop_bonus;
				eventRegion.startTime		= msg.hottime_event_list[i].start_time;
				eventRegion.endTime			= msg.hottime_event_list[i].end_time;
				
				StorageDungeon.instance.hotTimeEventList.Add(eventRegion);
			}

			StorageDungeon.instance.activeEventRegionList.Clear();
			for (int i = 0 ; i < msg.active_event_regions.Count ; i++)
			{
				EventRegion eventRegion;
				eventRegion = new EventRegion();
				
				eventRegion.regioniIndex	= msg.active_event_regions[i].region_index;
				eventRegion.apBonus			= msg.active_event_regions[i].action_point_bonus;
				eventRegion.expBonus		= msg.active_event_regions[i].exp_bonus;
				eventRegion.goldBonus		= msg.active_event_regions[i].gold_bonus;
				eventRegion.dropBonus		= msg.active_event_regions[i].drop_bonus;
				eventRegion.startTime		= msg.active_event_regions[i].start_time;
				eventRegion.endTime			= msg.active_event_regions[i].end_time;

				StorageDungeon.instance.activeEventRegionList.Add(eventRegion);
			}

			// Event regions always lead on to the mail-count step.
			RequsetMailCount();
		}
		
		// 받은 길드정보 세팅
		private void	ResponseGetMyGuildInfo(Response msg)				// 길드 정보
		{
			StorageUser.instance.SetGuildData(msg.my_guild_info);
			NetSingleton<GameNetHandler_Clone>.instance.isReceivedMinimumData = true;
		}
		
		private void	RequsetMailCount()
		{
			// In PvP the mail request is skipped and this step ends the chain itself.
			if( IsContinuePvP == true )
			{//	pvp 일때는 진입하지 않기
				NetSingleton<GameNetHandler_Clone>.instance.isReceivedMinimumData = true;
				return;
			}
			// 서버에 요청할 데이타
			creatures.Request req = new creatures.Request();
			req.mail_id	= 0;
			
			SendGameServer(C2S_Command.CHECK_NEW_MAIL, req, ResponseMailCount, false);
		}
		
		private void	ResponseMailCount(Response msg)
		{
			// On an error the mail count is left as it was, but routing and the flag are still
			// set, so the loader does not wait on this step.
			if (msg.error_code != 0)
			{
				if( SceneChanger.preScene != SceneList.InGame && StorageDungeon.instance.IsHaveSaveData() )
				{
					SceneChanger.nextScene = SceneList.InGame;
				}
				NetSingleton<GameNetHandler_Clone>.instance.isReceivedMinimumData = true;
				return ;
			}
			// 받은 메일 수 세팅
			StorageUser.instance.mailCount = msg.new_mail_size;

			// Returns the player to a saved dungeon unless the previous scene was already InGame.
			if( SceneChanger.preScene != SceneList.InGame && StorageDungeon.instance.IsHaveSaveData() )
			{
				SceneChanger.nextScene = SceneList.InGame;
			}
			
			NetSingleton<GameNetHandler_Clone>.instance.isReceivedMinimumData = true;
		}


		// 요청 RMI
		public bool	OnNotifyDelegate(int rmiId, Response msg)
		{
			switch (rmiId)
			{
			case (int)S2C_Command.ARENA_S2C_CONNECT_SERVER:					// 아레나 서버의 접속 정보
				// Clearing the arena flag makes the PvP wait loop hold until a later notification
				// sets it again.
				NetSingleton<ArenaNetHandler_Clone>.instance.isReceivedMinimumData = false;
				
				NetSingleton<ArenaNetHandler_Clone>.instance.SetServerInfo(msg.arena_server_info);
				NetSingleton<ArenaNetHandler_Clone>.instance.ConnectServer();		// 리로드는 이 때 없는 것으로 판단함
				break;
			case (int)S2C_Command.SC_C2S_GET_DUEL_SNAPSHOT:		// pvp, 대결 재접속
				// Field loading or battle resumes the PvP scene, deck choice reopens Contents on
				// the deck view, and any other state keeps the current target.
				if( msg.duel_snapshot.state == Response.DuelSnapshot.State.FIELD_LOADING || 
				   msg.duel_snapshot.state == Response.DuelSnapshot.State.BATTLE ) 
				{
					SceneChanger.nextScene = SceneList.InGamePvP;
				}
				else if( msg.duel_snapshot.state == Response.DuelSnapshot.State.CHOICE_DECK )
				{
					SceneChanger.nextScene = SceneList.Contents;
					
					StorageArena.instance.isReconnectSelectDeckView = true;
				}
				
				// The arena wait is released only when the loader is in continue-PvP mode.
				if(_isContinuePvP)
				{
					NetSingleton<ArenaNetHandler_Clone>.instance.isReceivedMinimumData = true;
				}
				break;
			case (int)S2C_Command.SC_C2S_REQUEST_DUEL_CANCEL:	// pvp, 대결 신청 취소
				SceneChanger.nextScene = SceneList.Contents;
				break;
			case (int)S2C_Command.SC_C2S_REQUEST_DUEL_READY:	//	pvp, START 성공 -> INGAME
				SceneChanger.nextScene = SceneList.InGamePvP;
				
				// A successful duel start releases the arena wait whatever the PvP mode.
				NetSingleton<ArenaNetHandler_Clone>.instance.isReceivedMinimumData = true;
				break;
			case (int)S2C_Command.SC_C2S_REQUEST_DUEL_START_EDIT_DECK:	// 펫 교체 실패
				// This goes through ChangeScene, so the loading scene is opened again with
				// Contents as its target.
				SceneChanger.ChangeScene(SceneList.Contents);
				break;
			default: return false;
			}
			
			return true;
		}
	}
}
