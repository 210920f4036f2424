/*
 * Plays the reveal sequence for a batch of gacha results and then hands off to a portrait popup
 * that lists them. OpenDirection stores the result list, opens the popup, instantiates the
 * background prefab and starts the RunBg_01 coroutine. RunBg_01 mutes the BGM and gives each stone
 * the drop image of its creature. It then shows each creature in turn with its name, race, element
 * effect, rarity star and sound. The Done button, the back key or the end of the reveal calls
 * StartEndDirection, which stops RunBg_01 and runs ResultGambleDirection to fade out, clean up,
 * close and open the portrait popup. The active state of _done decides whether the ending may
 * start.
 */
#region using

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

#endregion using

namespace Creatures
{
    public class BigGambleDirectionPopup : PopupBase
    {
        public enum ChildParts
        {
            /// <summary>
            /// Done takes the next enum value, 4; OnInitialize passes both values to GetPart.
            /// </summary>
            Direction = 3,
            Done,
        }

        private GameObject _directionParent;					//Direction Parent
        private UIButton _done;									//연출 끝 -> 결과로 이동

        /// <summary>
        /// Created in OpenDirection from _creatureBg; RunBg_01 reads its children and
        /// ResultGambleDirection destroys it.
        /// </summary>
        private GameObject _creaturebg_01;                      //_creatureBg 1단계 배경

        public GameObject _creatureBg;
        public AudioClip _gacha_enter;                     //가챠 연출 재생 시
        public AudioClip _gacha_summon_01;                 //별이 나타나는 효과음
        public AudioClip _gacha_result_01;                 //3성 체 
        public AudioClip _gacha_result_02;                 //4성 체 
        public AudioClip _gacha_result_03;                 //5성 체 
        
        /// <summary>
        /// The order of this list is the order of the stones, the reveal and the portrait slots;
        /// RunBg_01 reads one entry per stone, so it needs at least 11 entries.
        /// </summary>
        public List<CreatureData> _creatureList;            //가챠 결과로 나온 CreatureData

        public override void OnInitialize()                 //팝업 시작 하면 초기화 하는 함수
        {
            base.transform.GetComponent<BoxCollider>().enabled = true;   //팝업 시작하면 base전체 Collider 를 활성화 시킴

            _directionParent = this.GetPart<GameObject>(ChildParts.Direction);
            _done = this.GetPart<UIButton>(ChildParts.Done);
            // Clearing before adding means a repeated initialize does not stack handlers, so one
            // click calls StartEndDirection once.
            _done.onClick.Clear();
            EventDelegate.Add(_done.onClick, () => StartEndDirection());
            
        }
        
        public void OpenDirection(List<CreatureData> dataList)
        {
            // Stored before the coroutine starts, because RunBg_01 and OpenPortraitPopup both read
            // it.
            _creatureList = dataList;
            
            this.OpenPopup();
            
            //뒤로가기 
            ContentsViewBase._backController.isNotBackKey = true;
            if (null != ContentsViewBase._backController)
                ContentsViewBase._backController.SetBackDelegate(() => StartEndDirection());
            
            //---------------첫번째 연출 
            _creaturebg_01 = NGUITools.AddChild(_directionParent, _creatureBg);
            // Hidden so that StartEndDirection ignores Done and the back key until RunBg_01 shows
            // the button again after its first second.
            _done.gameObject.SetActive(false);
            // Started by name so that StartEndDirection can stop it with
            // StopCoroutine("RunBg_01").
            this.StartCoroutine("RunBg_01");

        }

        public void OpenPortraitPopup()
        {
            PortraitPopup _portraitPopup = (PortraitPopup)PopupBase.GetPopup(PopupUINo.PortraitLargePopup);
     
            _portraitPopup.OpenPopup();
            _portraitPopup.SetPopupLabel("Title_11StreakGacha", "Cont_11StreakGacha");

            // Slot i gets the i-th creature, so the portraits follow the reveal order.
            for(int i=0;i<_creatureList.Count;i++)
            _portraitPopup.SetPortraitFromTable(_creatureList[i].tableIndex,i);
        }

