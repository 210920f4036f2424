// -- System
using System.Collections.Generic;

// -- UnityEngine
using UnityEngine;

// -- Creatures
using Creatures;

namespace Creatures
{
public class UtilAndroidBackKey : MonoBehaviour
{
    private AudioSource _audioSource;

    public AudioClip _backButtonClick;
    /// <summary>
    /// Runs parallel to _etcPopupFuncList: entry i of each belongs together, so the delegate list
    /// must be at least as long as the popup list.
    /// </summary>
    public List<GameObject> _etcPopupList = new List<GameObject>();
    public List<EventDelegate> _etcPopupFuncList = new List<EventDelegate>();

    /// <summary>
    /// While true, the back key only plays the click sound.
    /// </summary>
    public bool _isOpenTermsPage = false;

    private void Start()
    {
        // Deactivating the object stops Update on every platform except Android and the Windows
        // editor; the AudioSource below is still fetched.
        if((Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.WindowsEditor))
        {
            gameObject.SetActive(false);
        }

        _audioSource = GetComponent<AudioSource>();
    }

    private void Update()
    {
        // An open DialogPopup takes the back key entirely, before even the click sound plays.
        if(MonoSingleton<DialogPopup>.instance.isOpen) { return; }

        if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
        {
            if(Input.GetKeyUp(KeyCode.Escape))
            {
                Util.PlaySound(_audioSource, _backButtonClick);

                if(_isOpenTermsPage)
                {
                    return;
                }

                if(PopupBase.isOpenPopup)
                {
                    // A pending cancel callback runs once and is cleared before the current popup
                    // closes.
                    if(GlobalSystemPopup.popup.cancelFunc != null)
                    {
                        GlobalSystemPopup.popup.cancelFunc();
                        GlobalSystemPopup.popup.cancelFunc = null;
                    }

                    PopupBase.current.ClosePopup();
                    return;
                }
                else
                {
                    if(0 < _etcPopupList.Count)
                    {
                        // Closes only the first active popup in list order, running its delegate
                        // first when the delegate names a method, and stops there.
                        for(int i = 0; i < _etcPopupList.Count; i++)
                        {
                            GameObject popup = _etcPopupList[i];
                            EventDelegate func = _etcPopupFuncList[i];

                            if(popup.activeSelf)
                            {
                                if(string.Empty != func.methodName)
                                {
                                    func.Execute();
                                }

                                popup.SetActive(false);
                                return;
                            }
                        }
                    }

                    // With nothing to close, the back key asks whether to quit; confirming calls
                    // Application.Quit.
                    GlobalSystemPopup.OpenPopup();
                    GlobalSystemPopup.SetPopup("Title_CloseGame", "Cont_CloseGame", true);

                    GlobalSystemPopup.SetConfirmationFunc(CloseAppliction);
                }
            }
        }
    }

    private void CloseAppliction()
    {
        Application.Quit();
    }


}
}
