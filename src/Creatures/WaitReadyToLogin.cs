/*
 * Waits until LoginSceneUI reports both Soomla store and profile initialized, or about six seconds
 * pass, then asks the supplied callback whether to show the login box and activates it only on a
 * true answer.
 */
using UnityEngine;
using System.Collections;

namespace Creatures
{
    public class WaitReadyToLogin : MonoBehaviour
    {
        public delegate bool ReadyToLogin();
        public ReadyToLogin _readyToLogin = null;
        GameObject _loginBox = null;
        float _waitTime = 0.0f;

        void Awake()
        {
            // FindChild on the transform reaches the box even while it is inactive, which
            // GameObject.Find would not.
            _loginBox = GameObject.Find("UI Root").transform.FindChild("LoginBox").gameObject;
        }

        public void StartWaitReadyToLogin(ReadyToLogin readytologin)
        {
            _readyToLogin = readytologin;
            StartCoroutine(WaitReadyToLoginCoroutine());
        }

        IEnumerator WaitReadyToLoginCoroutine()
        {
            // A frame first, so the answer comes after LoginSceneUI.Start has hidden the login box.
            yield return null;
            while (true)
            {
                if (LoginSceneUI.isInitializedSoomlaStore && LoginSceneUI.isInitializedSoomlaProfile)
                {
                    break;
                }
                yield return new WaitForSeconds(0.1f);
                // Time is counted in 0.1-second steps, so the loop gives up after about sixty
                // waits.
                _waitTime += 0.1f;
                if (_waitTime > 6.0f)
                {
                    break;
                }
            }

            if (_readyToLogin != null && _readyToLogin() == true)
            {
                _loginBox.SetActive(true);
            }
        }
    }	
}
