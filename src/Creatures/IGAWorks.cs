/*
 * Starts the IGAWorks Android plugin, wires its reward callbacks and forwards game events to
 * AdBrix. Each AdBrix_ method first returns unless CreaturesConfig._connectTarget is live, so only
 * live-target builds report user id, first-time experiences, purchases, retention and cohorts.
 * When the plugin reports a reward, mOnGetRewardInfo answers at once with didGiveRewardItem. The
 * plugin's result for that request then lands in mOnDidGiveRewardItemRequestResult.
 */
using UnityEngine;
using System.Linq;
using System.Text;
 
// IGAWorks.cs
namespace Creatures
{
public static class IGAWorks
{
	public static void InitIGAWorksPlugin()
	{
        IgaworksUnityAOS.IgaworksUnityPluginAOS.InitPlugin();
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startApplication();

        // The two reward delegates are assigned before the client reward and offerwall listeners
        // are registered and before the session starts.
        IgaworksUnityAOS.IgaworksUnityPluginAOS.OnGetRewardInfo = new IgaworksUnityAOS.IgaworksUnityPluginAOS.onGetRewardInfo(mOnGetRewardInfo);
        IgaworksUnityAOS.IgaworksUnityPluginAOS.OnDidGiveRewardItemRequestResult = new IgaworksUnityAOS.IgaworksUnityPluginAOS.onDidGiveRewardItemRequestResult(mOnDidGiveRewardItemRequestResult);
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.setClientRewardEventListener();
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adpopcorn.setAdpopcornOfferwallEventListener();
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startSession();

        Util.DebugUI("====================> InitIGAWorksPlugin()");
	}


    #region AdBrix

    public static void AdBrix_SetUserId(string userId)
    {
        if (CreaturesConfig._connectTarget != ConnectTarget.live) return;

        IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.setUserId(userId);
    }
	public static void AdBrix_FTUE(string contentsName)
	{
        if (CreaturesConfig._connectTarget != ConnectTarget.live) return;

        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience(contentsName);
	}
	
	
	public static void AdBrix_Purchasing(int storeTableId)
	{
        if (CreaturesConfig._connectTarget != ConnectTarget.live) return;

        // The event name is "Buy_" plus the table's Android product id, e.g. store row 3 with
        // product id "gem_100" gives "Buy_gem_100".
        StringBuilder productId = new StringBuilder("Buy_");

        string id = string.Empty;
        id = TableStoreInfo.GetProductIdForAndroid(storeTableId);
        productId.Append(id);

        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.buy(productId.ToString());
	}


    public static void AdBrix_Retention(string activityName)
    {
        if (CreaturesConfig._connectTarget != ConnectTarget.live) return;

        Util.DebugUI("====================> AdBrix_Retention : " + activityName);
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention(activityName);
    }


    public static void AdBrix_SetCohortVariable(string corhort1_value, string corhort2_value, string corhort3_value)
    {
        if (CreaturesConfig._connectTarget != ConnectTarget.live) return;

        // Each value goes to its own cohort slot, 1 to 3, exactly as passed.
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.setCustomCohort(IgaworksUnityAOS.IgaworksUnityPluginAOS.CohortVariable.COHORT_1, corhort1_value);
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.setCustomCohort(IgaworksUnityAOS.IgaworksUnityPluginAOS.CohortVariable.COHORT_2, corhort2_value);
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.setCustomCohort(IgaworksUnityAOS.IgaworksUnityPluginAOS.CohortVariable.COHORT_3, corhort3_value);
    }


    public static void AdBrix_RetentionCombine(string keyword, string valueString)
    {
        // Joins the two strings with no separator, e.g. "Stage" and "12" give "Stage12", and
        // relies on AdBrix_Retention for the live check.
        AdBrix_Retention(keyword + valueString);
    }


    public static void mOnGetRewardInfo(string campaignkey, string campaignname, string quantity, string cv, string rewardkey)
    {
        string campaignKey = campaignkey;
        string campaignName = campaignname;
        string quantityString = quantity;
        // NOT Use QuantityString
        string cvMoney = cv;
        string rewardKey = rewardkey;

        // Only the cv value and the reward key are reported back; campaign key, campaign name and
        // quantity are not passed on.
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.didGiveRewardItem(cvMoney, rewardKey);
    }

    /// <summary>
    /// Receives the outcome of the didGiveRewardItem request; the body takes no action on either
    /// result.
    /// </summary>
    public static void mOnDidGiveRewardItemRequestResult(bool isSuccess, string rewardkey)
    {
    }

	#endregion
}
}
