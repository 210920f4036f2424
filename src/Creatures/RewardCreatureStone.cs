/*
 * Shows a creature stone icon as a reward and turns it into that creature's portrait.
 * RenewStoneIcon picks the stone sprite from the creature's drop image name and creates a hidden
 * portrait beside it. RunAcquireCreatureDirection then plays an acquire effect, swaps in the
 * portrait after 0.5 s and sets isCompleteDirection when done. creatureTableIndex should be set
 * before either is called.
 */
namespace Creatures
{
    using System;
    using System.Collections;
    using UnityEngine;

    public class RewardCreatureStone : MonoBehaviour
    {
        private IconPortrait _portraitBase;
        /// <summary>
        /// -1 until a caller assigns a creature table index.
        /// </summary>
        private int _creatureTableIndex = -1;
        private bool _isCompleteDirection;
        private GameObject _getCreature;

        private void CompleteAcquireCreatureDirection()
        {
            if (this._getCreature != null)
            {
                UnityEngine.Object.Destroy(this._getCreature);
            }
            this.OpenPortrait();
        }

        public int creatureTableIndex
        {
            get
            {
                return this._creatureTableIndex;
            }
            set
            {
                this._creatureTableIndex = value;
            }
        }

        public bool isCompleteDirection
        {
            get
            {
                return this._isCompleteDirection;
            }
            set
            {
                this._isCompleteDirection = value;
            }
        }

        /// <summary>
        /// Hides the stone and shows the portrait. It does nothing until RenewStoneIcon has created
        /// the portrait.
        /// </summary>
        private void OpenPortrait()
        {
            if (null == this._portraitBase)
            {
                return;
            }
            base.gameObject.SetActive(false);
            this._portraitBase.gameObject.SetActive(true);
            this._portraitBase.SetPortraitFromTableIndex(this._creatureTableIndex, -1);
            this._portraitBase.gameObject.SetActive(true);
        }

        public void RenewStoneIcon()
        {
            UISprite component = base.gameObject.GetComponent<UISprite>();
            if (null == component)
            {
                return;
            }
            // The sprite suffix is the part after the last underscore, so "drop_fire" gives
            // "icon_creature_stone_fire". A name with no underscore is used whole.
            string[] strArray = TableCreature.GetDropImgName(this._creatureTableIndex).Split(new char[] { '_' });
            component.spriteName = "icon_creature_stone_" + strArray[strArray.Length - 1];
            if (null == this._portraitBase)
            {
                GameObject root = ResourceLoader.CreatePrefab("UI", "Portrait", base.transform.parent);
                this._portraitBase = root.GetComponent<IconPortrait>();
                this._portraitBase.gameObject.SetActive(false);
            }
        }

        public IEnumerator RunAcquireCreatureDirection()
        {
            // The portrait appears at 0.5 s and the direction ends after the configured
            // change-portrait time on top; with a time of 1.0 the total is 1.5 s.
            float endTime = 0.5f + GameHandler.direction.GetDirectionUIValue()._changePortraitEffectTime;
            float processTime = 0f;
            int processStep = 0;
            while (processTime < endTime)
            {
                // When the result popup allows cancelling, the loop exits early. The code after
                // the loop still destroys the effect, opens the portrait and sets the completion
                // flag.
                if (GameHandler.gameMain.inGameResultPopup.isEnableDirectionCancel)
                {
                    break;
                }
                if (processStep == 0)
                {
                    processStep++;
                    this._getCreature = ResourceLoader.CreatePrefab("EffectCombat/", "eff_ui_getcreature_01", base.transform.parent);
                    Util.SetSortingLayer(this._getCreature, "EffectUpper");
                }
                if ((processTime >= 0.5f) && (processStep == 1))
                {
                    processStep++;
                    this.OpenPortrait();
                }
                if (processTime >= endTime)
                {
                    break;
                }
                // Waits one smoothed frame time and adds that same amount, so processTime tracks
                // the scheduled waits.
                yield return new WaitForSeconds(Time.smoothDeltaTime);
                processTime += Time.smoothDeltaTime;
            }
            this.CompleteAcquireCreatureDirection();
            this._isCompleteDirection = true;
        }
    }
}
