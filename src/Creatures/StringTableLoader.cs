/*
 * Keeps the game-wide language choice, starting at KOR. The table classes compare their own loaded
 * language with it and reload their strings when the two differ.
 */
using UnityEngine;

namespace Creatures
{
    internal class StringTableLoader : GSingleton<StringTableLoader>
    {
        LocalizingNations _curNation = LocalizingNations.KOR; //기본 한글

        public LocalizingNations localizing { get { return _curNation; } }

        public void ChangeLocalizeNation(LocalizingNations nation)
        {
            _curNation = nation;
        }
    }
}
