/*
 * Builds resource folder and path strings for creature prefabs, dungeon objects and maps, UI
 * effects and localized NGUI effects. The dungeon helpers choose the PvP or the single-player
 * folder from the current area type in GameHandler.gameData, and the NGUI effect path depends on
 * the configured language.
 */
using System;
using System.Text;
using Creatures;
using UnityEngine;
namespace Creatures
{
public class Path
{
    public static string GetCreatureFolder(string prefabName)
    {
        string answer = string.Empty;
        string[] split = prefabName.Split(new char[] { '_' });

        // Uses the number before the first underscore: "153_x" gives 153, which maps to
        // Creature02. A name without an underscore is parsed whole, and a non-numeric prefix makes
        // Convert.ToInt32 throw FormatException.
        int prefabIndex = Convert.ToInt32(split[0]);

        if (prefabIndex >= 1 && prefabIndex <= 100)
        {
            answer = "Creature/Creature01/";
        }
        else if (prefabIndex >= 101 && prefabIndex <= 200)
        {
            answer = "Creature/Creature02/";
        }
        else if (prefabIndex >= 201 && prefabIndex <= 300)
        {
            answer = "Creature/Creature03/";
        }
        else if (prefabIndex >= 301 && prefabIndex <= 400)
        {
            answer = "Creature/Creature04/";
        }
        else if (prefabIndex >= 401 && prefabIndex <= 500)
        {
            answer = "Creature/Creature05/";
        }
        else if (prefabIndex >= 501 && prefabIndex <= 600)
        {
            answer = "Creature/Creature05/";
        }
        else if (prefabIndex >= 601 && prefabIndex <= 700)
        {
            answer = "Creature/Creature05/";
        }
        else if (prefabIndex >= 701 && prefabIndex <= 800)
        {
            answer = "Creature/Creature05/";
        }
        else if (prefabIndex >= 801 && prefabIndex <= 900)
        {
            answer = "Creature/Creature05/";
        }
        else if (prefabIndex >= 901 && prefabIndex <= 1000)
        {
            answer = "Creature/Creature05/";
        }

        // Every index from 401 to 1000 maps to Creature05, and indexes outside 1–1000 return the
        // empty string.
        return answer;
    }

    public static string GetObjectName(string objectName)
    {
        StringBuilder path = new StringBuilder("EffectUI/");
        path.Append(objectName);

        return path.ToString();
    }

    public static string GetDungeonObjectFolder(string prefabName)
    {
        string folder = string.Empty;

        // Names containing either item marker use the common folder in every area; Contains is
        // case-sensitive here.
        if (prefabName.Contains("obj_item_creature") || prefabName.Contains("obj_item_heart_01"))
        {
            folder = "DungeonCommon/";
        }
        else
        {
            if (GameHandler.gameData.GetAreaType() == AreaType.Battle)
            {
                folder = "DungeonPvP/";
            }
            else
            {
                folder = "DungeonSingle/";
            }
        }

        return folder;
    }

    public static string GetDungeonMapFolder()
    {
        if (GameHandler.gameData.GetAreaType() == AreaType.Battle)
        {
            return "DungeonPvP/";
        }
        else
        {
            return "DungeonSingle/";
        }
    }

    public static string GetEffectNGUIPath(string effectName)
    {
        StringBuilder builder = new StringBuilder();

        // Languages other than TWN and KOR get no folder prefix, so the result is just effectName.
        if (CreaturesConfig._language == LocalizingNations.TWN)
        {
            builder.Append("EffectNGUI/");
        }
        else if (CreaturesConfig._language == LocalizingNations.KOR)
        {
            builder.Append("EffectNGUI_KOR/");
        }

        builder.Append(effectName);

        return builder.ToString();
    }


}
}
