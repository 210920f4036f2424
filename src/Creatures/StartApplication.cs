/*
 * Starts the application from the logo scene. Awake copies the inspector settings into the static
 * CreaturesConfig, where other scenes read them, for example the language that SceneLoader uses to
 * pick its logo. It then sets the localized logo sprite and creates service prefabs according to
 * the enable flags and the service nation. Start runs once at launch: it loads version info and
 * game options, sets the frame rate and language, loads text packages, and initializes push
 * notifications and the tracking plugin.
 */
using UnityEngine;
using Soomla.Profile;
using Soomla.Store;


namespace Creatures
{
	public class StartApplication : MonoBehaviour
	{
		public Sprite					_logoKOR;
		public Sprite					_logoTWN;
		public LocalizingNations		_language = LocalizingNations.KOR;
		public ServiceNation			_serviceNation = ServiceNation.KOR;
		public bool						_enableSoomlaProfile = true;
		public bool						_enableSoomlaStore = true;
		
		
		private void Awake()
		{
			// These assignments come first so that any later code reading CreaturesConfig sees the
			// inspector values.
			CreaturesConfig._language = _language;
			CreaturesConfig._serviceNation = _serviceNation;
			CreaturesConfig._enableSoomlaProfile = _enableSoomlaProfile;
			CreaturesConfig._enableSoomlaStore = _enableSoomlaStore;
			
			
			SpriteRenderer spritePS = null;
			GameObject go = GameObject.Find("UI Root");
			if( go != null)
			{
				Transform uiRoot = go.transform;
				Transform view = uiRoot.FindChild("LOGO_01");
				if( view != null)
				{
					Transform tf = null;
					tf =  view.FindChild("db_logo_01");
					if( tf != null)
					{
						spritePS = tf.GetComponent<SpriteRenderer>();
					}
				}
			}
			if( spritePS != null)
			{
				// Languages other than KOR and TWN keep the sprite already set in the scene.
				if(CreaturesConfig._language == LocalizingNations.KOR)
				{
					spritePS.sprite = _logoKOR;
				}
				else if(CreaturesConfig._language == LocalizingNations.TWN)
				{
					spritePS.sprite = _logoTWN;
				}
			}


			// 소품전 코어 이벤트 생성.
			if (_enableSoomlaProfile || _enableSoomlaStore)
			{
				ResourceLoader.CreatePrefab("ServiceModule/TWN/CoreEvents");
			}
			
			// 소품전 프로필 이벤트 생성.
			if (_enableSoomlaProfile)
			{
				ResourceLoader.CreatePrefab("ServiceModule/TWN/ProfileEvents");
			}
			
			// 소품전 스토어 이벤트 생성.
			if (_enableSoomlaStore)
			{
				ResourceLoader.CreatePrefab("ServiceModule/TWN/StoreEvents");
			}

			GameObject igaWorks = ResourceLoader.CreatePrefab("ServiceModule/IGAWorksBehaviour");
			// The tracking prefab is kept across scene loads; the other prefabs created here are
			// not marked this way.
			DontDestroyOnLoad(igaWorks);
			
			// Prefab choice follows the service nation, which is set separately from the display
			// language.
			if (_serviceNation == ServiceNation.TWN)
			{
				ResourceLoader.CreatePrefab("ServiceModule/TWN/AppsFlyerTrackerCallbacks");
				ResourceLoader.CreatePrefab("ServiceModule/TWN/Chartboost");
			}
		}
		
		// 최초 시작하였을 때만 호출된다.
		private void	Start()
		{
			ServiceModule.LoadAppVersionInfo();
						
			// 스크린이 계속 켜져 있도록 설정
			Screen.sleepTimeout	= SleepTimeout.NeverSleep;
			
			// 게임옵션 세팅
			StorageGameOption.instance.Load();
			// Low-end ON gives 30 FPS and OFF gives 60; this follows the check as written.
			FpsManager.instance.gameFPS = (StorageGameOption.instance.stateLowEnd == GameOptionState.ON? 30 : 60);
		
			// Stores the enum name of the language as a string under the key "Language".
			PlayerPrefs.SetString("Language", _language.ToString());
			
			// 국가에 맞는 국가별 텍스트 패키지 읽기
			StringTableLoader.instance.ChangeLocalizeNation(_language);
			
			// 시스템 텍스트 패키지 읽기
			SystemTextLocalize.instance.LoadSystemLocalizeText();
			
			
			ServiceModule.InitializePushNotification();
			IGAWorks.InitIGAWorksPlugin();

			IGAWorks.AdBrix_FTUE("Logo");
			IGAWorks.AdBrix_Retention("Logo");
		}
		
	}
}
