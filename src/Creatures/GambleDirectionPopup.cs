/*
 * Plays the reveal sequence for a creature obtained from a draw. OpenDirection stores the draw
 * type and creature, opens the popup and starts RunBg, which instantiates _creatureBg under the
 * Direction part and steps through timed animations, sounds and effects until the done button
 * appears. The repeat button calls RequestGemGamble, which checks the gem balance and buys through
 * PurchaseManager. ResponseBuyShopItem stores the returned creature and runs RunSecond, a shorter
 * reveal that replaces the previous background. The done button, or Escape, runs
 * ResultGambleDirection, which fades out, destroys the background, restores the BGM volume and
 * closes the popup.
 */
using UnityEngine;
using System.Collections;
using System;
using creatures;
using System.Collections.Generic;

namespace Creatures
{
    /// <summary>
    /// 가챠 연출 스크립트
    /// </summary>
    public class GambleDirectionPopup : PopupBase
    {
        #region Enum Parts
        /// <summary>
        /// Keys passed to GetPart to fetch child objects of this popup.
        /// </summary>
        public enum ChildParts
        {
            GemButton = 1,
            Direction = 3,
            Done = 4
        } 
        /// <summary>
        /// Keys into the dictionary that OnInitialize builds from the GemButton part's children.
        /// Discount and Cost must carry a UILabel and ReGambleButton a UIButton.
        /// </summary>
        public enum ButtonParts
        {
            Discount = 1,
            ReGambleButton = 11,
            Cost = 12,
        }
        #endregion
        #region 공통 가챠 연출
        /// <summary>
        /// Parent of the instantiated background. RunSecond empties it before adding a new one, and
        /// ResultGambleDirection takes its child 0 as the background to tear down.
        /// </summary>
        private UnityEngine.GameObject _directionParent;
        /// <summary>
        /// Hidden until a reveal finishes. Its active state also decides whether Update reacts to
        /// Escape.
        /// </summary>
        private UIButton _done;

        /// <summary>
        /// 가챠연출 관련 버튼파츠
        /// </summary>
        private Dictionary<int, GameObject> _gemButtonParts;
        /// <summary>
        /// Container of the repeat-draw controls. It is shown at the end of a reveal and hidden
        /// while a reveal or the ending runs.
        /// </summary>
        private GameObject _gemButtonParent;

        /// <summary>
        /// Repeat-draw button, wired to RequestGemGamble in OnInitialize.
        /// </summary>
        private UIButton _reGemGamble;

        /// <summary>
        /// Shows the productToolTip of continueGemGambleData.
        /// </summary>
        private UILabel _discount;
        /// <summary>
        /// Shows the buyCostAmount of continueGemGambleData.
        /// </summary>
        private UILabel _gemCost;

        /// <summary>
        /// Background prefab. The code expects child 1 as the effect anchor and a "Creature_Obj"
        /// child whose child 0 is the illustration and child 2 the stone sprite. The illustration's
        /// children 0-7 are star objects, 8 the name label and 9 the race label, and the root needs
        /// an Animator.
        /// </summary>
        public GameObject _creatureBg;
        /// <summary>
        /// _gacha_enter opens the first reveal and _gacha_summon_01 opens RunSecond.
        /// </summary>
        public AudioClip _gacha_enter;
        /// <summary>
        /// _gacha_summon_02 plays with the first reveal's effect.
        /// </summary>
        public AudioClip _gacha_summon_01;
        public AudioClip _gacha_summon_02;
        /// <summary>
        /// The result clips are chosen by rarity: _01 for 1-2, _02 for 3-4, _03 for 5-8.
        /// </summary>
        public AudioClip _gacha_result_01;
        public AudioClip _gacha_result_02;
        public AudioClip _gacha_result_03;

        /// <summary>
        /// 가챠 종류구분
        /// </summary>
        private GambleType _gambleType = GambleType.Gem;
        /// <summary>
        /// 가챠할 캐릭터 데이터
        /// </summary>
        private CreatureData _creatureData;


