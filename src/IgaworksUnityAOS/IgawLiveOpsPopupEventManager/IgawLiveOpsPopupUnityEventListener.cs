/*
 * Declares the two callbacks a listener implements, one for a popup click and one for a
 * cancel-button click.
 */
namespace IgaworksUnityAOS.IgawLiveOpsPopupEventManager
{
	internal interface IgawLiveOpsPopupUnityEventListener
	{
		void onPopupClick();
		void onCancelPopupBtnClick();
	}
}
