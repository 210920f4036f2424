using UnityEngine;
using System.Collections.Generic;
using System;

namespace Creatures
{
    public class ServiceModule : GSingleton<ServiceModule>
    {
        #region PackagePopup
        public struct PackagePopup
        {
            public int seq;
            public int shopIndex;
            public int popupType;
            public string url;
            public int firstPeriod;
            public int secondPeriod;
            public long lastPurchasedTime;
        }

        private List<PackagePopup> _packagePopupMainOpenList = new List<PackagePopup>();
        public List<PackagePopup> packagePopupMainOpenList { get { return _packagePopupMainOpenList; } }

        private List<PackagePopup> _packagePopupShopOpenList = new List<PackagePopup>();
        public List<PackagePopup> packagePopupShopOpenList { get { return _packagePopupShopOpenList; } }
        #endregion


        private static string _pushDeviceToken = string.Empty;


        #region Ios Log
        public static void IosLog(string str)
        {
#if UNITY_IOS && !UNITY_EDITOR
		SA_LoggerIOS.setSeverityLevel( SA_LoggerIOS.SEVERITY_DEBUG );
		SA_LoggerIOS.log( str );
#endif
        }
        #endregion


        #region Facebook & Twitter
        #endregion


        #region GetDeviceId
        public static string GetADID()
        {
            string adid = string.Empty;

#if UNITY_EDITOR

#elif UNITY_ANDROID

            AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaObject cr = currentActivity.Call<AndroidJavaObject>("getContentResolver");
            AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure");

            adid = secure.CallStatic<string>("getString", cr, "android_id");
#endif
            return adid;
        }


        // UUID
        public static string GetUUID()
        {
            string uuid = string.Empty;

#if UNITY_EDITOR

#elif UNITY_ANDROID

            // Android는 사용하는 주체가 없음
            return uuid;

#elif UNITY_IPHONE

#endif
            return uuid;
        }


        // VID
        public static string GetVID()
        {
            string vid = string.Empty;
            vid = AccountInfo.instance.GetDeviceUniqueId();

            return vid;
        }


        // IOS BundleName
        public static string GetBundleNameForIOS()
        {
            string str = string.Empty;
            return str;
        }
        #endregion


        #region App Version
        public static void LoadAppVersionInfo()
        {
#if UNITY_ANDROID
            SA_Singleton<AndroidAppInfoLoader>.instance.addEventListener(AndroidAppInfoLoader.PACKAGE_INFO_LOADED, OnPackageInfoLoaded);
            SA_Singleton<AndroidAppInfoLoader>.instance.LoadPackageInfo();
#elif UNITY_IPHONE

#endif

        }


        static private void OnPackageInfoLoaded()
        {
            SA_Singleton<AndroidAppInfoLoader>.instance.removeEventListener(AndroidAppInfoLoader.PACKAGE_INFO_LOADED, OnPackageInfoLoaded);

            CreaturesConfig._appVersionName = SA_Singleton<AndroidAppInfoLoader>.instance.PacakgeInfo.versionName;
        }
        #endregion


        #region LocalPush

        /// <summary>
        /// Initializes the push notification. 노티피케이션 초기화.
        /// </summary>
        public static void InitializePushNotification()
        {
            // 계정정보 받아온 다음에
#if UNITY_ANDROID
            if (CreaturesConfig._serviceNation == ServiceNation.TWN)
            {
                CancelAllLocalNotification();
            }
#endif
        }


        /// <summary>
        /// Opens the notification popup. 노티피케이션 하는 네이티브 팝업 띄우기
        /// </summary>
        public static void OpenNotificationPopup(string title, string message)
        {
            if (CreaturesConfig._serviceNation == ServiceNation.TWN)
            {
                SA_Singleton<UM_NotificationController>.instance.ShowNotificationPoup(title, message);
            }
        }

        /// <summary>
        /// 단발성 예약 로컬 푸시를 등록합니다.
        /// </summary>
        /// <returns>The scheduled notification.</returns>
        /// <param name="title">Title.</param>
        /// <param name="message">Message.</param>
        /// <param name="second">Second.</param>
        public static int ReserveScheduledNotification(string title, string message, int second)
        {
            int notificationId = 0;
            if (CreaturesConfig._serviceNation == ServiceNation.TWN)
                notificationId = SA_Singleton<UM_NotificationController>.instance.ScheduleLocalNotification(title, message, second);

            return notificationId;
        }


