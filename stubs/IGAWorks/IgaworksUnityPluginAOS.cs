// Stand-in for the IGAWorks (AdBrix, Adpopcorn) Android plugin: does nothing; no reward callback ever fires.
namespace IgaworksUnityAOS
{
	/// <summary>
	/// Groups empty static calls under Common, Adbrix and Adpopcorn; reward handlers assigned to
	/// the two static delegate fields are stored but never invoked here.
	/// </summary>
	public class IgaworksUnityPluginAOS
	{
		public delegate void onGetRewardInfo(string campaignkey, string campaignname, string quantity, string cv, string rewardkey);
		public delegate void onDidGiveRewardItemRequestResult(bool isSuccess, string rewardkey);

		public static onGetRewardInfo OnGetRewardInfo;
		public static onDidGiveRewardItemRequestResult OnDidGiveRewardItemRequestResult;

		public enum CohortVariable
		{
			COHORT_1,
			COHORT_2,
			COHORT_3,
		}

		public static void InitPlugin()
		{
		}

		public static class Common
		{
			public static void startApplication()
			{
			}

			public static void startSession()
			{
			}

			public static void setClientRewardEventListener()
			{
			}

			public static void setUserId(string userId)
			{
			}

			public static void didGiveRewardItem(string cv, string rewardkey)
			{
			}
		}

		public static class Adbrix
		{
			public static void firstTimeExperience(string activityName)
			{
			}

			public static void retention(string activityName)
			{
			}

			public static void buy(string activityName)
			{
			}

			public static void setCustomCohort(CohortVariable cohortVariable, string cohort)
			{
			}
		}

		public static class Adpopcorn
		{
			public static void setAdpopcornOfferwallEventListener()
			{
			}
		}
	}
}