        /// <summary>
        /// Shop row for the sales number TableInitCost.GetContinueGachaGem(1). Only the label texts
        /// come from it; RequestGemGamble reads the cost again from TableShop.
        /// </summary>
        private TableShopData continueGemGambleData = null; // 계속 가챠 데이터

        /// <summary>
        /// Looks up every part this popup uses and wires the done and repeat buttons. OpenDirection
        /// and both reveal coroutines rely on these fields, so this has to run first.
        /// </summary>
        public override void OnInitialize()
        {
            GetComponent<BoxCollider>().enabled = true;

            _directionParent = GetPart<UnityEngine.GameObject>(ChildParts.Direction);
            _done = GetPart<UIButton>(ChildParts.Done);
            // Clearing before adding keeps a repeated initialization from registering
            // StartEndDirection twice.
            _done.onClick.Clear();
            _done.gameObject.SetActive(false);
            EventDelegate.Add(_done.onClick, StartEndDirection);

            continueGemGambleData = TableShop.GetData(TableInitCost.GetContinueGachaGem(1)); // 계속 가챠 데이터 초기화

            _gemButtonParent = GetPart<GameObject>(ChildParts.GemButton);
            // The returned dictionary is indexed directly below, so a missing ButtonParts key
            // throws instead of yielding null.
            _gemButtonParts = UI.GetUIChildList<GameObject>(_gemButtonParent);

            _discount = _gemButtonParts[(int)ButtonParts.Discount].GetComponent<UILabel>();
            _discount.text = continueGemGambleData.productToolTip;

            _gemCost = _gemButtonParts[(int)ButtonParts.Cost].GetComponent<UILabel>();
            _gemCost.text = continueGemGambleData.buyCostAmount.ToString();

            _reGemGamble = _gemButtonParts[(int)ButtonParts.ReGambleButton].GetComponent<UIButton>();

            // Cleared for the same reason as the done button: one RequestGemGamble handler per
            // click.
            _reGemGamble.onClick.Clear();
            EventDelegate.Add(_reGemGamble.onClick, RequestGemGamble);

            // Stays hidden until a reveal reaches its end.
            _gemButtonParent.SetActive(false);
        }
        #endregion

        /// <summary>
        /// Lets Escape close the reveal, but only on the Windows editor and Android. It does
        /// nothing during the tutorial and while the done button is inactive.
        /// </summary>
        private void Update()
        {
            if (MonoSingleton<TutorialHandler>.instance.isOpenGambleDirection)
            {
                return;
            }

            // _done is inactive during a reveal and after ResultGambleDirection starts. This check
            // therefore keeps Escape from starting the ending early or twice.
            if (!_done.gameObject.activeSelf)
            {
                return;
            }

            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.Android)
            {
                if (Input.GetKeyUp(KeyCode.Escape))
                {
                    StartEndDirection();
                }
            }
        }

        /// <summary>
        /// 클라 보석가챠 요청
        /// </summary>
        public void RequestGemGamble()
        {
            // 데이터
            int salesNo = TableInitCost.GetContinueGachaGem(1);

            //  보석 모자람
            if (TableShop.GetBuyCostAmount(salesNo) > GSingleton<StorageUser>.instance.gem)
            {
                // Runs when the cost exceeds the gem balance, e.g. cost 300 with 250 gems. With
                // exactly 300 gems the purchase proceeds. Confirming this caution popup leads to
                // EnterChargeShop.
                GlobalSystemPopup.OpenPopup();
                GlobalSystemPopup.SetPopup("Title_Caution", "Cont_NotEnoughGem", true);
                GlobalSystemPopup.SetConfirmationFunc(EnterChargeShop);
                return;
            }

            // Nothing changes locally until the server answers through ResponseBuyShopItem.
            GSingleton<PurchaseManager>.instance.Buy(salesNo, ResponseBuyShopItem);
        }