        private IEnumerator RunBg_01()
        {
            AudioSource src = transform.GetComponent<AudioSource>();
            AudioSource bgm_01 = GameObject.Find("BGM").gameObject.transform.GetComponent<AudioSource>();
            // The BGM stays muted for the whole sequence; ResultGambleDirection sets it back to
            // 0.5.
            bgm_01.volume = 0.0f;

            // Child 1 of the background is the parent of each creature's element effect.
            GameObject effLower = _creaturebg_01.transform.GetChild(1).gameObject;
            
            Util.PlaySound(src, _gacha_enter, true);
            //1단계 뒷배경 홈에서 소환하기 클릭 효과
            _creaturebg_01.transform.GetComponent<Animator>().Play("ani_Creature_Bg_02_up_01");

            GameObject creobj = _creaturebg_01.transform.FindChild("Creature_Obj").gameObject;
            GameObject illust = creobj.transform.GetChild(0).gameObject;
            Transform stoneParent = creobj.transform.GetChild(1).transform;
            List<UISprite> stones = new List<UISprite>();
            List<GameObject> stars = new List<GameObject>();
              

            // The prefab layout is fixed: Creature_Obj child 1 holds 11 stone sprites, illust
            // children 0 to 7 are rarity stars, and children 8 and 9 are the name and race labels.
            for(int i=0; i<11;i++)
            {
                stones.Add(stoneParent.GetChild(i).GetComponent<UISprite>());
            }
          
            for (int i = 0; i < 8; i++)
            {
                stars.Add(illust.transform.GetChild(i).gameObject);
            }
            
            UILabel creatureName = illust.transform.GetChild(8).gameObject.transform.GetComponent<UILabel>();
            UILabel creatureTypeName = illust.transform.GetChild(9).gameObject.transform.GetComponent<UILabel>();

            Color colFrom = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            Color colTo = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            // Fades from opaque white to transparent over 1 second, revealing the background.
            Directors.instance.ScreenColorTo(colFrom, colTo, 1, 0);

            //wait for
            yield return new WaitForSeconds(1.0f);
            // From this point Done and the back key can end the sequence early.
            _done.gameObject.SetActive(true);
            Util.PlaySound(src, _gacha_summon_01, true);

            GameObject creature_eff_01 = ResourceLoader.CreatePrefab("EffectCombat/", "eff_creature_gotcha_01", _creaturebg_01.transform);
            creature_eff_01.name = "_gacha_eff_01";
            creature_eff_01.transform.position = new Vector3(0f,111f,0f);

            yield return new WaitForSeconds(2.6f);
            // Stone i shows the drop image of creature i.
            for (int i = 0; i < stones.Count; i++)                                                                       
            {
                stones[i].spriteName = TableCreature.GetDropImgName(_creatureList[i].tableIndex);
            }

            yield return new WaitForSeconds(0.5f);

            // Each pass takes about 2 seconds: 0.5 seconds before the reveal and 1.5 seconds after
            // it.
            for(int i=0;i<_creatureList.Count;i++)
            {
                yield return new WaitForSeconds(0.5f);
                Directors.instance.ScreenColorTo(colFrom, colTo, 0.5f, 0);

                string atlasName = TableCreature.GetIllustAtlasName(_creatureList[i].tableIndex);
                string illustName = TableCreature.GetIllustName(_creatureList[i].tableIndex);
                int rarity = TableCreature.GetRarity(_creatureList[i].tableIndex);
                string creature_name = TableCreature.GetName(_creatureList[i].tableIndex);                              
                string creature_type_name = TableCreature.GetRace(_creatureList[i].tableIndex).ToString();
                creatureName.text = creature_name;
                creatureTypeName.text = Localization.Get(creature_type_name);


                ElementalType type = TableCreature.GetElemental(_creatureList[i].tableIndex);

                Util.ChangeAtlasWithSprite(illust.transform.GetComponent<UISprite>(), TableCreature.GetIllustAtlasName(_creatureList[i].tableIndex), TableCreature.GetIllustName(_creatureList[i].tableIndex));

                if(effLower == null)
                {
                    yield return null;
                }
                if (type == ElementalType.Fire)    //fire
                {
                    GameObject creature_eff_02 = ResourceLoader.CreatePrefab("EffectCombat/", "eff_creature_gotcha_fire", effLower.transform);
                    creature_eff_02.name = "_gacha_eff_02";
                }
                if (type == ElementalType.Water) //water
                {
                    GameObject creature_eff_02 = ResourceLoader.CreatePrefab("EffectCombat/", "eff_creature_gotcha_water", effLower.transform);
                    creature_eff_02.name = "_gacha_eff_02";
                }
                if (type == ElementalType.Forest) //forest
                {
                    GameObject creature_eff_02 = ResourceLoader.CreatePrefab("EffectCombat/", "eff_creature_gotcha_forest", effLower.transform);
                    creature_eff_02.name = "_gacha_eff_02";
                }
                if (type == ElementalType.Light) //light
                {
                    GameObject creature_eff_02 = ResourceLoader.CreatePrefab("EffectCombat/", "eff_creature_gotcha_light", effLower.transform);
                    creature_eff_02.name = "_gacha_eff_02";
                }
                if (type == ElementalType.Dark) //dark
                {
                    GameObject creature_eff_02 = ResourceLoader.CreatePrefab("EffectCombat/", "eff_creature_gotcha_dark", effLower.transform);
                    creature_eff_02.name = "_gacha_eff_02";
                }


                // Rarity is used as a 1-based star index, so rarity 4 lights stars[3]; it must lie
                // in 1 to 8.
                stars[rarity-1].SetActive(true);
                
                // For example, rarity 4 fails the first test, passes rarity < 5 and plays
                // _gacha_result_02.
                if (rarity < 3) //03star
                {
                    Util.PlaySound(src, _gacha_result_01, true);
                }
                else if(rarity < 5)// 04star
                {
                    Util.PlaySound(src, _gacha_result_02, true);
                }
                else//05star - 특수도 비슷하게
                {
                    Util.PlaySound(src, _gacha_result_03, true);
                }
                
                //2단계 뒷배경 애니메이션 초기화
                _creaturebg_01.transform.GetComponent<Animator>().Rebind();
                //2단계 뒷배경 ON 애니메이션
                _creaturebg_01.transform.GetComponent<Animator>().Play("ani_Creature_Bg_02_up_02");

                illust.SetActive(true);                
                illust.transform.GetChild(8).gameObject.SetActive(true);
                illust.transform.GetChild(9).gameObject.SetActive(true);


                //n초후
                yield return new WaitForSeconds(1.5f);  
                // For i from 0 to 9 the illustration, stars, element effect and labels are cleared
                // so the next creature starts blank. The eleventh creature (i = 10) stays on
                // screen until the ending. The effect is found by the name _gacha_eff_02 given
                // above.
                if (i < 10)
                {
                    illust.SetActive(false);
                    for (int k = 0; k < stars.Count; k++)
                    {
                        stars[k].SetActive(false);
                    }
                    Destroy(effLower.transform.FindChild("_gacha_eff_02").gameObject);

                    illust.transform.GetChild(8).gameObject.SetActive(false);
                    illust.transform.GetChild(9).gameObject.SetActive(false);
                }

                _creaturebg_01.transform.GetComponent<Animator>().StopPlayback();
            }
            yield return new WaitForSeconds(1.5f);
            // The natural end also goes through StartEndDirection and passes its guard, because
            // _done is still active.
            StartEndDirection();
        }

