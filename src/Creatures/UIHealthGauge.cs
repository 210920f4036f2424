/*
 * Draws a unit's health as two stacked bars whose x scale is current HP divided by max HP.
 * SetCharacterHealthBar must run first: it finds the DamageBar, HealthBar and icon children,
 * colors them and sets both bars to the starting ratio. SetGauge then snaps one bar to the new
 * ratio and tweens the other toward it with iTween, ending in OnCompleteSetGauge, which fires the
 * die callback when HP truncates to zero. GaugeAnimation is a coroutine that steps a bar to the
 * ratio by hand instead.
 */
namespace Creatures
{
    using System.Collections;
    using UnityEngine;

    public class UIHealthGauge : MonoBehaviour
    {
        private DieFunction _dieFunc;
        private float _currentHP;
        private float _healthMax;
        /// <summary>
        /// Current HP over max HP, used directly as the bars' x scale; for example 30 of 120 gives
        /// 0.25.
        /// </summary>
        private float _damagePercent;
        private GameObject _damageBar;
        private GameObject _healthBar;
        private UISprite _elementalIcon;
        /// <summary>
        /// Taken from the health bar's original scale. Only x is ever replaced, and y and z come
        /// from here.
        /// </summary>
        private Vector3 _healthBarScale = new Vector3(0f, 0f, 0f);
        private bool _isCallDieFunc;

        public float currentHP
        {
            get
            {
                return this._currentHP;
            }
            set
            {
                this._currentHP = value;
            }
        }

        public bool isCallDieFunc
        {
            get
            {
                return this._isCallDieFunc;
            }
            set
            {
                this._isCallDieFunc = value;
            }
        }

        /// <summary>
        /// Each step moves the bar by smoothDeltaTime / hpGaugeTime, computed once. With a time of
        /// 0.5 and a frame of 0.016 that is 0.032 per 0.01 s wait, so a full bar takes about 31
        /// steps.
        /// </summary>
        private IEnumerator GaugeAnimation(GameObject gaugeBar)
        {
            yield return new WaitForSeconds(GameHandler.direction.hpGaugeDelay);
            bool isContinue = true;
            bool isMinus = false;
            // The direction is fixed once from the bar's starting scale, and the bar is clamped
            // exactly onto the target when it passes it.
            isMinus = (this._damagePercent < gaugeBar.transform.localScale.x) ? true : false;
            float startX = gaugeBar.transform.localScale.x;
            float posX = startX;
            float addX = 0f;
            addX = (1f * Time.smoothDeltaTime) / GameHandler.direction.hpGaugeTime;
            while (isContinue)
            {
                if (isMinus)
                {
                    posX -= addX;
                }
                else
                {
                    posX += addX;
                }
                if (isMinus)
                {
                    if (posX <= this._damagePercent)
                    {
                        posX = this._damagePercent;
                        isContinue = false;
                    }
                }
                else if (posX >= this._damagePercent)
                {
                    posX = this._damagePercent;
                    isContinue = false;
                }
                gaugeBar.transform.localScale = new Vector3(posX, this._healthBarScale.y, this._healthBarScale.z);
                yield return new WaitForSeconds(0.01f);
            }
            // Here HP must be exactly zero, unlike OnCompleteSetGauge, which truncates to an int.
            if ((this._currentHP == 0f) && (this._dieFunc != null))
            {
                this._dieFunc();
            }
            base.StopCoroutine("GaugeAnimation");
        }

        public void OnCompleteSetGauge()
        {
            // The cast truncates, so 0.7 HP already counts as zero and fires the die callback.
            if (((int)this._currentHP) == 0)
            {
                if (this._dieFunc != null)
                {
                    this._dieFunc();
                }
            }
        }