        /// <summary>
        /// 가챠 연출 시작
        /// </summary>
        /// <param name="type">가챠종류</param>
        /// <param name="data">가챠한 캐릭터 데이터</param>
        /// <param name="isRetry">계속 가챠</param>
        public void OpenDirection(GambleType type, CreatureData data, bool isRetry = true)
        {
            // RunBg reads these fields across its waits, so they must be set before the coroutine
            // starts.
            _creatureData = data;
            _gambleType = type;

            OpenPopup(false);            
            // Stays set while the popup is open and is cleared only in ClosePopup.
            ContentsViewBase._backController.isNotBackKey = true;

            // A CP draw hides the price, discount and repeat button; every other type shows them.
            // The container _gemButtonParent itself is switched on later, at the end of RunBg.
            if (_gambleType == GambleType.CP)
            {
                _reGemGamble.gameObject.SetActive(false);
                _gemCost.gameObject.SetActive(false);
                _discount.gameObject.SetActive(false);
            }
            else
            {
                _reGemGamble.gameObject.SetActive(true);
                _gemCost.gameObject.SetActive(true);
                _discount.gameObject.SetActive(true);
            }

            // The tutorial overrides the type check and hides the repeat controls for any draw
            // type.
            if (MonoSingleton<TutorialHandler>.instance.isOpenGambleDirection == true)
            {
                _reGemGamble.gameObject.SetActive(false);
                _gemCost.gameObject.SetActive(false);
                _discount.gameObject.SetActive(false);
                MonoSingleton<TutorialHandler>.instance.HideDirect();
            }

            StartCoroutine(RunBg());
        }

