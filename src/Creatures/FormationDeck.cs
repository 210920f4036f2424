/*
 * Models a deck of four creature slots indexed by the Formation enum, where a null slot is empty.
 * The static current points to the active deck and is set by ChangeDefaultDeck or
 * ChangeCurrentDeck; IsInCurrentDeck reads it, so one of those must have run. The UI methods
 * refuse changes that would leave the leader slot empty or push the total cost above StorageUser's
 * maxDeckCost. On refusal they open a caution popup and return false. The static checks search
 * every deck in StorageUser's formationDeckList.
 */
using System.Collections.Generic;

namespace Creatures
{
    public class FormationDeck
    {
        private int _index = -1;

        /// <summary>
        /// Always has four entries; the loops and range checks in this class assume that size.
        /// </summary>
        private CreatureData[] _creaturesInDeck = new CreatureData[4];

        public static FormationDeck current = null;

        /// <summary>
        /// Reads exactly the first four server records, so the list needs at least four. A
        /// creature_data_id of zero or less leaves that slot empty, and the deck index stays -1.
        /// </summary>
        public FormationDeck(List<creatures.Creature> creatureList)
        {
            for (Formation i = Formation.Leader; (int)i < 4; ++i)
            {
                if (creatureList[(int)i].creature_data_id > 0)
                {
                    CreatureData creatureData = new CreatureData(creatureList[(int)i]);

                    _creaturesInDeck[(int)i] = creatureData;
                }
                else
                {
                    _creaturesInDeck[(int)i] = null;
                }
            }
        }
        public FormationDeck(int deckIndex)
        {
            _index = deckIndex;
        }

        public int index
        {
            get { return _index; }
            set { _index = value; }
        }

        public CreatureData[] creaturesInDeck
        {
            get { return _creaturesInDeck; }
        }

        /// <summary>
        /// Lists creature ids in slot order, with 0 standing for an empty slot.
        /// </summary>
        public List<int> creaturesInSortedDeck
        {
            get
            {
                List<int> sortedDeck = new List<int>();

                foreach (CreatureData decks in _creaturesInDeck)
                {
                    if (null == decks)
                    {
                        sortedDeck.Add(0);
                    }
                    else
                    {
                        sortedDeck.Add(decks.creatureId);
                    }
                }
                return sortedDeck;
            }
        }

        /// <summary>
        /// Returns the slot holding the given creature id, or Formation.None when no slot does.
        /// </summary>
        public Formation GetCreatureFormationById(int creatureId)
        {
            for (int i = 0; i < 4; ++i)
            {
                if (null == _creaturesInDeck[i])
                {
                    continue;
                }

                if (_creaturesInDeck[i].creatureId == creatureId)
                {
                    return (Formation)i;
                }
            }

            return Formation.None;

        }

        public void SetFormationDeck(CreatureData data, Formation formation)
        {
            _creaturesInDeck[(int)formation] = data;
        }

        /// <summary>
        /// Out-of-range formations such as Formation.None give null instead of an index error.
        /// </summary>
        public CreatureData GetCreatureData(Formation formation)
        {
            if (Formation.Leader > formation || 4 <= (int)formation)
            {
                return null;
            }

            return _creaturesInDeck[(int)formation];
        }

