/*
 * Fades a tutorial image panel in over 0.5 s when it is created and out over 0.5 s with easeInQuad
 * when it is clicked, both by driving UIPanel alpha through iTween ValueTo. When the fade-out
 * completes, the object is destroyed and TutorialHandler's isShowImage is cleared.
 */
using UnityEngine;

namespace Creatures
{
    public class ShowImagePrefab : MonoBehaviour
    {
        private UIPanel _uiPanel;

        void Awake()
        {
            if (_uiPanel == null)
                _uiPanel = GetComponent<UIPanel>();

            iTween.ValueTo(this.gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.5f, "onupdatetarget", gameObject, "onupdate", "OnUpdateAlphaValue"));
        }

        void OnClick()
        {
            iTween.ValueTo(this.gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 0.5f, "easeType", "easeInQuad",
                                                        "onupdatetarget", gameObject, "onupdate", "OnUpdateAlphaValue",
                                                        "OnCompleteTarget", gameObject, "OnComplete", "OnCompleteAlphaValue"));
        }

        void OnUpdateAlphaValue(float alpha)
        {
            // Updates are ignored when there is no UIPanel.
            if (_uiPanel == null)
                return;

            _uiPanel.alpha = alpha;
        }

        void OnCompleteAlphaValue()
        {
            Destroy(gameObject);
            MonoSingleton<TutorialHandler>.instance.isShowImage = false;
        }
    }
}