		/// <summary>
		/// 가챠 연출
		/// </summary>
		/// <returns>가챠 연출</returns>
		IEnumerator RunBg()        
        {
            // Opaque white fading to transparent over one second gives a flash at the start.
            Color colFrom = new Color(1f, 1f, 1f, 1f);
            Color colTo = new Color(1f, 1f, 1f, 0f);

			MonoSingleton<Directors>.instance.ScreenColorTo(colFrom, colTo, 1f);

            // The BGM is found by object name and muted for the whole reveal.
            // ResultGambleDirection sets it back to a fixed 0.5, not to its earlier volume.
            AudioSource bgm_01 = GameObject.Find("BGM").gameObject.transform.GetComponent<AudioSource>();
            bgm_01.volume = 0f;
            AudioSource p_audio = this.transform.GetComponent<AudioSource>();

            GameObject creaturebg_01 = _directionParent.AddChild(_creatureBg);
            creaturebg_01.name = "creaturebg_001";

            // Elemental effects are parented here later in the sequence.
            GameObject effLower = creaturebg_01.transform.GetChild(1).gameObject;

            Util.PlaySound(p_audio, _gacha_enter);
            creaturebg_01.transform.GetComponent<Animator>().Play("ani_Creature_Bg_up_01");
            // Waits total 1 + 1 + 2.6 + 1 + 1 + 2 = 8.6 seconds before the done button appears.
            yield return new WaitForSeconds(1.0f);

            // Children are reached by index, so reordering the prefab's children changes which
            // object plays which role.
            GameObject illust = creaturebg_01.transform.Find("Creature_Obj").gameObject.transform.GetChild(0).gameObject;
            GameObject stone = creaturebg_01.transform.Find("Creature_Obj").gameObject.transform.GetChild(2).gameObject;
            GameObject star_01 = illust.transform.GetChild(0).gameObject;
            GameObject star_02 = illust.transform.GetChild(1).gameObject;
            GameObject star_03 = illust.transform.GetChild(2).gameObject;
            GameObject star_04 = illust.transform.GetChild(3).gameObject;
            GameObject star_05 = illust.transform.GetChild(4).gameObject;
            GameObject star_06 = illust.transform.GetChild(5).gameObject;
            GameObject star_07 = illust.transform.GetChild(6).gameObject;
            GameObject star_08 = illust.transform.GetChild(7).gameObject;

            ///
            ///=== 가챠 정보 노출
            ///
            UILabel c_name = illust.transform.GetChild(8).gameObject.transform.GetComponent<UILabel>();
            UILabel ctype_name = illust.transform.GetChild(9).gameObject.transform.GetComponent<UILabel>();
            // The labels are filled now, but their objects are switched on only at the end, after
            // the stars.
            string creature_name = TableCreature.GetName(_creatureData.tableIndex); // 뽑힌 캐릭터 이름
            string creature_type_name = TableCreature.GetRace(_creatureData.tableIndex).ToString(); // 뽑힌 캐릭터 속성 이름
            c_name.text = creature_name;
            ctype_name.text = creature_type_name;

            // Only rarities 1 to 8 map to a star. Any other value shows no star and plays no
            // result sound.
            int rarity = TableCreature.GetRarity(_creatureData.tableIndex);

            yield return new WaitForSeconds(1f);

            Util.PlaySound(p_audio, _gacha_summon_02);

            GameObject creature_eff_01 = ResourceLoader.CreatePrefab("EffectCombat/", "eff_creature_gotcha_01", creaturebg_01.transform);
            // Set after parenting, so this position overrides where the prefab was placed.
            creature_eff_01.transform.position = new Vector3(0f, 111f, 0f);

            yield return new WaitForSeconds(2.6f);

            // The stone and illustration sprites are swapped only after the summon effect has
            // played for 2.6 seconds.
            stone.transform.GetComponent<UISprite>().spriteName = TableCreature.GetDropImgName(_creatureData.tableIndex);
            string atlasName = TableCreature.GetIllustAtlasName(_creatureData.tableIndex);
            string illustName = TableCreature.GetIllustName(_creatureData.tableIndex);
            Util.ChangeAtlasWithSprite(illust.transform.GetComponent<UISprite>(), atlasName, illustName);
            yield return new WaitForSeconds(1f);

            // A second white flash comes just before the creature appears.
            MonoSingleton<Directors>.instance.ScreenColorTo(colFrom, colTo, 1f);

            yield return new WaitForSeconds(1f);
            creaturebg_01.transform.GetComponent<Animator>().Play("ani_Creature_Bg_up_02");
            illust.SetActive(true);
        

            // Each of the five elements spawns its matching effect under effLower, named
            // "_gacha_eff_02". Any other element spawns nothing.
            ElementalType type = TableCreature.GetElemental(_creatureData.tableIndex);
            if (type == ElementalType.Fire)
            {
                GameObject creature_eff_02 = ResourceLoader.CreatePrefab("EffectCombat/", "eff_creature_gotcha_fire", effLower.transform);
                creature_eff_02.name = "_gacha_eff_02";

            }
            if (type == ElementalType.Water)
            {
                GameObject creature_eff_02 = ResourceLoader.CreatePrefab("EffectCombat/", "eff_creature_gotcha_water", effLower.transform);
                creature_eff_02.name = "_gacha_eff_02";

            }
            if (type == ElementalType.Forest)
            {
                GameObject creature_eff_02 = ResourceLoader.CreatePrefab("EffectCombat/", "eff_creature_gotcha_forest", effLower.transform);
                creature_eff_02.name = "_gacha_eff_02";

            }
            if (type == ElementalType.Light)
            {
                GameObject creature_eff_02 = ResourceLoader.CreatePrefab("EffectCombat/", "eff_creature_gotcha_light", effLower.transform);
                creature_eff_02.name = "_gacha_eff_02";

            }
            if (type == ElementalType.Dark)
            {
                GameObject creature_eff_02 = ResourceLoader.CreatePrefab("EffectCombat/", "eff_creature_gotcha_dark", effLower.transform);
                creature_eff_02.name = "_gacha_eff_02";

            }

            // The star index is rarity minus one. For example, rarity 4 switches on star_04 (child
            // 3) and plays _gacha_result_02.
            if (rarity == 1)
            {
                star_01.SetActive(true);
                Util.PlaySound(p_audio, _gacha_result_01);
            }
            if (rarity == 2)
            {
                star_02.SetActive(true);
                Util.PlaySound(p_audio, _gacha_result_01);
            }
            if (rarity == 3)
            {
                star_03.SetActive(true);
                Util.PlaySound(p_audio, _gacha_result_02);
            }
            if (rarity == 4)
            {
                star_04.SetActive(true);
                Util.PlaySound(p_audio, _gacha_result_02);
            }
            if (rarity == 5)
            {
                star_05.SetActive(true);
                Util.PlaySound(p_audio, _gacha_result_03);
            }
            if (rarity == 6)
            {
                star_06.SetActive(true);
                Util.PlaySound(p_audio, _gacha_result_03);
            }
            if (rarity == 7)
            {
                star_07.SetActive(true);
                Util.PlaySound(p_audio, _gacha_result_03);
            }
            if (rarity == 8)
            {
                star_08.SetActive(true);
                Util.PlaySound(p_audio, _gacha_result_03);
            }
            illust.transform.GetChild(8).gameObject.SetActive(true);
            illust.transform.GetChild(9).gameObject.SetActive(true);

            yield return new WaitForSeconds(2f);

            // The repeat controls stay hidden during the tutorial, but the done button is always
            // shown.
            if (!MonoSingleton<TutorialHandler>.instance.isOpenGambleDirection)
            {
                _gemButtonParent.SetActive(true);
            }
            _done.gameObject.SetActive(true);
        }

