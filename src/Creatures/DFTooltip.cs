/*
 * Shows one text tooltip through UITooltip and hides it after a delay based on the text length, or
 * as soon as the left mouse button is held. Initialize runs once from Awake and clears any shown
 * text. OpenTooltip toggles: a call made while the tooltip is visible hides it instead of showing
 * the new text.
 */
using UnityEngine;

namespace Creatures
{
    public class DFTooltip : MonoSingleton<DFTooltip>
    {
        private bool _isInitialize = false;
        public void Initialize()
        {
            if (_isInitialize == true)
                return;

            _isInitialize = true;
            UITooltip.ShowText(null);
        }

        void Awake()
        {
            Initialize();
        }

        void Update()
        {
            if (UITooltip.isVisible == false)
                return;

            if (Input.GetMouseButton(0))
                CloseTooltip();
        }

        public void OpenTooltip(string str)
        {
            if (UITooltip.isVisible == true)
            {
                UITooltip.ShowText(null);
                CancelInvoke("CloseTooltip");
            }
            else
            {
                UITooltip.ShowText(str);

                // The delay grows with text length and is capped. Example: 20 characters give 1.0
                // + 20 × 0.05 = 2.0 seconds, and 30 or more characters reach the 2.5-second cap.
                float t = 1.0f + (str.Length * 0.05f);
                if (t > 2.5f)
                    t = 2.5f;
                Invoke("CloseTooltip", t);
            }
        }

        public void CloseTooltip()
        {
            CancelInvoke("CloseTooltip");
            UITooltip.ShowText(null);
        }
    }
}
