/*
 * Static helpers that play UI motion, using NGUI TweenScale and TweenPosition or iTween on given
 * objects. It also holds coroutines that build animated popups (rank up, league change,
 * achievement, tutorial reward, max level) under a parent. Each popup coroutine follows the same
 * pattern: instantiate a prefab, find child widgets by index through UI.GetUIChildList, and fill
 * them from tables. The prefab's close UIButton stays disabled while the waits run and is enabled
 * at the end. The child indices depend on each prefab's hierarchy, so reordering a prefab's
 * children changes what the lookups return. The coroutines run only when a MonoBehaviour starts
 * them with StartCoroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Creatures
{
    public static class UIDirectionHandler
    {
        #region Color
        public static Color32 GetPortraitMaxLevelColor()
        { 
            return new Color32(170, 220, 20, 255);
        }
        public static Color32 GetPortraitLevelColor()
        {        
            return new Color32(254, 196, 66, 255);
        }
        #endregion

        #region Scene And Content direction
        public static void MainViewCreatureRotationDirection(GameObject target)
        {
            // iTween.RotateBy takes its amount in full turns, so 0.25 on Y is a quarter turn (90
            // degrees) over 2 seconds, added to the current rotation.
            iTween.RotateBy(target, Vector3.up * 0.25f, 2);
        }

        public static void ListViewerDirection(List<SimpleInfoBase> list)
        {
            int i = 0;
            foreach ( SimpleInfoBase _spBase in list ) {
                // Each item is flattened to scale (1, 0.01, 0) and grows back to (1, 1, 1) over
                // 0.15 s, staggered by 0.02 s. Items 0, 1 and 2 start after 0.05, 0.07 and 0.09 s.
                _spBase.transform.localScale = Vector3.right * 1.0f + Vector3.up * 0.01f;
                TweenScale _tweenScale = TweenScale.Begin(_spBase.gameObject, 0.15f, Vector3.one);
                _tweenScale.delay = 0.05f + ( i * 0.02f );
                _tweenScale.method = UITweener.Method.EaseInOut;
                ++i;
            }
        }

        public static void ChattingOpenDirection(GameObject chatView)
        {
            // Slides the chat view to its local origin in 0.2 s. ChattingCloseDirection moves it
            // to 1000 units below the origin in 0.15 s.
            TweenPosition _tween = TweenPosition.Begin(chatView, 0.2f, Vector3.zero);
            _tween.method = UITweener.Method.EaseInOut;       
        }
        public static void ChattingCloseDirection(GameObject chatView)
        {
            TweenPosition _tween = TweenPosition.Begin(chatView, 0.15f, Vector3.up * ( -1000f ));
            _tween.method = UITweener.Method.EaseInOut;    
        }
        public static void ChatMessageDiretion(Transform trs)
        {
            // The same pop-in used for list items, applied to a single message with no delay.
            trs.localScale = Vector3.right * 1.0f + Vector3.up * 0.01f;
            TweenScale _tween = TweenScale.Begin(trs.gameObject, 0.15f, Vector3.one);
            _tween.method = UITweener.Method.EaseInOut;
        }

        public static void OpenDeckView(GameObject parent)
        {
            // Moves the parent to local (0, -130, 0). OpenInvenView returns it to the origin, and
            // both take 0.3 s.
            TweenPosition _tween = TweenPosition.Begin(parent, 0.3f, Vector3.down * 130f);
            _tween.method = UITweener.Method.EaseOut;
        }

        public static void OpenInvenView(GameObject parent)
        {
            TweenPosition _tween = TweenPosition.Begin(parent, 0.3f, Vector3.zero);
            _tween.method = UITweener.Method.EaseIn;
        }

        public static void RegionListViewerDirection<T>(List<T> list) where T : UnityEngine.Component
        {

        }

        public static void DungeonListViewerDirection<T>(List<T> list) where T : UnityEngine.Component
        {
            // Reverses the caller's list in place before animating. The last item pops in first,
            // and the caller sees the reversed order afterwards.
            list.Reverse();
            int i = 0;
            foreach ( T _spBase in list ) {
                _spBase.transform.localScale = Vector3.right * 1.0f + Vector3.up * 0.01f;
                TweenScale _tweenScale = TweenScale.Begin(_spBase.gameObject, 0.15f, Vector3.one);
                // The first item has no delay, and each later item waits another 0.06 s (0, 0.06,
                // 0.12 and so on).
                _tweenScale.delay =  i * 0.06f;
                _tweenScale.method = UITweener.Method.EaseInOut;
                ++i;
            }
        }
        #endregion

        #region Ingame Content directions
        public static void APBPDirection(UISprite gage, ItemType type)
        {
            if (type == ItemType.Ap)
            {
            }
            else if (type == ItemType.Bp)
            {
            }
        }
        public static void TopUserInfoGoodsDirection(UISprite icon)
        {
            // Two pulses on the icon, each going up to 1.2 and back in 0.2 s. The delays of 0,
            // 0.2, 0.4 and 0.6 run the four tweens back to back over 0.8 s. Z stays at 1.
            iTween.ScaleTo(icon.gameObject, iTween.Hash("scale", new Vector3(1.2f, 1.2f, 1f), "time", 0.2f, "easeType", iTween.EaseType.easeOutQuad));
            iTween.ScaleTo(icon.gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.2f, "easeType", iTween.EaseType.easeInQuad, "delay", 0.2f));

            iTween.ScaleTo(icon.gameObject, iTween.Hash("scale", new Vector3(1.2f, 1.2f, 1f), "time", 0.2f, "easeType", iTween.EaseType.easeOutQuad, "delay", 0.4f));
            iTween.ScaleTo(icon.gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.2f, "easeType", iTween.EaseType.easeInQuad, "delay", 0.6f));
        }
        #endregion

        #region ui object direction
        public static void PortraitTouchDirection(SlotBase slot)
        {
            // isAnimation stops repeated taps from stacking pulses. This method only sets the
            // flag. ResetIsAnimation on the slot's object is named as the completion callback of
            // the second tween.
            if (!slot.isAnimation)
            {
                slot.isAnimation = true;
                // Both target scales are built from the scale read at this moment. The slot grows
                // by 0.1 on x and y, then returns to this starting scale.
                iTween.ScaleTo(slot.gameObject, iTween.Hash("scale", new Vector3(slot.transform.localScale.x + 0.1f, slot.transform.localScale.y + 0.1f, 1f), "time", 0.2f, "easeType", iTween.EaseType.easeOutQuad));
                iTween.ScaleTo(slot.gameObject, iTween.Hash("scale", new Vector3(slot.transform.localScale.x, slot.transform.localScale.y, 1f), "time", 0.2f, "easeType", iTween.EaseType.easeInQuad, "delay", 0.2f, "OnComplete", "ResetIsAnimation", "OnCompleteTarget", slot.gameObject));
            }
        }
        public static void PortraitCreateDirection(params UIWidget[] objectList)
        {
            
        }
        #endregion

        #region PopUp direction - Popup is inside AniPopUp Director
        //RankUp
        public static IEnumerator RankUpDirection( Transform parent, int rank )        
        {
            // All values for the new rank and for the previous rank (rank - 1) are read from
            // TableUserRank before the first wait.
            string strNewAp = TableUserRank.GetMaxAp(rank).ToString();
            string strNewBp = TableUserRank.GetMaxBp(rank).ToString();
            string strNewCost = TableUserRank.GetMaxCost(rank).ToString();

            string strOldAp = TableUserRank.GetMaxAp(rank - 1).ToString();
            string strOldBp = TableUserRank.GetMaxBp(rank - 1).ToString();
            string strOldCost = TableUserRank.GetMaxCost(rank - 1).ToString();
           
            yield return new WaitForSeconds(0.5f);

            GameObject RankUpPre = ResourceLoader.CreatePrefab("UI/AniPopup/RankUpPopup", parent);
            // The first Animator in the popup is the root for every later index lookup.
            Animator RankUpAni = UI.GetUIChildList<Animator>(RankUpPre)[0];

            UIButton closeButton = RankUpPre.GetComponent<UIButton>();
            // The prefab's root UIButton is its close control. It stays disabled until the waits
            // below finish, 2.6 s after the coroutine starts (0.5 + 0.1 + 2).
            closeButton.enabled = false;

            // UILabel indices under the animator: 0 is the top rank number, 1 to 4 are the new
            // rank text, AP, BP and cost, and 5 to 8 are the same values for the previous rank.
            UILabel topRank = UI.GetUIChildList<UILabel>(RankUpAni.gameObject)[0];
            topRank.text = rank.ToString();

            UILabel newRank = UI.GetUIChildList<UILabel>(RankUpAni.gameObject)[1];
            newRank.text = Util.StringFormat(new[] { Localization.Get("RANK"), " ", rank.ToString() });
            UILabel newAp = UI.GetUIChildList<UILabel>(RankUpAni.gameObject)[2];
            newAp.text = strNewAp;
            UILabel newBp = UI.GetUIChildList<UILabel>(RankUpAni.gameObject)[3];
            newBp.text = strNewBp;
            UILabel newCost = UI.GetUIChildList<UILabel>(RankUpAni.gameObject)[4];
            newCost.text = strNewCost;

            UILabel oldRank = UI.GetUIChildList<UILabel>(RankUpAni.gameObject)[5];
            oldRank.text = Util.StringFormat(new[] { Localization.Get("RANK"), " ", ( rank - 1 ).ToString() });
            UILabel oldAp = UI.GetUIChildList<UILabel>(RankUpAni.gameObject)[6];
            oldAp.text = strOldAp;
            UILabel oldBp = UI.GetUIChildList<UILabel>(RankUpAni.gameObject)[7];
            oldBp.text = strOldBp;
            UILabel oldCost = UI.GetUIChildList<UILabel>(RankUpAni.gameObject)[8];
            oldCost.text = strOldCost;

            yield return new WaitForSeconds(0.1f);
            yield return new WaitForSeconds(2f);

            closeButton.enabled = true;

            // Waits one more frame before the coroutine ends.
            yield return 0;
        }

        // League Up
        public static IEnumerator LeagueUpDirection(Transform parent, int prevLeague, int curLeague, bool isUp)
        {
            // The bonus rewards come from the league being entered (curLeague), while the icons
            // shown first belong to prevLeague.
            string addedGoldReward = TableLeague.GetBonusRewardGold(curLeague).ToString();
            string addedCpReward = TableLeague.GetBonusRewardCp(curLeague).ToString();

            yield return new WaitForSeconds(0.5f);

            GameObject leagueUpPrefab = null;

            // isUp only chooses the prefab. Both popups are then filled the same way, so both need
            // the same child layout.
            if (isUp)
            {
                leagueUpPrefab = ResourceLoader.CreatePrefab("UI/AniPopup/LeagueUpPopup", parent);
            }
            else
            {
                leagueUpPrefab = ResourceLoader.CreatePrefab("UI/AniPopup/LeagueDownPopup", parent);
            }
            
            Animator LeagueUpAni = UI.GetUIChildList<Animator>(leagueUpPrefab)[0];

            UIButton closeButton = leagueUpPrefab.GetComponent<UIButton>();
            closeButton.enabled = false;

            UISprite leagueUpIcon = UI.GetUIChildList<UISprite>(LeagueUpAni.gameObject)[0];
            UISprite leagueUpTier = UI.GetUIChildList<UISprite>(LeagueUpAni.gameObject)[1];
            UISprite leagueUpText = UI.GetUIChildList<UISprite>(LeagueUpAni.gameObject)[2];
            // Child 3 is the background object that holds the gold and CP labels at indices 0 and
            // 1.
            GameObject popupBg = UI.GetUIChildList<GameObject>(LeagueUpAni.gameObject)[3];
            UILabel labelGold = UI.GetUIChildList<UILabel>(popupBg)[0];
            UILabel labelCp = UI.GetUIChildList<UILabel>(popupBg)[1];

            labelGold.text = "+" + addedGoldReward;
            labelCp.text = "+" + addedCpReward;
            leagueUpIcon.spriteName = TableLeague.GetIconName(prevLeague);
            leagueUpTier.spriteName = TableLeague.GetIconTierName(prevLeague);
            // The text sprite is first set through ChangeImageTextPvPAtlas. The later swap changes
            // only spriteName, so the curLeague text sprite has to be in the same atlas.
            Util.ChangeImageTextPvPAtlas(leagueUpText, "Laubched_ImageText_PVP", "img_text_league_" + TableLeague.GetName(prevLeague).ToLower()); 
            // Resizes the sprite to its native size. This is repeated after each swap.
            leagueUpText.MakePixelPerfect();

            yield return new WaitForSeconds(0.1f);
            yield return new WaitForSeconds(1.5f);

            // The previous league shows for 1.6 s after the popup appears, then the icon, tier and
            // text swap to curLeague. The close button is enabled 1 s later, 3.1 s after the
            // coroutine started.
            leagueUpIcon.spriteName = TableLeague.GetIconName(curLeague);
            leagueUpTier.spriteName = TableLeague.GetIconTierName(curLeague);

            leagueUpText.spriteName = "img_text_league_"+TableLeague.GetName(curLeague).ToLower(); 

            leagueUpText.MakePixelPerfect();
            yield return new WaitForSeconds(1f);

            closeButton.enabled = true;

            yield return 0;
        }

        //Achievement Clear
        public static IEnumerator AchievementDirection( Transform parent, int achievementTableNo )
        {
            // Unlike the other popups, this one is created at once with no initial wait.
            GameObject achievementPre = ResourceLoader.CreatePrefab("UI/AniPopup/AchievementPopup", parent);
            Animator achievementAni = UI.GetUIChildList<Animator>(achievementPre)[0];

            UIButton closeButton = achievementPre.GetComponent<UIButton>();
            closeButton.enabled = false;

            // The first UIButton under the animator is a move button. It stays hidden for 1.2 s
            // and is shown together with enabling the close button.
            UIButton moveButton = UI.GetUIChildList<UIButton>(achievementAni.gameObject)[0];
            moveButton.gameObject.SetActive(false);

            Transform trs = UI.GetUIChildList<Transform>( achievementAni.gameObject )[1];

            UILabel achievementNeme = UI.GetUIChildList<UILabel>(trs.gameObject)[0];
            UILabel achievementDescription = UI.GetUIChildList<UILabel>(trs.gameObject)[1];

            achievementNeme.text = TableAchievement.GetName(achievementTableNo);
            achievementDescription.text = TableAchievement.GetAcheivementDescription( achievementTableNo );
                   
            yield return new WaitForSeconds( 1.2f );
            moveButton.gameObject.SetActive( true );

            closeButton.enabled = true;

            yield return 0;
        }

        //Tutorial popup
        public static IEnumerator TutoriaRewardDirection( Transform parent, int tutorialTableNo )
        {
            yield return new WaitForSeconds( 0.5f );

            GameObject tutorialPrefab = ResourceLoader.CreatePrefab( "UI/AniPopup/TutorialPopup", parent );
            Animator tutorialAni = UI.GetUIChildList<Animator>( tutorialPrefab )[0];

            UIButton closeButton = tutorialPrefab.GetComponent<UIButton>();
            closeButton.enabled = false;

            // Labels and the illustration are found by child position instead of
            // UI.GetUIChildList. Child 0 / child 0 holds the name and description, and child 0 /
            // child 1 holds the illustration.
            Transform trs = tutorialPrefab.transform.GetChild( 0 ).transform.GetChild( 0 ).transform;
            UILabel tutorialName = trs.GetChild( 0 ).transform.GetComponent<UILabel>();
            UILabel tutorialDescription = trs.GetChild( 1 ).transform.GetComponent<UILabel>();

            UISprite illust = tutorialPrefab.transform.GetChild( 0 ).transform.GetChild( 1 ).GetComponent<UISprite>();
            // Uses the same atlas and sprite whatever tutorialTableNo is.
            Util.ChangeAtlasWithSprite( illust, "DialogIllustAtlas_02", "ui_dialogillust_0239" );

            tutorialName.text = TableTutorialReward.GetName( tutorialTableNo ).ToString();
            tutorialDescription.text = TableTutorialReward.GetTutorialDescription( tutorialTableNo );

            //Reward
            int rewardCount = 0;

            GameObject slotObject = UI.GetUIChildList<GameObject>( tutorialPrefab )[1];
            List<ItemType> rewardTypeList = TableTutorialReward.GetRewardTypeList( tutorialTableNo );
            List<int> rewardAmountList = TableTutorialReward.GetRewardAmountList( tutorialTableNo );
            // The creature ids list holds only creature rewards, so it is indexed by its own
            // counter rather than by reward position.
            List<int> rewardCreatureIdList = TableTutorialReward.GetRewardNoList( tutorialTableNo );  // Only Creature

            Dictionary<int, Transform> slotParents = UI.GetUIChildList<Transform>( slotObject );

            // Counts the non-None rewards and hides one slot per list entry, so slotParents needs
            // a key for every index of rewardTypeList.
            for ( int i = 0 ; i < rewardTypeList.Count ; i++ )
            {
                if ( rewardTypeList[i] != ItemType.None ) { rewardCount++; }
                slotParents[i].gameObject.SetActive( false );
            }

            // create start
            if ( rewardCount != 0 )
            {
                int creatureCount = 0;

                // Only the first rewardCount entries are built, so rewards have to sit at the
                // front of the list, with None entries after them. For example, types [Gold,
                // Creature, Creature] use amount index 0, then creature ids 0 and 1.
                for ( int i = 0 ; i < rewardCount ; i++ )
                {
                    if ( rewardTypeList[i] == ItemType.Creature )
                    {
                        GameObject portrait = ResourceLoader.CreatePrefab( "UI/", "Portrait", slotParents[i] );
                        portrait.GetComponent<IconPortrait>().SetPortraitFromTableIndex( rewardCreatureIdList[creatureCount], -1 );
                        creatureCount++;
                    }
                    else
                    {
                        GameObject portrait = ResourceLoader.CreatePrefab( "UI/", "SlotSprite", slotParents[i] );
                        portrait.GetComponent<SlotSprite>().SetSpriteSlot( Util.GetItemTypeSpriteName( rewardTypeList[i] ), rewardAmountList[i], null );
                    }
                }
            }

            yield return new WaitForSeconds( 0.1f );
            yield return new WaitForSeconds( 1.5f );

            for ( int i = 0 ; i < rewardCount ; i++ )
            {
                // Reveals the slots one by one. An effect spawns in the UI sorting layer, the slot
                // appears 0.1 s later, and the next slot starts after another 0.15 s, so three
                // rewards take 0.75 s.
                GameObject getCreature = ResourceLoader.CreatePrefab( "EffectCombat/" , "eff_ui_getcreature_01", slotParents[i].transform );
                Util.SetSortingLayer( getCreature, "UI" );
                
                yield return new WaitForSeconds( 0.1f );
                slotParents[i].gameObject.SetActive( true );

                yield return new WaitForSeconds( 0.15f );
            }

            // Refreshes the shared top user info after all rewards are shown.
            ContentsViewBase._topUserInfo.RefreshData();

            closeButton.enabled = true;

            yield return 0;
        }

        //MaxLevel popup
        public static IEnumerator MaxLevelRewardDirection( Transform parent, int creatureTableNo )
        {
            yield return new WaitForSeconds( 0.5f );

            // Uses the same layout lookups as the other popups: transform 0 holds the name and
            // speech labels, and transform 1 is where the portrait is created.
            GameObject maxLevelPrefab = ResourceLoader.CreatePrefab( "UI/AniPopup/MaxlevelPopup", parent );
            Animator maxLevelAni = UI.GetUIChildList<Animator>( maxLevelPrefab )[0];

            UIButton closeButton = maxLevelPrefab.GetComponent<UIButton>();
            closeButton.enabled = false;

            Transform trs = UI.GetUIChildList<Transform>( maxLevelAni.gameObject )[0];

            UILabel maxLevelCreatureName = UI.GetUIChildList<UILabel>(trs.gameObject)[0];
            UILabel maxLevelDescription = UI.GetUIChildList<UILabel>(trs.gameObject)[1];
            Transform portraitPos = UI.GetUIChildList<Transform>(maxLevelAni.gameObject)[1];

            IconPortrait iconPortrait = ResourceLoader.CreatePrefab("UI/", "Portrait", portraitPos).GetComponent<IconPortrait>();
            // Builds a local CreatureData at the creature's max level from its table, used here
            // only to display the portrait.
            CreatureData creatureData = new CreatureData(0, creatureTableNo, TableCreature.GetMaxLevel(creatureTableNo), 1, 0, 0, 0, false);
            iconPortrait.SetPortrait(creatureData);
            iconPortrait.EnableMaxLevelIcon( true );

            maxLevelCreatureName.text = TableCreature.GetName( creatureTableNo );
            maxLevelDescription.text = TableCreature.GetSpeechAppear( creatureTableNo );

            yield return new WaitForSeconds( 0.1f );
            // The close button is enabled 2.6 s after start: 0.5 s before creation plus 2.1 s
            // here.
            yield return new WaitForSeconds( 2f );

            closeButton.enabled = true;

            yield return 0;
        }
        #endregion

        #region Changing Scene direction
        public static void OpenDungeonWithMapDirection( GameObject background, ElementalType elemental )
        {
            // Each listed element zooms the background to 2x and moves it to that element's
            // position in 0.2 s. Water eases in and out, and the others ease out. None returns the
            // background to scale 1 at (0, 0, 1). Any other value starts no tween.
            switch (elemental)
            {
                case ElementalType.Fire:
                    TweenScale _scale0 = TweenScale.Begin(background, 0.2f, Vector3.one * 2);
                    TweenPosition _position0 = TweenPosition.Begin(background, 0.2f, new Vector3(-116f, 162f, 1f));
                    _scale0.method = UITweener.Method.EaseOut;
                    _position0.method = UITweener.Method.EaseOut;
                    break;

                case ElementalType.Water:
                    TweenScale _scale1 = TweenScale.Begin(background, 0.2f, Vector3.one * 2);
                    TweenPosition _position1 = TweenPosition.Begin(background, 0.2f, new Vector3(-314f, -86f, 1f));
                    _scale1.method = UITweener.Method.EaseInOut;
                    _position1.method = UITweener.Method.EaseInOut;
                    break;

                case ElementalType.Forest:
                    TweenScale _scale2 = TweenScale.Begin(background, 0.2f, Vector3.one * 2);
                    TweenPosition _position2 = TweenPosition.Begin(background, 0.2f, new Vector3(192f, -112f, 1f));
                    _scale2.method = UITweener.Method.EaseOut;
                    _position2.method = UITweener.Method.EaseOut;
                    break;

                case ElementalType.Light:
                    TweenScale _scale3 = TweenScale.Begin(background, 0.2f, Vector3.one * 2);
                    TweenPosition _position3 = TweenPosition.Begin(background, 0.2f, new Vector3(-245f, -662f, 1f));
                    _scale3.method = UITweener.Method.EaseOut;
                    _position3.method = UITweener.Method.EaseOut;
                    break;

                case ElementalType.Dark:
                    TweenScale _scale4 = TweenScale.Begin(background, 0.2f, Vector3.one * 2);
                    TweenPosition _position4 = TweenPosition.Begin(background, 0.2f, new Vector3(-95f, 726f, 1f));
                    _scale4.method = UITweener.Method.EaseOut;
                    _position4.method = UITweener.Method.EaseOut;
                    break;

                case ElementalType.Neutral:
                    TweenScale _scale5 = TweenScale.Begin(background, 0.2f, Vector3.one * 2);
                    TweenPosition _position5 = TweenPosition.Begin(background, 0.2f, new Vector3(304f, -503f, 1f));
                    _scale5.method = UITweener.Method.EaseOut;
                    _position5.method = UITweener.Method.EaseOut;
                    break;

                case ElementalType.None:
                    TweenScale _scale6 = TweenScale.Begin( background, 0.2f, Vector3.one );
                    TweenPosition _position6 = TweenPosition.Begin( background, 0.2f, new Vector3( 0f, 0f, 1f ) );
                    _scale6.method = UITweener.Method.EaseIn;
                    _position6.method = UITweener.Method.EaseIn;
                    break;
            }
        }

        #endregion

    }
}