        /// <summary>
        /// 가챠 연출 재시작
        /// </summary>
        /// <param name="type">가챠 종류</param>
        /// <param name="data">연출할 캐릭터 데이터</param>
        void SecondGambleDirect(GambleType type, CreatureData data)
        {
            // Keeps the draw type from the first reveal as passed in by ResponseBuyShopItem.
            _creatureData = data;
            _gambleType = type;

            StartCoroutine(RunSecond());
        }

        /// <summary>
        /// 실제 가챠 연출 재시작
        /// 가챠 연출 참조.
        /// </summary>
        /// <returns></returns>
        IEnumerator RunSecond()
        {
            // Shortened reveal for a repeated draw: a flash, a new background filled at once, then
            // about 3 seconds of waits before the buttons return. The BGM is not touched, so it
            // stays muted from RunBg.
            Color colFrom = new Color(1f, 1f, 1f, 1f);
            Color colTo = new Color(1f, 1f, 1f, 0f);

            MonoSingleton<Directors>.instance.ScreenColorTo(colFrom, colTo, 1f);

            // Hiding both buttons first keeps another purchase or the ending from starting
            // mid-reveal. It also disables Escape through Update's check.
            _gemButtonParent.SetActive(false);
            _done.gameObject.SetActive(false);

            AudioSource p_audio = this.transform.GetComponent<AudioSource>();
            Util.PlaySound(p_audio, _gacha_summon_01);

            // Removes the previous background before adding the new one, because
            // ResultGambleDirection treats child 0 as the background to destroy.
            UI.RemoveAllChildObject(_directionParent);
            GameObject creaturebg_01 = _directionParent.AddChild(_creatureBg);
            creaturebg_01.name = "creaturebg_001";

            int rarity = TableCreature.GetRarity(_creatureData.tableIndex);

            GameObject illust = creaturebg_01.transform.Find("Creature_Obj").gameObject.transform.GetChild(0).gameObject;
            GameObject stone = creaturebg_01.transform.Find("Creature_Obj").gameObject.transform.GetChild(2).gameObject;
            GameObject star_01 = illust.transform.GetChild(0).gameObject;
            GameObject star_02 = illust.transform.GetChild(1).gameObject;
            GameObject star_03 = illust.transform.GetChild(2).gameObject;
            GameObject star_04 = illust.transform.GetChild(3).gameObject;
            GameObject star_05 = illust.transform.GetChild(4).gameObject;
            GameObject star_06 = illust.transform.GetChild(5).gameObject;
            GameObject star_07 = illust.transform.GetChild(6).gameObject;
            GameObject star_08 = illust.transform.GetChild(7).gameObject;
            GameObject effLower = creaturebg_01.transform.GetChild(1).gameObject;

            ///
            ///=== 가챠 정보 노출
            ///
            UILabel c_name = illust.transform.GetChild(8).gameObject.transform.GetComponent<UILabel>();
            UILabel ctype_name = illust.transform.GetChild(9).gameObject.transform.GetComponent<UILabel>();
            string creature_name = TableCreature.GetName(_creatureData.tableIndex); // 뽑힌 캐릭터 이름
            string creature_type_name = TableCreature.GetRace(_creatureData.tableIndex).ToString(); // 뽑힌 캐릭터 속성 이름
            

            stone.transform.GetComponent<UISprite>().spriteName = TableCreature.GetDropImgName(_creatureData.tableIndex);
            Util.ChangeAtlasWithSprite(illust.GetComponent<UISprite>(), TableCreature.GetIllustAtlasName(_creatureData.tableIndex), TableCreature.GetIllustName(_creatureData.tableIndex));

            c_name.text = creature_name;
            ctype_name.text = creature_type_name;

            // Plays ani_Creature_Bg_up_03 where RunBg played up_01, then joins RunBg's final steps
            // after one second.
            creaturebg_01.transform.GetComponent<Animator>().Play("ani_Creature_Bg_up_03");
            yield return new WaitForSeconds(1f);

            creaturebg_01.transform.GetComponent<Animator>().Play("ani_Creature_Bg_up_02");
            illust.SetActive(true);

            ElementalType type = TableCreature.GetElemental(_creatureData.tableIndex);
            if (type == ElementalType.Fire)
            {
                GameObject creature_eff_02 = ResourceLoader.CreatePrefab("EffectCombat/", "eff_creature_gotcha_fire", effLower.transform);
                creature_eff_02.name = "_gacha_eff_02";

            }
            if (type == ElementalType.Water)
            {
                GameObject creature_eff_02 = ResourceLoader.CreatePrefab("EffectCombat/", "eff_creature_gotcha_water", effLower.transform);
                creature_eff_02.name = "_gacha_eff_02";

            }
            if (type == ElementalType.Forest)
            {
                GameObject creature_eff_02 = ResourceLoader.CreatePrefab("EffectCombat/", "eff_creature_gotcha_forest", effLower.transform);
                creature_eff_02.name = "_gacha_eff_02";

            }
            if (type == ElementalType.Light)
            {
                GameObject creature_eff_02 = ResourceLoader.CreatePrefab("EffectCombat/", "eff_creature_gotcha_light", effLower.transform);
                creature_eff_02.name = "_gacha_eff_02";

            }
            if (type == ElementalType.Dark)
            {
                GameObject creature_eff_02 = ResourceLoader.CreatePrefab("EffectCombat/", "eff_creature_gotcha_dark", effLower.transform);
                creature_eff_02.name = "_gacha_eff_02";

            }

            if (rarity == 1)
            {
                star_01.SetActive(true);
                Util.PlaySound(p_audio, _gacha_result_01);
            }
            if (rarity == 2)
            {
                star_02.SetActive(true);
                Util.PlaySound(p_audio, _gacha_result_01);
            }
            if (rarity == 3)
            {
                star_03.SetActive(true);
                Util.PlaySound(p_audio, _gacha_result_02);
            }
            if (rarity == 4)
            {
                star_04.SetActive(true);
                Util.PlaySound(p_audio, _gacha_result_02);
            }
            if (rarity == 5)
            {
                star_05.SetActive(true);
                Util.PlaySound(p_audio, _gacha_result_03);
            }
            if (rarity == 6)
            {
                star_06.SetActive(true);
                Util.PlaySound(p_audio, _gacha_result_03);
            }
            if (rarity == 7)
            {
                star_07.SetActive(true);
                Util.PlaySound(p_audio, _gacha_result_03);
            }
            if (rarity == 8)
            {
                star_08.SetActive(true);
                Util.PlaySound(p_audio, _gacha_result_03);
            }
            illust.transform.GetChild(8).gameObject.SetActive(true);
            illust.transform.GetChild(9).gameObject.SetActive(true);

            yield return new WaitForSeconds(2f);
            // Unlike RunBg, this shows the repeat controls without checking the tutorial flag.
            _gemButtonParent.SetActive(true);
            _done.gameObject.SetActive(true);
        }