        /// <summary>
        /// 단발성 예약로컬 푸시를 취소합니다.
        /// </summary>
        /// <param name="notificationId">Notification identifier.</param>
        public static void CancelReservedNotification(int notificationId)
        {
            if (CreaturesConfig._serviceNation == ServiceNation.TWN)
                SA_Singleton<UM_NotificationController>.instance.CancelLocalNotification(notificationId);
        }


        /// <summary>
        /// Cancels all scheduled local notification. 단발성 예약 로컬 푸시 모두 취소
        /// </summary>
        public static void CancelAllLocalNotification()
        {
            if (CreaturesConfig._serviceNation == ServiceNation.TWN)
                SA_Singleton<UM_NotificationController>.instance.CancelAllLocalNotifications();
        }


        public static void AddLocalPushRetention24h()
        {
            if (CreaturesConfig._serviceNation == ServiceNation.TWN)
            {
                var i = PlayerPrefs.GetInt("LocalPush_24h", -1);
                if (i != -1)
                    CancelReservedNotification(i);

                // 문구 테이블로 분리
                i = ReserveScheduledNotification(Localization.Get("Push_Title"), Localization.Get("Push_Dormancy24Hour"), 86400);
                PlayerPrefs.SetInt("LocalPush_24h", i);
            }
        }


        public static void AddLocalPushRetention7day()
        {
            if (CreaturesConfig._serviceNation == ServiceNation.TWN)
            {
                var i = PlayerPrefs.GetInt("LocalPush_7day", -1);
                if (i != -1)
                    CancelReservedNotification(i);

                // 문구 테이블로 분리
                i = ReserveScheduledNotification(Localization.Get("Push_Title"), Localization.Get("Push_Dormancy7Days"), 7 * 86400);
                PlayerPrefs.SetInt("LocalPush_7day", i);
            }
        }


        public static void AddLocalPushActionPoint(int chargeTime)
        {
            CancelLocalPushActionPoint();

            // 문구 테이블로 분리
            var i = ReserveScheduledNotification(Localization.Get("Push_Title"), Localization.Get("Push_ApRecharge"), chargeTime);
            PlayerPrefs.SetInt("LocalPush_AP", i);
        }


        public static void CancelLocalPushActionPoint()
        {
            var i = PlayerPrefs.GetInt("LocalPush_AP", -1);
            if (i != -1)
                CancelReservedNotification(i);
        }


        public static void AddLocalPushBattlePoint(int chargeTime)
        {
            CancelLocalPushBattlePoint();

            // 문구 테이블로 분리
            var i = ReserveScheduledNotification(Localization.Get("Push_Title"), Localization.Get("Push_BpRecharge"), chargeTime);
            PlayerPrefs.SetInt("LocalPush_BP", i);
        }


        public static void CancelLocalPushBattlePoint()
        {
            var i = PlayerPrefs.GetInt("LocalPush_BP", -1);
            if (i != -1)
                CancelReservedNotification(i);
        }
        #endregion


        #region Facebook Log
        public static void FBLogPurchase(int itemNumber)
        {
            if (CreaturesConfig._serviceNation != ServiceNation.TWN) return;			// FB를 받지 않는 국가의 클라는 여기서 끝낸다.
        }

        public static void FBCompleteTutorial(TutorialNo tutorNo)
        {
            if (CreaturesConfig._serviceNation != ServiceNation.TWN) return;			// FB를 받지 않는 국가의 클라는 여기서 끝낸다.
        }


        public static void FBAchievedLevel(int rank)
        {
            if (CreaturesConfig._serviceNation != ServiceNation.TWN) return;			// FB를 받지 않는 국가의 클라는 여기서 끝낸다.


#if UNITY_ANDROID || UNITY_IPHONE
            if (!FB.IsInitialized) { return; }
#endif
        }
        #endregion


        #region Facebook Track1
        public static void FBLogEvent(string logName, float value)
        {
            if (CreaturesConfig._serviceNation != ServiceNation.TWN) return;			// FB를 받지 않는 국가의 클라는 여기서 끝낸다.
        }
        #endregion
    }
}
