// Stand-in for the publisher's analytics and marketing service (REST events, push token, AppsFlyer login): not here, so every report does nothing.
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Reports tutorial, login, purchase and level events to the publisher. The service is not
	/// here, so nothing is sent.
	/// </summary>
	public class ServiceModuleForDranoNex : MonoSingleton<ServiceModuleForDranoNex>
	{
		public void SendTutorialEvent(string tutorialName)
		{
		}

		public void SendTutorialEvent(TutorialNo tutorialNo)
		{
		}

		public void SendFBConnectEventRestAPI()
		{
		}

		public void SendAccessEventRestAPI()
		{
		}

		public void RegisterPushNotfyDeviceToken()
		{
		}

		public void SendLoginEventForAppsFlyer()
		{
		}

		public void SendPurchaseEventRestAPI(int productNo)
		{
		}

		public void SendLevelEventRestAPI()
		{
		}

		public void SendLifeEventRestAPI()
		{
		}

		public void SendCurrencyEvent()
		{
		}
	}
}