        /// <summary>
        /// 상점 보석 코드 요청
        /// </summary>
        private void EnterChargeShop()
        {
            // Starts the ending sequence, which closes the popup about a second later. The shop
            // view opens immediately on the Charge category.
            StartEndDirection();
            ShopItemListViewer _shopItemListViewer = ContentsViewBase.GetView<ShopItemListViewer>(ViewNo.ShopItemListViewer);
            _shopItemListViewer.OpenView();
            _shopItemListViewer.OpenSecondListViewer(ShopCategory.Charge);
        }

        /// <summary>
        /// 끝내기
        /// </summary>
        private void StartEndDirection()
        {
            StartCoroutine(ResultGambleDirection());
        }

        /// <summary>
        /// 끝내기 실제 본체
        /// </summary>
        /// <returns></returns>
        IEnumerator ResultGambleDirection()
        {
            // Hiding the done button first also stops Update from starting this coroutine a second
            // time.
            _gemButtonParent.SetActive(false);
            _done.gameObject.SetActive(false);            

            UnityEngine.GameObject _directionParent = this.GetPart<UnityEngine.GameObject>(ChildParts.Direction);

            AudioSource bgm_01 = GameObject.Find("BGM").gameObject.transform.GetComponent<AudioSource>();
            AudioSource p_audio = this.transform.GetComponent<AudioSource>();
            // Assumes the background is child 0 of the Direction part.
            GameObject creaturebg_01 = _directionParent.transform.GetChild(0).gameObject;
            GameObject illust = creaturebg_01.transform.Find("Creature_Obj").gameObject.transform.GetChild(0).gameObject;

            // Fades transparent black to opaque over 0.5 s and hides the illustration at 0.1 s. At
            // 0.5 s it restores the BGM, destroys the background and fades back. After another 0.5
            // s it collects garbage and closes, about 1 second in all.
            Color colFrom = new Color(0f, 0f, 0f, 0f);
            Color colTo = new Color(0f, 0f, 0f, 1f);

			MonoSingleton<Directors>.instance.ScreenColorTo(colFrom, colTo, 0.5f);

            yield return new WaitForSeconds(0.1f);

            illust.SetActive(false);

            yield return new WaitForSeconds(0.4f);
            bgm_01.volume = 0.5f;
            Destroy(creaturebg_01);
            MonoSingleton<Directors>.instance.ScreenColorTo(colTo, colFrom, 0.5f);

            yield return new WaitForSeconds(0.5f);

            // 묘하게 귀찮아서 끝나면 가비지컬렉터 바로 호출함
            GC.Collect();

            // Runs this class's ClosePopup, which also clears the tutorial flag and the back-key
            // block.
            ClosePopup();
        }



