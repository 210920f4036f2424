/*
 * Static helpers for a board whose tiles are numbered row by row, so an id splits into row = id /
 * tileXCount and column = id % tileXCount, with the board size and tiles read from the shared
 * GameHandler.gameData. Movement checks combine a tile's occupant attribute with whether its tile
 * object allows movement. A BigBossNPC is handled as a 2×2 block anchored at its top-left tile,
 * covering anchor, anchor+1, anchor+tileXCount and anchor+tileXCount+1. FindTileByAttackDir and
 * FindCreatureByAttackDir step one tile in an AttackDir and return nothing when the step leaves
 * the board or wraps into another row, and the attack-list and GetAttackDirection methods build on
 * them. Results are either appended to caller-supplied lists, which nothing here clears, or
 * returned as new lists, with AttackDir.Start and -1 meaning "not found".
 */
using UnityEngine;
using System.Collections.Generic;

namespace Creatures {
    /// <summary>
    /// Holds no state of its own; every method reads the current board through
    /// GameHandler.gameData, so results change as soon as tile attributes, linked creatures or tile
    /// objects change there.
    /// </summary>
    public static class TileHandler {

		/// <summary>
		/// Accepts ids from 0 through GetTileCount() - 1 inclusive; it checks only the numeric
		/// range, not whether the step that produced the id wrapped across a row edge.
		/// </summary>
		public static bool VerifyTileInMaxTile(int targetTileId) {

			// Negative ids come from stepping up or left off the first row or column, so they are
			// rejected before any lookup.
			if (targetTileId < 0)
				return false;
				
			// With 20 tiles, id 19 passes and id 20 fails.
			if (targetTileId > GameHandler.gameData.GetTileCount() - 1) 
				return false;

			return true;
		}

		/// <summary>
		/// Rejects a target id that is off the board or lies on the wrong side of the current tile
		/// for the given direction. It is used to catch steps that wrapped into the next or
		/// previous row. Directions not listed in the switch, including Top and Bottom, only get
		/// the range check and then return true.
		/// </summary>
		public static bool VerifySkillTargetTileId(AttackDir attackDir, int curTileId, int targetTileId) {

			bool isVerified = true;

			// Range is checked first, so the row and column arithmetic below never runs on a
			// negative or too-large id.
			if (!VerifyTileInMaxTile(targetTileId))
				return false;

            // The board width is the only geometry input; rows and columns are derived from it by
            // division and remainder.
            int tileXCount = GameHandler.gameData.tileXCount;

			// With tileXCount 4, tile 9 gives row 2 and column 1.
			int curRowNum = (curTileId / tileXCount);
			int curColNum = (curTileId % tileXCount);
			int targetRowNum = 0;
			int targetColNum = 0;

			// Each case compares rows and, for diagonals, columns of the current and target tiles;
			// the diagonal tests are strict less-than or greater-than, so they check the side but
			// not that the target is adjacent.
			switch (attackDir) {
			// Left and Right share one test: the target must stay in the same row. With tileXCount
			// 4, stepping left from tile 4 (row 1) gives tile 3 (row 0), so it is rejected.
			case AttackDir.Left :
			case AttackDir.Right :
				targetRowNum = targetTileId / tileXCount;
				if (curRowNum != targetRowNum)
					isVerified = false;
				break;
			// Up and to the left means a smaller row and a smaller column. From tile 5 (row 1,
			// column 1) the target 0 (row 0, column 0) passes; from tile 4 (column 0) the target
			// -1 was already rejected by the range check, and target 3 would fail the column test.
			case AttackDir.TopLeft :
				targetRowNum = targetTileId / tileXCount;
				if (curRowNum <= targetRowNum)
					isVerified = false;
				targetColNum = targetTileId % tileXCount;
				if (curColNum <= targetColNum)
					isVerified = false;
				break;
			case AttackDir.TopRight :
				targetRowNum = targetTileId / tileXCount;
				if (curRowNum <= targetRowNum)
					isVerified = false;
				targetColNum = targetTileId % tileXCount;
				if (curColNum >= targetColNum)
					isVerified = false;
				break;
			case AttackDir.BottomLeft :
				targetRowNum = targetTileId / tileXCount;
				if (curRowNum >= targetRowNum)
					isVerified = false;
				targetColNum = targetTileId % tileXCount;
				if (curColNum <= targetColNum)
					isVerified = false;
				break;
			case AttackDir.BottomRight :
				targetRowNum = targetTileId / tileXCount;
				if (curRowNum >= targetRowNum)
					isVerified = false;
				targetColNum = targetTileId % tileXCount;
				if (curColNum >= targetColNum)
					isVerified = false;
				break;
			}

			// The flag starts true, so any failing test in the chosen case turns the result false,
			// and later tests cannot turn it back.
			return isVerified;
		}

        /// <summary>
        /// Creature-agnostic check: the tile must have the Empty attribute and a tile object that
        /// allows movement. Unlike the overload taking a creature, it does not check for a null
        /// tile before use.
        /// </summary>
        public static bool IsMoveableTile(int tileId) {
            bool isMoveableTile = false;
            bool isTileObjectMoveable = false;
            // The tile is dereferenced directly below.
            Tile tile = GameHandler.gameData.GetTileInfo(tileId);

            // check creature info
            if (tile._attribute == TileAttr.Empty) {
                isMoveableTile = true;
            } else {
                isMoveableTile = false;
            }

            // check tile object info
            isTileObjectMoveable = tile._tileObjectInfo.IsMoveableObject();

            // Both conditions must hold; an empty tile whose object blocks movement is still not
            // moveable.
            return (isMoveableTile && isTileObjectMoveable);
        }

        /// <summary>
        /// Looks the tile up by id and returns false when there is no tile for that id, then defers
        /// to the Tile overload. GetMoveableTileListForOpponetElementalCreature relies on this null
        /// check for neighbour ids it computes without bounds checks.
        /// </summary>
        public static bool IsMoveableTile(CreatureActivation moveCreature, int tileId) {
            Tile tileInfo = GameHandler.gameData.GetTileInfo(tileId);
            // The null check happens before any field access, which the Tile overload does not do
            // for its tile argument.
            if(null == tileInfo) {
                return false;
            }
            return IsMoveableTile(moveCreature, tileInfo);
        }

        /// <summary>
        /// Occupant rules depend on the mover. A null mover uses the plain Empty test. A BigBossNPC
        /// uses the 2×2 footprint test in IsMoveableTileForBigBoss. Any other creature may enter
        /// Empty tiles, and its own tile only when gameRule._isMoveableSameTile is set. In every
        /// case the tile object must also allow movement.
        /// </summary>
        public static bool IsMoveableTile(CreatureActivation moveCreature, Tile tile) {
            bool isMoveableTile = false;
            bool isTileObjectMoveable = false;
            // check creature info
            if (null == moveCreature) {
                if(tile._attribute == TileAttr.Empty) {
                    isMoveableTile = true;
                } else {
                    isMoveableTile = false;
                }
            }
            else if(CreatureType.BigBossNPC == moveCreature.creatureType) {
                // The boss test looks at the anchor and its three footprint tiles itself, but the
                // tile object of this tile is still checked again at the end.
                isMoveableTile = IsMoveableTileForBigBoss(tile._tileId);
            }
            else {
                // Attributes with no case here, such as BigBoss, leave isMoveableTile false.
                switch (tile._attribute) {
                case TileAttr.Empty:
					isMoveableTile = true;
                    break;
                // An occupied tile is only ever enterable when it is the mover's own tile,
                // tileIndexArray[0].
                case TileAttr.Creature:
                    if (tile._tileId == moveCreature.tileIndexArray[0]) {
                        // Staying in place is a rule switch; with it off, the mover's own tile is
                        // excluded from its moveable tiles.
                        if (GameHandler.gameRule._isMoveableSameTile) {
                            isMoveableTile = true;
                        }
                    } else {
                        isMoveableTile = false;
                    }
                    break;
                // Tiles marked as knockback targets are never enterable.
                case TileAttr.KnockBackTarget:
					isMoveableTile = false;
                    break;
                }
            }

            // check tile object info
            isTileObjectMoveable = tile._tileObjectInfo.IsMoveableObject();

            // A non-null mover still needs a moveable tile object.
            return (isMoveableTile && isTileObjectMoveable);
        }