        public bool IsInDeck(int creatureId)
        {
            for (int i = 0; i < 4; ++i)
            {
                if (null == _creaturesInDeck[i])
                {
                    continue;
                }

                if (creatureId == _creaturesInDeck[i].creatureId)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Clears only the first matching slot and, unlike UnEquipFormation, does not protect the
        /// leader.
        /// </summary>
        public bool UnEquipFromCreatureId(int uniqueID)
        {
            for (Formation i = Formation.Leader; (int)i < 4; ++i)
            {
                if (null == _creaturesInDeck[(int)i])
                {
                    continue;
                }

                if (_creaturesInDeck[(int)i].creatureId == uniqueID)
                {
                    _creaturesInDeck[(int)i] = null;
                    return true;
                }
            }
            return false;
        }

        public void ChangeDefaultDeck()
        {
            current = this;
        }

        /// <summary>
        /// Sums the table cost of each occupied slot.
        /// </summary>
        public int GetDeckTotalCost()
        {
            int deckCost = 0;
            for (int i = 0; i < 4; ++i)
            {
                if (null == _creaturesInDeck[i])
                {
                    continue;
                }

                deckCost += TableCreature.GetCost(_creaturesInDeck[i].tableIndex);
            }

            return deckCost;
        }

        #region UI_Method

        public bool ChangeFormation(Formation formation, int newOwnerCreatureId)
        {
            var storage = GSingleton<StorageUser>.instance;

            CreatureData newData = storage.GetCreatureDataAsNo(newOwnerCreatureId);

            // An id of zero or less means removing the creature, which the leader slot refuses.
            if ((Formation.Leader == formation) && newOwnerCreatureId <= 0)
            {
                GlobalSystemPopup.OpenPopup();
                GlobalSystemPopup.SetPopup("Title_Caution", "Cont_CautionUnequip", false);
                return false;
            }

            // The cost check swaps the outgoing slot's cost for the incoming one. A total of 20
            // with an outgoing cost of 5 and an incoming cost of 8 gives 23, which is refused if
            // maxDeckCost is 22.
            int deckCost = GetDeckTotalCost();

            int newTableId = newData.tableIndex;
            if (_creaturesInDeck[(int)formation] != null)
            {
                deckCost -= TableCreature.GetCost(_creaturesInDeck[(int)formation].tableIndex);
            }
            deckCost += TableCreature.GetCost(newTableId);
            if (deckCost > storage.maxDeckCost)
            {
                GlobalSystemPopup.OpenPopup();
                GlobalSystemPopup.SetPopup("Title_Caution", "kCostOver", false);
                return false;
            }

            _creaturesInDeck[(int)formation] = newData;
            return true;
        }

        public bool UnEquipFormation(Formation formationDst)
        {
            if (Formation.Leader == formationDst)
            {
                GlobalSystemPopup.OpenPopup();
                GlobalSystemPopup.SetPopup("Title_Caution", "Cont_CautionUnequip", false);
                return false;
            }

            _creaturesInDeck[(int)formationDst] = null;

            return true;
        }

        /// <summary>
        /// Swaps two slots. A swap that would move an empty slot into the leader position is
        /// refused in either argument order.
        /// </summary>
        public bool ChangeFormation(Formation formationDst, Formation formationSrc)
        {
            if ((Formation.Leader == formationDst) && (null == _creaturesInDeck[(int)formationSrc]))
            {
                GlobalSystemPopup.OpenPopup();
                GlobalSystemPopup.SetPopup("Title_Caution", "Cont_CautionUnequip", false);
                return false;
            }

            if ((Formation.Leader == formationSrc) && (null == _creaturesInDeck[(int)formationDst]))
            {
                GlobalSystemPopup.OpenPopup();
                GlobalSystemPopup.SetPopup("Title_Caution", "Cont_CautionUnequip", false);
                return false;
            }

            CreatureData temY = _creaturesInDeck[(int)formationDst];
            _creaturesInDeck[(int)formationDst] = _creaturesInDeck[(int)formationSrc];
            _creaturesInDeck[(int)formationSrc] = temY;

            return true;
        }


        public static void ChangeCurrentDeck(FormationDeck deck)
        {
            current = deck;
        }

        public static bool IsInMyDecks(int creatureNo)
        {
            if (creatureNo < 0)
            {
                return false;
            }
            CreatureData creatureData = GSingleton<StorageUser>.instance.GetCreatureDataAsNo(creatureNo);

            return IsInMyDecks(creatureData);
        }

        /// <summary>
        /// Scans every stored deck and stops at the first slot whose creature id matches.
        /// </summary>
        public static bool IsInMyDecks(CreatureData creatureData)
        {
            bool isInDecks = false;
            foreach (FormationDeck deck in GSingleton<StorageUser>.instance.formationDeckList.Values)
            {
                for (int i = 0; i < 4; ++i)
                {
                    if (null == deck.creaturesInDeck[i])
                    {
                        continue;
                    }

                    if (creatureData.creatureId == deck.creaturesInDeck[i].creatureId)
                    {
                        isInDecks = true;
                        break;
                    }
                }

                if (true == isInDecks)
                {
                    break;
                }
            }

            return isInDecks;
        }

        /// <summary>
        /// Requires current to be set; a negative id is never counted as in the deck.
        /// </summary>
        public static bool IsInCurrentDeck(CreatureData creatureData)
        {
            if (creatureData.creatureId < 0)
            {
                return false;
            }

            bool isInCurDeck = false;
            for (int i = 0; i < 4; ++i)
            {
                if (null == current.creaturesInDeck[i])
                {
                    continue;
                }

                if (creatureData.creatureId == current.creaturesInDeck[i].creatureId)
                {
                    isInCurDeck = true;
                    break;
                }
            }

            return isInCurDeck;
        }

        /// <summary>
        /// Looks the deck up by number and compares the id in slot 0, which must be occupied.
        /// </summary>
        public static bool IsDeckLeader(int deckNo, int creatureNo)
        {
            FormationDeck deck = GSingleton<StorageUser>.instance.formationDeckList[deckNo];

            if (creatureNo == deck.creaturesInDeck[0].creatureId)
            {
                return true;
            }

            return false;
        }

        #endregion
    }
}
