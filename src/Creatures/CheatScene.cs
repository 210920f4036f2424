/*
 * Sends a cheat request built from the inspector fields to the game server, then copies the result
 * into local user storage. RequestCheat packs cheatType, value, level, reinforceLevel and
 * skillLevel into a Request and registers ResponseCheat as the reply handler. ResponseCheat
 * branches on cheatType again, so that field must not change between sending and the reply. Every
 * branch except Creature stores the field value itself rather than anything from the response.
 * After any reply the top user-info panel is refreshed.
 */
using creatures;
using UnityEngine;

namespace Creatures
{
    // ExecuteInEditMode 애트리뷰트를 달지 않으면 간혹 에디터에서 값 설정이 불가능한 경우가 있다.
    [ExecuteInEditMode]
    public class CheatScene : NetBehaviour
    {
        /// <summary>
        /// Defaults to 1, the same skill level the short MakeRequestValue overload sends.
        /// </summary>
        public int skillLevel = 1;
        public int value;
        public int level;
        public int reinforceLevel;
        /// <summary>
        /// When true, a Rank cheat also updates the rank direction info and runs the direction
        /// popup check.
        /// </summary>
        public bool _isCheckWithDirection = false;
        public Request.Cheat.CheatType cheatType = Request.Cheat.CheatType.Creature;

        private Request MakeRequestValue(Request.Cheat.CheatType type, int value)
        {
            // Sends creature level 0, upgrade level 0 and skill level 1 with the given type and
            // value.
            return MakeRequestValue(type, value, 0, 0, 1);
        }

        private Request MakeRequestValue(Request.Cheat.CheatType type, int value, int level, int reinforceLevel, int skillLevel)
        {
            Request request = new Request();

            request.cheat = new Request.Cheat();
            // Storing the type here makes the type of the last built request the one ResponseCheat
            // branches on.
            cheatType = type;
            request.cheat.type = type;
            request.cheat.value = value;
            request.cheat.creature_level = level;
            request.cheat.upgrade_level = reinforceLevel;
            request.cheat.skill_level = skillLevel;

            return request;
        }

        public void RequestCheat()
        {
            SendGameServer(C2S_Command.CHEAT, MakeRequestValue(cheatType, value, level, reinforceLevel, skillLevel), new ResponseDelegate(this.ResponseCheat), false);
        }

        private void ResponseCheat(Response msg)
        {
            // The checks are separate ifs, but cheatType can equal only one case, so at most one
            // branch runs.
            if(cheatType == Request.Cheat.CheatType.Creature)
            {
                // The creature ids are added to both the new-book list and the new-creature list
                // before the full result goes into storage.
                GSingleton<StorageUser>.instance.newBookCreatureList.Add(msg.creature_cheat_result.creature_data_id);
                GSingleton<StorageUser>.instance.newCreatureList.Add(msg.creature_cheat_result.creature_id);
                GSingleton<StorageUser>.instance.AddCreature(msg.creature_cheat_result);
            }
            if (cheatType == Request.Cheat.CheatType.Gem)
            {
                // Storage takes the requested value, not a server total: a Gem cheat with value
                // 500 sets gem to 500.
                GSingleton<StorageUser>.instance.gem = value;
            }
            if (cheatType == Request.Cheat.CheatType.Gold)
            {
                GSingleton<StorageUser>.instance.gold = value;
            }
            if (cheatType == Request.Cheat.CheatType.Ap)
            {
                GSingleton<StorageUser>.instance.actionPoint = value;
            }
            if (cheatType == Request.Cheat.CheatType.Bp)
            {
                GSingleton<StorageUser>.instance.battlePoint = value;
            }
            if (cheatType == Request.Cheat.CheatType.Cp)
            {
                GSingleton<StorageUser>.instance.creaturePoint = value;
            }
            if (cheatType == Request.Cheat.CheatType.LadderScore)
            {
                GSingleton<StorageUser>.instance.ladderPoint = value;
            }
            if (cheatType == Request.Cheat.CheatType.Rank)
            {
                GSingleton<StorageUser>.instance.rank = value;

                if (_isCheckWithDirection)
                {
                    // The rank direction info is updated before the popup handler checks it, so
                    // the popup sees the new rank.
                    DirectionFlags.instance.ChageRankDirectionInfo(value);
                    UIPopupDirectionHandler.instance.CheckWithDirection();
                }
            }
            if(cheatType == Request.Cheat.CheatType.ClearDungeon)
            {
                // 던젼 갱신 with 모두 클리어 플레그
                GSingleton<StorageUser>.instance.GenerateDungeonList(value, true);
            }

            // 탑 유저 정보 갱신
            ContentsViewBase._topUserInfo.RefreshData();
        }
    }
}