        /// <summary>
        /// Linear search through the list; returns false for an empty list.
        /// </summary>
        public static bool IsReachableTile(int targetTileId, List<int> reachableTiles) {
            if (reachableTiles.Exists(x => x == targetTileId)) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Collects the up to eight tiles directly around the creature's first tile that pass
        /// IsMoveableTile for that creature and are not row-wrapped. The range parameter is not
        /// read. Ids are appended to the caller's list in loop order.
        /// </summary>
        public static void GetMoveableTileListForOpponetElementalCreature(CreatureActivation creature, int range, List<int> reaceableTiles) {

            int tileId = creature.tileIndexArray[0];
            int targetTile = -1;
            // Walks every AttackDir value from TopLeft up to, but not including, Max; the switch
            // supplies the neighbour offset for the eight compass directions.
            for (AttackDir dir = AttackDir.TopLeft; dir < AttackDir.Max; dir++) {
                // Offsets use the board width: the row above is -tileXCount, the row below is
                // +tileXCount, and the columns are -1 and +1. With tileXCount 4 and tile 5,
                // TopLeft is 0 and BottomRight is 10.
                switch (dir) {
                case AttackDir.Bottom:
                    targetTile = tileId + GameHandler.gameData.tileXCount;
                    break;
                case AttackDir.BottomLeft:
                    targetTile = tileId + GameHandler.gameData.tileXCount - 1;
                    break;
                case AttackDir.BottomRight:
                    targetTile = tileId + GameHandler.gameData.tileXCount + 1;
                    break;
                case AttackDir.Left:
                    targetTile = tileId - 1;
                    break;
                case AttackDir.Right:
                    targetTile = tileId + 1;
                    break;
                case AttackDir.Top:
                    targetTile = tileId - GameHandler.gameData.tileXCount;
                    break;
                case AttackDir.TopLeft:
                    targetTile = tileId - GameHandler.gameData.tileXCount - 1;
                    break;
                case AttackDir.TopRight:
                    targetTile = tileId - GameHandler.gameData.tileXCount + 1;
                    break;
                }

                // Runs first so that an off-board id gets a null tile and is rejected before
                // VerifySkillTargetTileId.
                if (IsMoveableTile(creature, targetTile) == false)
                    continue;

                // Catches neighbours that are on the board but wrapped. From tile 4 with
                // tileXCount 4, Left gives 3, which is on the board but in row 0, so it is dropped
                // here.
                if (VerifySkillTargetTileId(dir, tileId, targetTile) == false)
                    continue;

                reaceableTiles.Add(targetTile);
            }
        }

        /// <summary>
        /// Treats targetTileId as the top-left anchor of a 2×2 footprint. It fails if the footprint
        /// would leave the board or any of the four tiles is a knockback target or holds a tile
        /// object that blocks movement. Occupant attributes such as Creature are not rejected on
        /// any of the four tiles.
        /// </summary>
        private static bool IsMoveableTileForBigBoss(int targetTileId) {

			// Same range rule as VerifyTileInMaxTile, applied to the anchor only.
			if (targetTileId < 0 || targetTileId > GameHandler.gameData.GetTileCount() - 1)
				return false;

            Tile targetTile = null;

            // Compares the anchor's row with tileXCount - 1. With tileXCount 4, anchor 12 has row
            // 3 and is rejected; on a board with as many rows as columns this is the last row,
            // where the lower half would fall off.
            if (targetTileId / GameHandler.gameData.tileXCount == GameHandler.gameData.tileXCount - 1)
                return false;

            // An anchor in the last column would put anchor+1 in column 0 of the next row. With
            // tileXCount 4, anchor 7 is rejected because 8 starts row 2.
            if (targetTileId % GameHandler.gameData.tileXCount == GameHandler.gameData.tileXCount - 1)
                return false;

            bool isMoveableTile = false;

            // check creature info
            targetTile = GameHandler.gameData.GetTileInfo(targetTileId);
            // The anchor tile itself: a knockback target or a blocking object ends the check at
            // once.
            if (TileAttr.KnockBackTarget == targetTile._attribute || !targetTile._tileObjectInfo.IsMoveableObject()) {
                return false;
            } else {
                isMoveableTile = true;
            }

            // The tile to the right of the anchor.
            targetTile = GameHandler.gameData.GetTileInfo(targetTileId + 1);
            if (TileAttr.KnockBackTarget == targetTile._attribute || !targetTile._tileObjectInfo.IsMoveableObject()) {
                return false;
            } else {
                isMoveableTile = true;
            }

            // The tile below the anchor.
            targetTile = GameHandler.gameData.GetTileInfo(targetTileId + GameHandler.gameData.tileXCount);
            if (TileAttr.KnockBackTarget == targetTile._attribute || !targetTile._tileObjectInfo.IsMoveableObject()) {
                return false;
            } else {
                isMoveableTile = true;
            }

            // The tile below and to the right. It uses a flag instead of an early return, but the
            // outcome is the same as for the other three.
            targetTile = GameHandler.gameData.GetTileInfo(targetTileId + 1 + GameHandler.gameData.tileXCount);
            if (TileAttr.KnockBackTarget == targetTile._attribute) {
                isMoveableTile = false;
            } else {
                isMoveableTile = true;
            }

            // check tile object info
            bool isTileObjectMoveable = targetTile._tileObjectInfo.IsMoveableObject();

            // Because the earlier tiles return early on failure, reaching here means they all
            // passed, and the result depends only on this last tile.
            return (isMoveableTile && isTileObjectMoveable);
        }

        /// <summary>
        /// Fills tiles with every tile id the creature may move to. A null list is ignored
        /// silently. moveCreature itself is dereferenced without a check.
        /// </summary>
        public static void GetMoveableTileList(CreatureActivation moveCreature, List<int> tiles) {
            if (null == tiles) {
                return;
            }

            // An opposite-elemental creature is limited to its adjacent tiles; every other
            // creature may reach any tile on the board that passes IsMoveableTile.
            if(moveCreature.isOppositeElemental) {
                GetMoveableTileListForOpponetElementalCreature(moveCreature, 1, tiles);
            } else {
                // The order of the ids follows the enumeration order of tileInfos.
                foreach (KeyValuePair<int, Tile> tile in GameHandler.gameData.tileInfos) {
                    if (IsMoveableTile(moveCreature, tile.Value)) {
                        tiles.Add(tile.Value._tileId);
                    }
                }
            }
        }

        /// <summary>
        /// Turns movement marks on or off across the whole board. A null creature clears every
        /// mark. Otherwise each tile's mark follows the same reachability rules as
        /// GetMoveableTileList, except for the boss branch described below.
        /// </summary>
        public static void ShowMovableMark(CreatureActivation moveCreature, bool isEnable) {
            // The null case returns right after clearing, so isEnable is ignored for it.
            if(null == moveCreature) {
                foreach (KeyValuePair<int, Tile> tile in GameHandler.gameData.tileInfos) {
                    tile.Value.EnableMoveableMark(false);
                }
                return;
            }

            int targetTileId = -1;
            Tile tileInfo = null;

            // With isEnable false, both branches clear every tile.
            if (moveCreature.isOppositeElemental) {
                // FindMoveableTiles runs before the loop reads moveableTileIds, and the marks
                // follow that list rather than calling IsMoveableTile directly.
                moveCreature.FindMoveableTiles();
                foreach (KeyValuePair<int, Tile> tile in GameHandler.gameData.tileInfos) {
                    if (isEnable) {
                        // Reachability is a linear lookup in moveableTileIds for each tile, so the
                        // cost grows with the tile count times the list length.
                        if (IsReachableTile(tile.Value._tileId, moveCreature.moveableTileIds)) {
                            tile.Value.EnableMoveableMark(true);
                        } else {
                            tile.Value.EnableMoveableMark(false);
                        }
                    }
                    else {
                        tile.Value.EnableMoveableMark(false);
                    }
                }
            } else {
                foreach (KeyValuePair<int, Tile> tile in GameHandler.gameData.tileInfos) {
                    if (isEnable) {
                        // For a boss, each tile is tried as a 2×2 anchor. When it passes, all four
                        // footprint tiles are lit. A tile that fails is left unchanged rather than
                        // cleared, so a tile already lit as part of an earlier anchor's footprint
                        // keeps its mark.
                        if (moveCreature.creatureType == CreatureType.BigBossNPC) {
                            targetTileId = tile.Value._tileId;
                            if (IsMoveableTile(moveCreature, tile.Value)) {
                                tile.Value.EnableMoveableMark(true);
                                // These three lookups land on tiles that IsMoveableTileForBigBoss
                                // has already read for this anchor, so they are on the board.
                                tileInfo = GameHandler.gameData.GetTileInfo(targetTileId + 1);
                                tileInfo.EnableMoveableMark(true);
                                tileInfo = GameHandler.gameData.GetTileInfo(targetTileId + GameHandler.gameData.tileXCount);
                                tileInfo.EnableMoveableMark(true);
                                tileInfo = GameHandler.gameData.GetTileInfo(targetTileId + 1 + GameHandler.gameData.tileXCount);
                                tileInfo.EnableMoveableMark(true);
                            }
                        } else if (IsMoveableTile(moveCreature, tile.Value)) {
                            tile.Value.EnableMoveableMark(true);
                        } else {
                            tile.Value.EnableMoveableMark(false);
                        }
                    }
                    else {
                        tile.Value.EnableMoveableMark(false);
                    }
                }
            }
        }

        /// <summary>
        /// Appends the occupied neighbouring tiles that the attacker can hit. A tile is kept only
        /// when the attacker has at least one count for that direction and the tile's linked
        /// creature exists, is not dead, has hp other than 0 and is on another team.
        /// </summary>
        public static void GetAttackableTileList(CreatureActivation attacker, List<Tile> attackableTiles) {
            int tileId = -1;
            // A boss scans from each of its four footprint tiles, but only in the outward
            // directions of that tile.
            if (attacker.creatureType == CreatureType.BigBossNPC) {
                // The masks assume indexes 0 to 3 are the top-left, top-right, bottom-left and
                // bottom-right footprint tiles, the order the AtTile methods build by hand.
                for (int i = 0; i < 4; i++) {
                    tileId = attacker.tileIndexArray[i];
                    for (AttackDir dir = AttackDir.TopLeft; dir < AttackDir.Max; dir++) {
                        // Index 0 keeps TopLeft, Top and Left, index 1 keeps Top, TopRight and
                        // Right, index 2 keeps Left, BottomLeft and Bottom, and index 3 keeps
                        // Right, BottomRight and Bottom. Together they reach the twelve tiles
                        // ringing the 2×2 block, and none points back into it.
                        if (i == 0) {
                            if (dir == AttackDir.BottomLeft || dir == AttackDir.Bottom || dir == AttackDir.BottomRight || dir == AttackDir.Right || dir == AttackDir.TopRight)
                                continue;
                        }
                        else if (i == 1) {
                            if (dir == AttackDir.TopLeft || dir == AttackDir.Left || dir == AttackDir.BottomLeft || dir == AttackDir.Bottom || dir == AttackDir.BottomRight)
                                continue;
                        }
                        else if (i == 2) {
                            if (dir == AttackDir.TopLeft || dir == AttackDir.Top || dir == AttackDir.TopRight || dir == AttackDir.Right || dir == AttackDir.BottomRight)
                                continue;
                        }
                        else if (i == 3) {
                            if (dir == AttackDir.BottomLeft || dir == AttackDir.Left || dir == AttackDir.TopLeft || dir == AttackDir.Top || dir == AttackDir.TopRight)
                                continue;
                        }

                        // GetAttackDirCount gives the attacker's count for a direction; a count
                        // below 1 means it cannot attack that way.
                        if (attacker.GetAttackDirCount(dir) < 1)
                            continue;

                        // Returns null for off-board or row-wrapped steps and for tiles with the
                        // Empty attribute, so only occupied tiles get past this point.
                        Tile target = FindTileByAttackDir(tileId, dir);
                        if (null == target)
                            continue;

                        // An occupied attribute alone is not enough; a tile without a linked
                        // creature is skipped.
                        if (null == target._linkedCreature) {
                            continue;
                        }

                        if (target._linkedCreature.isDie) {
                            continue;
                        }

                        if (target._linkedCreature.hp == 0) {
                            continue;
                        }

                        // Allies are skipped; only tiles holding a creature on a different
                        // teamSide are kept.
                        if (attacker.teamSide == target._linkedCreature.teamSide) {
                            continue;
                        }

                        // Tiles are appended in loop order, and the caller's list is not cleared
                        // first.
                        attackableTiles.Add(target);
                    }
                }
            } else {
                // Non-boss attackers scan every direction from their single tile,
                // tileIndexArray[0].
                tileId = attacker.tileIndexArray[0];
                for (AttackDir dir = AttackDir.TopLeft; dir < AttackDir.Max; dir++) {
                    if (attacker.GetAttackDirCount(dir) < 1)
                        continue;

                    Tile target = FindTileByAttackDir(tileId, dir);
                    if (null == target)
                        continue;

                    if (null == target._linkedCreature) {
                        continue;
                    }

                    if (target._linkedCreature.hp == 0) {
                        continue;
                    }

                    if (target._linkedCreature.isDie) {
                        continue;
                    }

                    if (attacker.teamSide == target._linkedCreature.teamSide) {
                        continue;
                    }

                    attackableTiles.Add(target);
                }
            }
        }

        /// <summary>
        /// Same scan as GetAttackableTileList, but it collects creatures instead of tiles. A
        /// creature reached through more than one neighbouring tile is added once per tile; the
        /// list is not deduplicated.
        /// </summary>
        public static void GetAttackableTargetList(CreatureActivation attacker, List<CreatureActivation> attackableTargets) {

            int tileId = -1;
            // The boss branch uses the same outward direction masks per footprint index as
            // GetAttackableTileList.
            if (attacker.creatureType == CreatureType.BigBossNPC) {
                for (int i = 0; i < 4; i++) {
                    tileId = attacker.tileIndexArray[i];
                    for (AttackDir dir = AttackDir.TopLeft; dir < AttackDir.Max; dir++) {
                        if (i == 0) {
                            if (dir == AttackDir.BottomLeft || dir == AttackDir.Bottom || dir == AttackDir.BottomRight || dir == AttackDir.Right || dir == AttackDir.TopRight)
                                continue;
                        }
                        else if (i == 1) {
                            if (dir == AttackDir.TopLeft || dir == AttackDir.Left || dir == AttackDir.BottomLeft || dir == AttackDir.Bottom || dir == AttackDir.BottomRight)
                                continue;
                        }
                        else if (i == 2) {
                            if (dir == AttackDir.TopLeft || dir == AttackDir.Top || dir == AttackDir.TopRight || dir == AttackDir.Right || dir == AttackDir.BottomRight)
                                continue;
                        }
                        else if (i == 3) {
                            if (dir == AttackDir.BottomLeft || dir == AttackDir.Left || dir == AttackDir.TopLeft || dir == AttackDir.Top || dir == AttackDir.TopRight)
                                continue;
                        }

                        if (attacker.GetAttackDirCount(dir) < 1)
                            continue;

                        CreatureActivation target = null;
                        // Leaves target null unless the neighbour tile is marked Creature or
                        // BigBoss and has a linked creature.
                        FindCreatureByAttackDir(tileId, dir, out target);
                        if (null == target)
                            continue;

                        // The attacker itself is excluded by comparing gameObject references.
                        if (attacker.gameObject == target.gameObject) {
                            continue;
                        }

                        if (target.hp == 0) {
                            continue;
                        }

                        if (attacker.teamSide == target.teamSide) {
                            continue;
                        }

                        // In the boss branch, hp 0 and team are the only filters after the self
                        // check; isDie is checked only in the non-boss branch.
                        attackableTargets.Add(target);
                    }
                }
            } else {
                // The single-tile branch filters by hp and isDie but has no self check.
                tileId = attacker.tileIndexArray[0];
                for (AttackDir dir = AttackDir.TopLeft; dir < AttackDir.Max; dir++) {
                    if (attacker.GetAttackDirCount(dir) < 1)
                        continue;

                    CreatureActivation target = null;
                    FindCreatureByAttackDir(tileId, dir, out target);
                    if (null == target)
                        continue;

                    if (target.hp == 0) {
                        continue;
                    }

                    if (target.isDie) {
                        continue;
                    }

                    if (attacker.teamSide == target.teamSide) {
                        continue;
                    }

                    attackableTargets.Add(target);
                }
            }
        }

        // 이 타일기준 공격가능 타겟
        public static List<CreatureActivation> GetAttackableTargetListAtTile(int tileId, CreatureActivation attacker) {
            // Returns a new list of enemy creatures the attacker could hit if it stood with its
            // first tile on tileId, using the attacker's current per-direction counts. This lets
            // callers judge a position before the attacker moves there.
            List<CreatureActivation> orgAttackableTargets = new List<CreatureActivation>();
            List<int> orgTileIds = new List<int>();
            orgTileIds.Add(tileId);
            // 보스
            if (attacker.creatureType == CreatureType.BigBossNPC) {
                // For a boss, the hypothetical footprint is built as tileId, tileId+1, then each
                // of those plus tileXCount. With tileXCount 4 and tileId 5 this gives 5, 6, 9 and
                // 10, matching the index order the direction masks expect.
                orgTileIds.Add(tileId + 1);
                orgTileIds.Add(orgTileIds[0] + GameHandler.gameData.tileXCount);
                orgTileIds.Add(orgTileIds[1] + GameHandler.gameData.tileXCount);
            }

            for (int i = 0; i < orgTileIds.Count; i++) {
                for (AttackDir dir = AttackDir.TopLeft; dir < AttackDir.Max; dir++) {
                    // The masks apply only to bosses; a single-tile attacker has one entry in
                    // orgTileIds and scans all directions.
                    if (i == 0 && attacker.creatureType == CreatureType.BigBossNPC) {
                        if (dir == AttackDir.BottomLeft || dir == AttackDir.Bottom || dir == AttackDir.BottomRight || dir == AttackDir.Right || dir == AttackDir.TopRight)
                            continue;
                    } else if (i == 1 && attacker.creatureType == CreatureType.BigBossNPC) {
                        if (dir == AttackDir.TopLeft || dir == AttackDir.Left || dir == AttackDir.BottomLeft || dir == AttackDir.Bottom || dir == AttackDir.BottomRight)
                            continue;
                    } else if (i == 2 && attacker.creatureType == CreatureType.BigBossNPC) {
                        if (dir == AttackDir.TopLeft || dir == AttackDir.Top || dir == AttackDir.TopRight || dir == AttackDir.Right || dir == AttackDir.BottomRight)
                            continue;
                    } else if (i == 3 && attacker.creatureType == CreatureType.BigBossNPC) {
                        if (dir == AttackDir.BottomLeft || dir == AttackDir.Left || dir == AttackDir.TopLeft || dir == AttackDir.Top || dir == AttackDir.TopRight)
                            continue;
                    }

                    if (attacker.GetAttackDirCount(dir) < 1)
                        continue;

                    CreatureActivation target = null;
                    FindCreatureByAttackDir(orgTileIds[i], dir, out target);
                    if (null == target)
                        continue;

                    // Self is excluded by reference, which matters when the hypothetical position
                    // overlaps the attacker's current tiles.
                    if (attacker == target) {
                        continue;
                    }

                    if (target.hp == 0) {
                        continue;
                    }

                    if (attacker.teamSide == target.teamSide) {
                        continue;
                    }

                    orgAttackableTargets.Add(target);
                }
            }

            // Unlike the list-filling methods, this returns a fresh list and does not filter by
            // isDie.
            return orgAttackableTargets;
        }

        // 이 타일기준 공격가능 타일리스트
        public static List<Tile> GetAttackableTileListAtTile(int tileId, CreatureActivation attacker) {
            // Returns a new list of occupied enemy tiles reachable from the hypothetical position
            // tileId. It uses the same footprint and masks as GetAttackableTargetListAtTile and
            // the same tile filters as GetAttackableTileList.
            List<Tile> orgAttackableTiles = new List<Tile>();
            List<int> orgTileIds = new List<int>();
            orgTileIds.Add(tileId);
            // 보스
            if (attacker.creatureType == CreatureType.BigBossNPC) {
                // Boss footprint built as anchor, right, below and below-right of the anchor.
                orgTileIds.Add(tileId + 1);
                orgTileIds.Add(orgTileIds[0] + GameHandler.gameData.tileXCount);
                orgTileIds.Add(orgTileIds[1] + GameHandler.gameData.tileXCount);
            }

            for (int i = 0; i < orgTileIds.Count; i++) {
                for (AttackDir dir = AttackDir.TopLeft; dir < AttackDir.Max; dir++) {
                    if (i == 0 && attacker.creatureType == CreatureType.BigBossNPC) {
                        if (dir == AttackDir.BottomLeft || dir == AttackDir.Bottom || dir == AttackDir.BottomRight || dir == AttackDir.Right || dir == AttackDir.TopRight)
                            continue;
                    }
                    else if (i == 1 && attacker.creatureType == CreatureType.BigBossNPC) {
                        if (dir == AttackDir.TopLeft || dir == AttackDir.Left || dir == AttackDir.BottomLeft || dir == AttackDir.Bottom || dir == AttackDir.BottomRight)
                            continue;
                    }
                    else if (i == 2 && attacker.creatureType == CreatureType.BigBossNPC) {
                        if (dir == AttackDir.TopLeft || dir == AttackDir.Top || dir == AttackDir.TopRight || dir == AttackDir.Right || dir == AttackDir.BottomRight)
                            continue;
                    }
                    else if (i == 3 && attacker.creatureType == CreatureType.BigBossNPC) {
                        if (dir == AttackDir.BottomLeft || dir == AttackDir.Left || dir == AttackDir.TopLeft || dir == AttackDir.Top || dir == AttackDir.TopRight)
                            continue;
                    }

                    if (attacker.GetAttackDirCount(dir) < 1)
                        continue;

                    // Null here covers off-board, row-wrapped and Empty tiles alike.
                    Tile target = FindTileByAttackDir(orgTileIds[i], dir);
                    if (null == target)
                        continue;

                    if (null == target._linkedCreature) {
                        continue;
                    }

                    if (target._linkedCreature.isDie) {
                        continue;
                    }

                    if (target._linkedCreature.hp == 0) {
                        continue;
                    }

                    if (attacker.teamSide == target._linkedCreature.teamSide) {
                        continue;
                    }

                    orgAttackableTiles.Add(target);
                }
            }

            return orgAttackableTiles;
        }


        /// <summary>
        /// Returns the tile one step from currentTileId in attackDir, or null when the step leaves
        /// the board, wraps across a row edge or lands on an Empty tile. Diagonals validate the
        /// horizontal step first and then the vertical one.
        /// </summary>
        public static Tile FindTileByAttackDir(int currentTileId, AttackDir attackDir) {
			
			int arrayIndex = -1;
			
			// Vertical steps need only a range check, because adding or subtracting tileXCount
			// keeps the column.
			switch (attackDir) {
			// With tileXCount 4 and 20 tiles, Bottom from 17 would be 21, which is out of range,
			// so null is returned.
			case AttackDir.Bottom:
				arrayIndex = currentTileId + (GameHandler.gameData.tileXCount);
				if (arrayIndex > GameHandler.gameData.GetTileCount() - 1)
                    return null;
				break;
				
			// A left step is rejected when it lands in column 3. On a board four tiles wide that
			// is the previous row's last column, so from tile 4, 4 - 1 = 3 and 3 % 4 == 3 means
			// the step wrapped.
			case AttackDir.Left:
                arrayIndex = currentTileId - 1;
				// The negative test also covers stepping left from tile 0.
				if (arrayIndex < 0 || arrayIndex % GameHandler.gameData.tileXCount == 3)
					return null;
				break;
				
			// The horizontal step is validated before moving down, so a wrap is caught even when
			// the final id would be in range.
			case AttackDir.BottomLeft:
                arrayIndex = currentTileId - 1;
                if (arrayIndex < 0 || arrayIndex % GameHandler.gameData.tileXCount == 3)
					return null;

                // After the left step is accepted, the row below must still be on the board.
                arrayIndex = arrayIndex + (GameHandler.gameData.tileXCount);
				if (arrayIndex > GameHandler.gameData.GetTileCount() - 1)
					return null;
				break;
				
			// Left first, then one row up; a negative result means the step went off the top row.
			case AttackDir.TopLeft:
                arrayIndex = currentTileId - 1;
                if (arrayIndex < 0 || arrayIndex % GameHandler.gameData.tileXCount == 3)
					return null;

                arrayIndex = arrayIndex - (GameHandler.gameData.tileXCount);
				if (arrayIndex < 0)
					return null;
				break;
				
			// A right step that lands in column 0 has wrapped into the next row. With tileXCount
			// 4, Right from 7 gives 8, and 8 % 4 == 0, so null is returned.
			case AttackDir.Right:
                arrayIndex = currentTileId + 1;
				// The upper-bound test catches stepping right from the very last tile.
				if (arrayIndex > GameHandler.gameData.GetTileCount() - 1 || arrayIndex % GameHandler.gameData.tileXCount == 0)
					return null;
				break;
				
			// Right first with its wrap test, then one row down with a range test.
			case AttackDir.BottomRight:
                arrayIndex = currentTileId + 1;
				if (arrayIndex > GameHandler.gameData.GetTileCount() - 1 || arrayIndex % GameHandler.gameData.tileXCount == 0)
					return null;
                arrayIndex = arrayIndex + (GameHandler.gameData.tileXCount);
				if (arrayIndex > GameHandler.gameData.GetTileCount() - 1)
					return null;
				break;
				
			// Right first with its wrap test, then one row up; a negative id means the step went
			// off the top row.
			case AttackDir.TopRight:
                arrayIndex = currentTileId + 1;
                if (arrayIndex > GameHandler.gameData.GetTileCount() - 1 || arrayIndex % GameHandler.gameData.tileXCount == 0)
					return null;
                arrayIndex = arrayIndex - (GameHandler.gameData.tileXCount);
				if (arrayIndex < 0)
					return null;
				break;
				
			// Top from the first row gives a negative id and returns null.
			case AttackDir.Top:
                arrayIndex = currentTileId - (GameHandler.gameData.tileXCount);
				if (arrayIndex < 0)
					return null;
				break;
			}

            // A null lookup is passed through as null.
            Tile target = GameHandler.gameData.GetTileInfo(arrayIndex);
            if(null == target) {
                return null;
            }

            // Empty tiles count as "no target", so callers get only occupied tiles or null.
            if(target._attribute == TileAttr.Empty) {
                target = null;
            }

            return target;
		}

        /// <summary>
        /// Uses the same step and wrap rules as FindTileByAttackDir, but reports the creature
        /// linked to the neighbour tile through the out parameter. Every early exit leaves target
        /// null.
        /// </summary>
        public static void FindCreatureByAttackDir(int tileId, AttackDir attackDir, out CreatureActivation target) {

            int arrayIndex = -1;

            // Assigned first so that every return path leaves the out parameter set, as C#
            // requires.
            target = null;

            // The cases match FindTileByAttackDir one for one, including the column 3 test for
            // left steps and the column 0 test for right steps.
            switch (attackDir) {
            case AttackDir.Bottom:
                arrayIndex = tileId + (GameHandler.gameData.tileXCount);
                if (arrayIndex > GameHandler.gameData.GetTileCount() - 1)
                    return;
                break;

            case AttackDir.Left:
                arrayIndex = tileId - 1;
                if (arrayIndex < 0 || arrayIndex % GameHandler.gameData.tileXCount == 3)
                    return;
                break;

            case AttackDir.BottomLeft:
                arrayIndex = tileId - 1;
                if (arrayIndex < 0 || arrayIndex % GameHandler.gameData.tileXCount == 3)
                    return;

                arrayIndex = arrayIndex + (GameHandler.gameData.tileXCount);
                if (arrayIndex > GameHandler.gameData.GetTileCount() - 1)
                    return;
                break;

            case AttackDir.TopLeft:
                arrayIndex = tileId - 1;
                if (arrayIndex < 0 || arrayIndex % GameHandler.gameData.tileXCount == 3)
                    return;

                arrayIndex = arrayIndex - (GameHandler.gameData.tileXCount);
                if (arrayIndex < 0)
                    return;
                break;

            case AttackDir.Right:
                arrayIndex = tileId + 1;
                if (arrayIndex > GameHandler.gameData.GetTileCount() - 1 || arrayIndex % GameHandler.gameData.tileXCount == 0)
                    return;
                break;

            case AttackDir.BottomRight:
                arrayIndex = tileId + 1;
                if (arrayIndex > GameHandler.gameData.GetTileCount() - 1 || arrayIndex % GameHandler.gameData.tileXCount == 0)
                    return;
                arrayIndex = arrayIndex + (GameHandler.gameData.tileXCount);
                if (arrayIndex > GameHandler.gameData.GetTileCount() - 1)
                    return;
                break;

            case AttackDir.TopRight:
                arrayIndex = tileId + 1;
                if (arrayIndex > GameHandler.gameData.GetTileCount() - 1 || arrayIndex % GameHandler.gameData.tileXCount == 0)
                    return;
                arrayIndex = arrayIndex - (GameHandler.gameData.tileXCount);
                if (arrayIndex < 0)
                    return;
                break;

            case AttackDir.Top:
                arrayIndex = tileId - (GameHandler.gameData.tileXCount);
                if (arrayIndex < 0)
                    return;
                break;
            }

            Tile tileInfo = GameHandler.gameData.GetTileInfo(arrayIndex);
            if (null == tileInfo) {
                target = null;
                return;
            }

            // Only Creature and BigBoss tiles yield a creature; a knockback target or any other
            // attribute leaves target null even when a creature is linked.
            if (tileInfo._attribute == TileAttr.Creature || tileInfo._attribute == TileAttr.BigBoss) {
                if (null != tileInfo._linkedCreature) {
                    target = tileInfo._linkedCreature;
                }
            } 
        }

        /// <summary>
        /// Returns the first direction, in loop order, from the attacker's tiles whose neighbour
        /// holds target, or AttackDir.Start when none does. With isCheckArrow false, the attacker's
        /// per-direction counts are ignored. A null target matches the first direction whose
        /// neighbour yields no creature.
        /// </summary>
        public static AttackDir GetAttackDirection(CreatureActivation attacker, CreatureActivation target, bool isCheckArrow = true) {
            // The default is the first tile; the boss branch overwrites it per footprint index.
            int tileId = attacker.tileIndexArray[0];
            if (attacker.IsBigBoss()) {
                for (int i = 0; i < 4; i++) {
                    tileId = attacker.tileIndexArray[i];
                    for (AttackDir dir = AttackDir.TopLeft; dir < AttackDir.Max; dir++) {
                        if (i == 0) {
                            if (dir == AttackDir.BottomLeft || dir == AttackDir.Bottom || dir == AttackDir.BottomRight || dir == AttackDir.Right || dir == AttackDir.TopRight)
                                continue;
                        } else if (i == 1) {
                            if (dir == AttackDir.TopLeft || dir == AttackDir.Left || dir == AttackDir.BottomLeft || dir == AttackDir.Bottom || dir == AttackDir.BottomRight)
                                continue;
                        } else if (i == 2) {
                            if (dir == AttackDir.TopLeft || dir == AttackDir.Top || dir == AttackDir.TopRight || dir == AttackDir.Right || dir == AttackDir.BottomRight)
                                continue;
                        } else if (i == 3) {
                            if (dir == AttackDir.BottomLeft || dir == AttackDir.Left || dir == AttackDir.TopLeft || dir == AttackDir.Top || dir == AttackDir.TopRight)
                                continue;
                        }

                        // Skipping directions without a count means a target next to the attacker
                        // but only in an unsupported direction yields AttackDir.Start.
                        if (true == isCheckArrow) {
                            if (attacker.GetAttackDirCount(dir) < 1) {
                                continue;
                            }
                        }

                        CreatureActivation target2 = null;
                        FindCreatureByAttackDir(tileId, dir, out target2);
                        // Reference comparison of creatures; for a boss, the same target may be
                        // reachable from several footprint tiles, and the first match in index
                        // order wins.
                        if (target2 == target) {
                            return dir;
                        }
                    }
                }
            }
            else {
                for (AttackDir dir = AttackDir.TopLeft; dir < AttackDir.Max; dir++) {
                    if (true == isCheckArrow) {
                        if (attacker.GetAttackDirCount(dir) < 1)
                            continue;
                    }
                    CreatureActivation target2 = null;
                    FindCreatureByAttackDir(tileId, dir, out target2);
                    if (target2 == target) {
                        return dir;
                    }
                }
            }
            // AttackDir.Start is the not-found result for every GetAttackDirection overload.
            return AttackDir.Start;
        }

        /// <summary>
        /// Position-based variant: it matches the target by tile id rather than by creature and
        /// takes the arrow counts from CreatureGameData. A boss footprint is built from
        /// attackerTileIndex. Because FindTileByAttackDir skips Empty tiles, an empty target tile
        /// never matches, and the result is then AttackDir.Start.
        /// </summary>
        public static AttackDir GetAttackDirection(int attackerTileIndex, int targetTileIndex, CreatureGameData attackerGameData, bool isCheckArrow) {
            if (attackerGameData.creatureType == CreatureType.BigBossNPC) {
                // The footprint is anchor, right, below and below-right, in the same order the
                // masks assume.
                List<int> attackTileIndies = new List<int>();
                attackTileIndies.Add(attackerTileIndex);
                attackTileIndies.Add(attackerTileIndex + 1);
                attackTileIndies.Add(attackerTileIndex + GameHandler.gameData.tileXCount);
                attackTileIndies.Add(attackerTileIndex + 1 + GameHandler.gameData.tileXCount);

                for (int i = 0; i < attackTileIndies.Count; i++) {
                    for (AttackDir dir = AttackDir.TopLeft; dir < AttackDir.Max; dir++) {
                        if (i == 0) {
                            if (dir == AttackDir.BottomLeft || dir == AttackDir.Bottom || dir == AttackDir.BottomRight || dir == AttackDir.Right || dir == AttackDir.TopRight)
                                continue;
                        }
                        else if (i == 1) {
                            if (dir == AttackDir.TopLeft || dir == AttackDir.Left || dir == AttackDir.BottomLeft || dir == AttackDir.Bottom || dir == AttackDir.BottomRight)
                                continue;
                        }
                        else if (i == 2) {
                            if (dir == AttackDir.TopLeft || dir == AttackDir.Top || dir == AttackDir.TopRight || dir == AttackDir.Right || dir == AttackDir.BottomRight)
                                continue;
                        }
                        else if (i == 3) {
                            if (dir == AttackDir.BottomLeft || dir == AttackDir.Left || dir == AttackDir.TopLeft || dir == AttackDir.Top || dir == AttackDir.TopRight)
                                continue;
                        }

                        if (true == isCheckArrow) {
                            if (attackerGameData.GetAttackDirCount(dir) < 1)
                                continue;
                        }

                        // Null covers off-board, wrapped and Empty neighbours.
                        Tile target2 = FindTileByAttackDir(attackTileIndies[i], dir);
                        if (null == target2) {
                            continue;
                        }

                        // Compares the id of the stepped-to tile with the requested target id.
                        if (target2._tileId == targetTileIndex) {
                            return dir;
                        }
                    }
                }
            }
            else {
                for (AttackDir dir = AttackDir.TopLeft; dir < AttackDir.Max; dir++) {
                    if (true == isCheckArrow) {
                        if (attackerGameData.GetAttackDirCount(dir) < 1)
                            continue;
                    }
                    Tile target2 = FindTileByAttackDir(attackerTileIndex, dir);
                    if (null == target2) {
                        continue;
                    }

                    if (target2._tileId == targetTileIndex) {
                        return dir;
                    }
                }
            }

            // Returned when no allowed direction reaches targetTileIndex.
            return AttackDir.Start;
        }


        /// <summary>
        /// Same tile-id matching as the previous overload, but the attacker's tiles come from
        /// attackerGameData.tileIndexeArray instead of being built from an anchor. For a boss, that
        /// array is read at indexes 0 to 3 with the same outward masks.
        /// </summary>
        public static AttackDir GetAttackDirection(CreatureGameData attackerGameData, int targetTileIndex, bool isCheckArrow) {
            if (attackerGameData.creatureType == CreatureType.BigBossNPC) {

                for (int i = 0; i < 4; i++) {
                    for (AttackDir dir = AttackDir.TopLeft; dir < AttackDir.Max; dir++) {
                        if (i == 0) {
                            if (dir == AttackDir.BottomLeft || dir == AttackDir.Bottom || dir == AttackDir.BottomRight || dir == AttackDir.Right || dir == AttackDir.TopRight)
                                continue;
                        }
                        else if (i == 1) {
                            if (dir == AttackDir.TopLeft || dir == AttackDir.Left || dir == AttackDir.BottomLeft || dir == AttackDir.Bottom || dir == AttackDir.BottomRight)
                                continue;
                        }
                        else if (i == 2) {
                            if (dir == AttackDir.TopLeft || dir == AttackDir.Top || dir == AttackDir.TopRight || dir == AttackDir.Right || dir == AttackDir.BottomRight)
                                continue;
                        }
                        else if (i == 3) {
                            if (dir == AttackDir.BottomLeft || dir == AttackDir.Left || dir == AttackDir.TopLeft || dir == AttackDir.Top || dir == AttackDir.TopRight)
                                continue;
                        }

                        if (true == isCheckArrow) {
                            if (attackerGameData.GetAttackDirCount(dir) < 1)
                                continue;
                        }

                        // The masks assume tileIndexeArray lists the footprint as top-left,
                        // top-right, bottom-left and bottom-right.
                        Tile target2 = FindTileByAttackDir(attackerGameData.tileIndexeArray[i], dir);
                        if (null == target2) {
                            continue;
                        }

                        if (target2._tileId == targetTileIndex) {
                            return dir;
                        }
                    }
                }
            }
            else {
                for (AttackDir dir = AttackDir.TopLeft; dir < AttackDir.Max; dir++) {
                    if (true == isCheckArrow) {
                        if (attackerGameData.GetAttackDirCount(dir) < 1)
                            continue;
                    }

                    // Non-boss attackers use only the first entry of tileIndexeArray.
                    Tile target2 = FindTileByAttackDir(attackerGameData.tileIndexeArray[0], dir);
                    if (null == target2) {
                        continue;
                    }

                    if (target2._tileId == targetTileIndex) {
                        return dir;
                    }
                }
            }

            // Not-found result, as in the other overloads.
            return AttackDir.Start;
        }

        /// <summary>
        /// Creature-matching variant for a hypothetical position: it takes the attacker's tile, or
        /// boss anchor, from tileId and its per-direction counts from creatureGameData. It then
        /// matches the neighbour's linked creature against target by reference.
        /// </summary>
        public static AttackDir GetAttackDirection (int tileId, CreatureGameData creatureGameData, CreatureActivation target, bool isCheckArrow) {

			if (creatureGameData.creatureType == CreatureType.BigBossNPC) {
                // Footprint built as tileId, tileId+1, then each of those plus tileXCount; with
                // tileXCount 4 and tileId 0 this gives 0, 1, 4 and 5.
                List<int> attackTileIndies = new List<int>();
                attackTileIndies.Add(tileId);
                attackTileIndies.Add(tileId + 1);
                attackTileIndies.Add(attackTileIndies[0] + GameHandler.gameData.tileXCount);
                attackTileIndies.Add(attackTileIndies[1] + GameHandler.gameData.tileXCount);

                for (int i = 0; i < attackTileIndies.Count; i++) {
                    for (AttackDir dir = AttackDir.TopLeft; dir < AttackDir.Max; dir++) {
                        if (i == 0) {
                            if (dir == AttackDir.BottomLeft|| dir == AttackDir.Bottom || dir == AttackDir.BottomRight || dir == AttackDir.Right || dir == AttackDir.TopRight)
                                continue;
                        }
                        else if (i == 1) {
                            if (dir == AttackDir.TopLeft || dir == AttackDir.Left || dir == AttackDir.BottomLeft || dir == AttackDir.Bottom || dir == AttackDir.BottomRight)
                                continue;
                        }
                        else if (i == 2) {
                            if (dir == AttackDir.TopLeft || dir == AttackDir.Top || dir == AttackDir.TopRight || dir == AttackDir.Right || dir == AttackDir.BottomRight)
                                continue;
                        }
                        else if (i == 3) {
                            if (dir == AttackDir.BottomLeft || dir == AttackDir.Left || dir == AttackDir.TopLeft || dir == AttackDir.Top || dir == AttackDir.TopRight)
                                continue;
                        }

                        if (true == isCheckArrow) {
                            if (creatureGameData.GetAttackDirCount(dir) < 1) {
                                continue;
                            }
                        }

                        CreatureActivation target2 = null;
                        // A neighbour with no creature gives null, which matches only when target
                        // itself is null.
                        FindCreatureByAttackDir(attackTileIndies[i], dir, out target2);
                        if (target2 == target) {
                            return dir;
                        }
                    }
                }
            }
            else {
                for (AttackDir dir = AttackDir.TopLeft; dir < AttackDir.Max; dir++) {
                    if (true == isCheckArrow) {
                        if (creatureGameData.GetAttackDirCount(dir) < 1)
                            continue;
                    }
                    CreatureActivation target2 = null;
                    FindCreatureByAttackDir(tileId, dir, out target2);
                    if (target2 == target) {
                        return dir;
                    }
                }
            }
            // Not-found result.
            return AttackDir.Start;
        }

        /// <summary>
        /// Appends the ids of the tiles surrounding target: eight for a single-tile creature,
        /// twelve for a boss's 2×2 block. Candidates off the board or wrapped into the wrong row
        /// are left out. Occupancy is not checked, and the list is not cleared first.
        /// </summary>
        public static void GetSorroundTiles (CreatureActivation target, List<int> attackableTiles) {

            int tileId = -1;
            int beforeY = 0;
            // The boss ring is built from footprint index 0, the top-left tile, and index 2, the
            // bottom-left tile, six candidates each.
            if (target.creatureType == CreatureType.BigBossNPC) {
                // The left neighbour of the top-left tile must stay in its row. With tileXCount 4
                // and index 0 at 8 (row 2), 7 is in row 1 and is skipped.
                tileId = target.tileIndexArray[0] - 1;
                beforeY = target.tileIndexArray[0] / GameHandler.gameData.tileXCount;
                // beforeY is the row the candidate should be in; a different row means the
                // horizontal offset wrapped.
                if (beforeY == tileId / GameHandler.gameData.tileXCount && VerifyTileInMaxTile(tileId)) {
                    attackableTiles.Add(tileId);
                }

                // Top-left diagonal: the expected row is the row above the top-left tile, and the
                // candidate must be in that row.
                tileId = target.tileIndexArray[0] - GameHandler.gameData.tileXCount - 1;
                beforeY = (target.tileIndexArray[0] - GameHandler.gameData.tileXCount) / GameHandler.gameData.tileXCount;
                if (beforeY == tileId / GameHandler.gameData.tileXCount && VerifyTileInMaxTile(tileId)) {
                    attackableTiles.Add(tileId);
                }

                // Straight up keeps the column, so only the range check is needed; the same holds
                // for the next candidate, above the top-right tile.
                tileId = target.tileIndexArray[0] - GameHandler.gameData.tileXCount;
                if (VerifyTileInMaxTile(tileId)) {
                    attackableTiles.Add(tileId);
                }

                tileId = target.tileIndexArray[0] - GameHandler.gameData.tileXCount + 1;
                if (VerifyTileInMaxTile(tileId)) {
                    attackableTiles.Add(tileId);
                }

                // The tile above-right of the block is two columns to the right of index 0 and one
                // row up, and it must stay in that row.
                tileId = target.tileIndexArray[0] - GameHandler.gameData.tileXCount + 2;
                beforeY = (target.tileIndexArray[0] - GameHandler.gameData.tileXCount) / GameHandler.gameData.tileXCount;
                if (beforeY == tileId / GameHandler.gameData.tileXCount && VerifyTileInMaxTile(tileId)) {
                    attackableTiles.Add(tileId);
                }

                // Right of the top-right tile: two columns right of index 0, in the same row.
                tileId = target.tileIndexArray[0] + 2;
                beforeY = target.tileIndexArray[0] / GameHandler.gameData.tileXCount;
                if (beforeY == tileId / GameHandler.gameData.tileXCount && VerifyTileInMaxTile(tileId)) {
                    attackableTiles.Add(tileId);
                }

                // Right of the bottom-right tile, measured from index 2 in the same way.
                tileId = target.tileIndexArray[2] + 2;
                beforeY = target.tileIndexArray[2] / GameHandler.gameData.tileXCount;
                if (beforeY == tileId / GameHandler.gameData.tileXCount && VerifyTileInMaxTile(tileId)) {
                    attackableTiles.Add(tileId);
                }

                // Below-right diagonal: one row under index 2 and two columns right, and it must
                // stay in that row.
                tileId = target.tileIndexArray[2] + GameHandler.gameData.tileXCount + 2;
                beforeY = (target.tileIndexArray[2] + GameHandler.gameData.tileXCount) / GameHandler.gameData.tileXCount;
                if (beforeY == tileId / GameHandler.gameData.tileXCount && VerifyTileInMaxTile(tileId)) {
                    attackableTiles.Add(tileId);
                }

                tileId = target.tileIndexArray[2] + GameHandler.gameData.tileXCount + 1;
                if (VerifyTileInMaxTile(tileId)) {
                    attackableTiles.Add(tileId);
                }

                tileId = target.tileIndexArray[2] + GameHandler.gameData.tileXCount;
                if (VerifyTileInMaxTile(tileId)) {
                    attackableTiles.Add(tileId);
                }

                // Below-left diagonal of the block; the candidate must stay in the row under index
                // 2.
                tileId = target.tileIndexArray[2] + GameHandler.gameData.tileXCount - 1;
                beforeY = (target.tileIndexArray[2] + GameHandler.gameData.tileXCount) / GameHandler.gameData.tileXCount;
                if (beforeY == tileId / GameHandler.gameData.tileXCount && VerifyTileInMaxTile(tileId)) {
                    attackableTiles.Add(tileId);
                }

                tileId = target.tileIndexArray[2] - 1;
                beforeY = target.tileIndexArray[2] / GameHandler.gameData.tileXCount;
                if (beforeY == tileId / GameHandler.gameData.tileXCount && VerifyTileInMaxTile(tileId)) {
                    attackableTiles.Add(tileId);
                }
            }
            else {
                // Single-tile ring, clockwise from the top-left. Diagonal and side candidates are
                // checked against the row they should be in, while straight up and down only get
                // the range check.
                tileId = target.tileIndexArray[0] - GameHandler.gameData.tileXCount - 1;
                beforeY = (target.tileIndexArray[0] - GameHandler.gameData.tileXCount) / GameHandler.gameData.tileXCount;
                if (beforeY == tileId / GameHandler.gameData.tileXCount && VerifyTileInMaxTile(tileId)) {
                    attackableTiles.Add(tileId);
                }

                // Straight up: a negative id off the top row is caught by VerifyTileInMaxTile.
                tileId = target.tileIndexArray[0] - GameHandler.gameData.tileXCount;
                if (VerifyTileInMaxTile(tileId)) {
                    attackableTiles.Add(tileId);
                }

                tileId = target.tileIndexArray[0] - GameHandler.gameData.tileXCount + 1;
                beforeY = (target.tileIndexArray[0] - GameHandler.gameData.tileXCount) / GameHandler.gameData.tileXCount;
                if (beforeY == tileId / GameHandler.gameData.tileXCount && VerifyTileInMaxTile(tileId)) {
                    attackableTiles.Add(tileId);
                }

                // With tileXCount 4 and tile 4 (row 1, column 0), 3 lies in row 0 and is skipped.
                tileId = target.tileIndexArray[0] - 1;
                beforeY = target.tileIndexArray[0] / GameHandler.gameData.tileXCount;
                if (beforeY == tileId / GameHandler.gameData.tileXCount && VerifyTileInMaxTile(tileId)) {
                    attackableTiles.Add(tileId);
                }

                tileId = target.tileIndexArray[0] + 1;
                beforeY = target.tileIndexArray[0] / GameHandler.gameData.tileXCount;
                if (beforeY == tileId / GameHandler.gameData.tileXCount && VerifyTileInMaxTile(tileId)) {
                    attackableTiles.Add(tileId);
                }

                tileId = target.tileIndexArray[0] + GameHandler.gameData.tileXCount - 1;
                beforeY = (target.tileIndexArray[0] + GameHandler.gameData.tileXCount) / GameHandler.gameData.tileXCount;
                if (beforeY == tileId / GameHandler.gameData.tileXCount && VerifyTileInMaxTile(tileId)) {
                    attackableTiles.Add(tileId);
                }

                tileId = target.tileIndexArray[0] + GameHandler.gameData.tileXCount;
                if (VerifyTileInMaxTile(tileId)) {
                    attackableTiles.Add(tileId);
                }

                tileId = target.tileIndexArray[0] + GameHandler.gameData.tileXCount + 1;
                beforeY = (target.tileIndexArray[0] + GameHandler.gameData.tileXCount) / GameHandler.gameData.tileXCount;
                if (beforeY == tileId / GameHandler.gameData.tileXCount && VerifyTileInMaxTile(tileId)) {
                    attackableTiles.Add(tileId);
                }
            }
        }

        /// <summary>
        /// Returns true only when every neighbour id of targetTile is on the board. It does not
        /// read any tile's attribute or contents. Column 0 checks five neighbours without the left
        /// side, column 3 checks five without the right side, and all other columns check eight.
        /// </summary>
        public static bool IsSurroundEmptyTile(int targetTile) {
            int tileId = -1;
            // With tileXCount 4, tile 0 fails at once because 0 - 4 is negative, so any tile in
            // the first row returns false.
            if (targetTile % GameHandler.gameData.tileXCount == 0) {
                tileId = targetTile - GameHandler.gameData.tileXCount;
                if (VerifyTileInMaxTile(tileId) == false) {
                    return false;
                }

                tileId = targetTile - GameHandler.gameData.tileXCount + 1;
                if (VerifyTileInMaxTile(tileId) == false) {
                    return false;
                }

                tileId = targetTile + 1;
                if (VerifyTileInMaxTile(tileId) == false) {
                    return false;
                }

                tileId = targetTile + GameHandler.gameData.tileXCount;
                if (VerifyTileInMaxTile(tileId) == false) {
                    return false;
                }

                tileId = targetTile + GameHandler.gameData.tileXCount + 1;
                if (VerifyTileInMaxTile(tileId) == false) {
                    return false;
                }

            }
            else if (targetTile % GameHandler.gameData.tileXCount == 3) {
                // In column 3 the right-hand neighbours are skipped; on a board four tiles wide
                // that is the last column.
                tileId = targetTile - GameHandler.gameData.tileXCount - 1;
                if (VerifyTileInMaxTile(tileId) == false) {
                    return false;
                }

                tileId = targetTile - GameHandler.gameData.tileXCount;
                if (VerifyTileInMaxTile(tileId) == false) {
                    return false;
                }

                tileId = targetTile - 1;
                if (VerifyTileInMaxTile(tileId) == false) {
                    return false;
                }

                tileId = targetTile + GameHandler.gameData.tileXCount - 1;
                if (VerifyTileInMaxTile(tileId) == false) {
                    return false;
                }

                tileId = targetTile + GameHandler.gameData.tileXCount;
                if (VerifyTileInMaxTile(tileId) == false) {
                    return false;
                }

            }
            else {
                // Interior columns check all eight neighbours; any tile in the first or last row
                // returns false.
                tileId = targetTile - GameHandler.gameData.tileXCount - 1;
                if (VerifyTileInMaxTile(tileId) == false) {
                    return false;
                }

                tileId = targetTile - GameHandler.gameData.tileXCount;
                if (VerifyTileInMaxTile(tileId) == false) {
                    return false;
                }

                tileId = targetTile - GameHandler.gameData.tileXCount + 1;
                if (VerifyTileInMaxTile(tileId) == false) {
                    return false;
                }

                tileId = targetTile - 1;
                if (VerifyTileInMaxTile(tileId) == false) {
                    return false;
                }

                tileId = targetTile + 1;
                if (VerifyTileInMaxTile(tileId) == false) {
                    return false;
                }

                tileId = targetTile + GameHandler.gameData.tileXCount - 1;
                if (VerifyTileInMaxTile(tileId) == false) {
                    return false;
                }

                tileId = targetTile + GameHandler.gameData.tileXCount;
                if (VerifyTileInMaxTile(tileId) == false) {
                    return false;
                }

                tileId = targetTile + GameHandler.gameData.tileXCount + 1;
                if (VerifyTileInMaxTile(tileId) == false) {
                    return false;
                }
            }

            // Reached only when every checked neighbour id is within range.
            return true;
        }

        /// <summary>
        /// Returns the id of the first tile, in tileInfos enumeration order, whose tile object
        /// reports IsHealObject, or -1 when no tile has one.
        /// </summary>
        public static int FindHealObjectTile () {
            // Stops at the first match, so with several heal objects the one returned depends on
            // dictionary order.
            foreach (KeyValuePair<int, Tile> tile in GameHandler.gameData.tileInfos) {
                TileObject tileObj = tile.Value._tileObjectInfo;
                if (tileObj.IsHealObject()) {
                    return tile.Value._tileId;
                }
            }
            return -1;
        }

        /// <summary>
        /// Appends the creatures that a jump onto targetTileId would displace. For a boss, every
        /// creature linked to one of the four landing footprint tiles is added, except the jumper
        /// itself. For other creatures, whatever is linked to the single target tile is added.
        /// </summary>
        public static void GetKnockbackTargetByJump(CreatureActivation jumpCreature, int targetTileId, ref List<CreatureActivation> knockbackTargets) {
            foreach (KeyValuePair<int, Tile> tile in GameHandler.gameData.tileInfos) {
                // The creature type is checked inside the loop, so the boss branch scans every
                // tile and tests it against all four footprint ids.
                if(jumpCreature.creatureType == CreatureType.BigBossNPC) {
                    
                    // Null links and the jumper itself are skipped; a creature linked from several
                    // footprint tiles is added once per tile.
                    if (tile.Value._tileId == targetTileId && null != tile.Value._linkedCreature && tile.Value._linkedCreature != jumpCreature) {
                        knockbackTargets.Add(tile.Value._linkedCreature);
                    }
                    if (tile.Value._tileId == targetTileId + 1 && null != tile.Value._linkedCreature && tile.Value._linkedCreature != jumpCreature) {
                        knockbackTargets.Add(tile.Value._linkedCreature);
                    }
                    if (tile.Value._tileId == targetTileId + GameHandler.gameData.tileXCount && null != tile.Value._linkedCreature && tile.Value._linkedCreature != jumpCreature) {
                        knockbackTargets.Add(tile.Value._linkedCreature);
                    }
                    if (tile.Value._tileId == targetTileId + 1 + GameHandler.gameData.tileXCount && null != tile.Value._linkedCreature && tile.Value._linkedCreature != jumpCreature) {
                        knockbackTargets.Add(tile.Value._linkedCreature);
                    }
                } else {
                    // The non-boss branch stops at the first tile whose id equals targetTileId.
                    if(tile.Value._tileId == targetTileId) {
                        // The entry is whatever _linkedCreature holds, null included, so callers
                        // must handle null entries.
                        knockbackTargets.Add(tile.Value._linkedCreature);
                        return;
                    }
                }
            }
        }
    }
}