        private void StartEndDirection()     //함수 불린 후 팝업 종료
        {
            // _done is inactive before the first second of RunBg_01 and after
            // ResultGambleDirection begins, so early or repeated calls do nothing.
            if (!_done.gameObject.activeSelf) return;

            //뒤로가기 
            if (null != ContentsViewBase._backController)
                ContentsViewBase._backController.SetBackDelegate(null);

            // Unity's StopCoroutine with a string only stops coroutines that were started with a
            // string, which matches how RunBg_01 is started.
            this.StopCoroutine("RunBg_01");       //연출 끝낼경우 기존 연출 종료
            this.StartCoroutine("ResultGambleDirection");
        }
      
        private IEnumerator ResultGambleDirection()      //결과 연출 후 팝업 종료
        {
            // Hidden first so that further clicks or back presses hit the guard in
            // StartEndDirection.
            _done.gameObject.SetActive(false);
            AudioSource bgm_01 = GameObject.Find("BGM").gameObject.transform.GetComponent<AudioSource>();

            Color colFrom = new Color(0.0f, 0.0f, 0.0f, 0.0f);
            Color colTo = new Color(0.0f, 0.0f, 0.0f, 1.0f);

            // The first call fades to black over 0.5 seconds, and the second fades back after a
            // 0.5 second delay, so the screen is fully black at the 0.5 second mark.
            Directors.instance.ScreenColorTo(colFrom, colTo, 0.5f, 0.0f);
            Directors.instance.ScreenColorTo(colTo, colFrom, 0.5f, 0.5f);

            yield return new WaitForSeconds(0.5f);

            // Restored while the screen is black, undoing the mute in RunBg_01.
            bgm_01.volume = 0.5f;

            // Destroying the background also removes the stones, illustration and effects created
            // under it, and the black screen hides this.
            Destroy(_creaturebg_01);
            
            yield return new WaitForSeconds(0.5f);

            // Closing first resets the back-key flag, and then the portrait popup shows all
            // results.
            this.ClosePopup();
            this.OpenPortraitPopup();
        }

        public override void ClosePopup()
        {
            // Undoes the isNotBackKey flag set in OpenDirection, so the back key works normally
            // after the popup closes.
            ContentsViewBase._backController.isNotBackKey = false;
            base.ClosePopup();
        }

    }
}