        public void SetCharacterHealthBar(float hp, float maxHP, ElementalType elemental, CreatureType creatureType)
        {
            // Child names must match exactly. The bar references stay null until this runs, and
            // SetGauge draws nothing before then.
            this._damageBar = base.transform.FindChild("DamageBar").gameObject;
            this._healthBar = base.transform.FindChild("HealthBar").gameObject;
            this._healthBarScale = this._healthBar.transform.localScale;
            this._healthBar.GetComponent<UISprite>().color = UIColor.GetHealthGaugeColor(creatureType);
            this._damageBar.GetComponent<UISprite>().color = UIColor.GetHealthGaugeColor(creatureType);
            // The damage bar is drawn at half alpha, so it shows as a faded trailing segment
            // behind the health bar.
            this._damageBar.GetComponent<UISprite>().alpha = 0.5f;
            this._elementalIcon = base.transform.FindChild("icon").GetComponent<UISprite>();
            this._elementalIcon.spriteName = UIFindFileName.GetElementalIconFileName(elemental);
            this._currentHP = hp;
            this._healthMax = maxHP;
            this._damagePercent = this._currentHP / this._healthMax;
            this._damageBar.transform.localScale = new Vector3(this._damagePercent, this._healthBarScale.y, this._healthBarScale.z);
            this._healthBar.transform.localScale = new Vector3(this._damagePercent, this._healthBarScale.y, this._healthBarScale.z);
        }

        public void SetDieFunc(DieFunction func)
        {
            this._dieFunc = func;
        }

        /// <summary>
        /// On a heal, the faded bar jumps to the new ratio and the health bar grows to it after the
        /// delay. On damage, the health bar drops at once and the faded bar shrinks after the
        /// delay. Equal HP takes the damage path.
        /// </summary>
        public void SetGauge(float curHp)
        {
            bool isHeal = false;
            if (this._currentHP < curHp)
            {
                isHeal = true;
            }
            else
            {
                isHeal = false;
            }
            this._currentHP = curHp;
            this._damagePercent = this._currentHP / this._healthMax;
            // HP and the ratio are updated even before setup; only the drawing is skipped.
            if (null == this._healthBar)
            {
                return;
            }
            if (isHeal)
            {
                // Stopping any running tween on the bar being snapped keeps an older tween from
                // overwriting the new scale.
                iTween.Stop(this._damageBar);
                this._damageBar.transform.localScale = new Vector3(this._damagePercent, this._healthBarScale.y, this._healthBarScale.z);
                Hashtable args = new Hashtable();
                args.Add("scale", new Vector3(this._damagePercent, this._healthBarScale.y, this._healthBarScale.z));
                args.Add("time", GameHandler.direction.hpGaugeTime);
                args.Add("delay", GameHandler.direction.hpGaugeDelay);
                args.Add("OnComplete", "OnCompleteSetGauge");
                args.Add("OnCompleteTarget", base.gameObject);
                iTween.ScaleTo(this._healthBar, args);
            }
            else
            {
                iTween.Stop(this._healthBar);
                this._healthBar.transform.localScale = new Vector3(this._damagePercent, this._healthBarScale.y, this._healthBarScale.z);
                Hashtable args = new Hashtable();
                args.Add("scale", new Vector3(this._damagePercent, this._healthBarScale.y, this._healthBarScale.z));
                args.Add("time", GameHandler.direction.hpGaugeTime);
                args.Add("delay", GameHandler.direction.hpGaugeDelay);
                args.Add("OnComplete", "OnCompleteSetGauge");
                args.Add("OnCompleteTarget", base.gameObject);
                iTween.ScaleTo(this._damageBar, args);
            }
        }

        /// <summary>
        /// Clamps current HP to the new max and then redraws. For example, 150 HP with max lowered
        /// to 100 becomes 100 HP, a ratio of 1, drawn through the damage path.
        /// </summary>
        public void UpdateCharacterHealthBarMax(float maxHP)
        {
            this._healthMax = maxHP;
            if (this._currentHP > this._healthMax)
            {
                this._currentHP = this._healthMax;
            }
            this.SetGauge(this._currentHP);
        }

        public delegate void DieFunction();

        public delegate void SyncHp();
    }
}