        /// <summary>
        /// 서버 응답 처리 코드
        /// </summary>
        /// <param name="msg"></param>
        void ResponseBuyShopItem(Response msg)
        {
            // PurchaseManager is shared, so any purchase other than the continue-draw item is
            // ignored here.
            if (GSingleton<PurchaseManager>.instance.lastPurchaseItemNo != TableInitCost.GetContinueGachaGem(1))
            {
                return;
            }

            creatures.Creature new_gem_creature;
            CreatureData test;

            // Only the first reward is used, so msg.rewards must contain at least one entry.
            new_gem_creature = msg.rewards[0].creature;
            // The CreatureData returned by AddCreature is what the repeated reveal displays.
            test = GSingleton<StorageUser>.instance.AddCreature(new_gem_creature.creature_id, new_gem_creature.creature_data_id, new_gem_creature.level, new_gem_creature.exp, new_gem_creature.skill_level, 0, 0);            

            // The balance is replaced with the server's value rather than reduced locally by the
            // cost.
            GSingleton<StorageUser>.instance.gem = msg.server_gem;

            SecondGambleDirect(_gambleType, test);
            // Updates the top bar's gem display after the balance change above.
            ContentsViewBase._topUserInfo.RefreshSingleData(ItemType.Gem);
        }

        /// <summary>
        /// 가챠 연출 종료 실제 코드
        /// </summary>
        public override void ClosePopup()
        {
            // Clearing the flag lets later reveals show the repeat controls and makes Escape work
            // in Update again.
            if (MonoSingleton<TutorialHandler>.instance.isOpenGambleDirection)
            {
                MonoSingleton<TutorialHandler>.instance.isOpenGambleDirection = false;
            }

            // Undoes the back-key block set in OpenDirection before the base close runs.
            ContentsViewBase._backController.isNotBackKey = false;
            base.ClosePopup();
        }


    }
}
