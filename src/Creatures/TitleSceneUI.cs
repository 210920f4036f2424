/*
 * Sets the title logo sprite by the configured language. Awake follows UI Root, then Title_01,
 * then Creature_Logo to reach the logo's SpriteRenderer. When found, it swaps in the KOR or TWN
 * sprite assigned in the Inspector; any other language keeps the renderer's existing sprite.
 */
using UnityEngine;

using creatures;

namespace Creatures
{
public class TitleSceneUI : MonoBehaviour
{

    /// <summary>
    /// Assigned in the Inspector. A null left here clears the logo for that language.
    /// </summary>
    public Sprite _launchedLogoKOR = null;
    public Sprite _launchedLogoTWN = null;

    GameObject _loginBox;
    GameObject _titleImage = null;
    void Awake()
    {
        SpriteRenderer launchedLogo = null;

        Transform screenManager = GameObject.Find("UI Root").transform;


        if (screenManager != null)
        {
            Transform title = screenManager.FindChild("Title_01");
            if (title != null)
            {
                Transform logo = title.FindChild("Creature_Logo");
                if (logo != null)
                {
                    launchedLogo = logo.GetComponent<SpriteRenderer>();
                }
            }
        }


        if (launchedLogo != null)
        {
            if (CreaturesConfig._language == LocalizingNations.KOR)
            {
                launchedLogo.sprite = _launchedLogoKOR;
            }
            else if (CreaturesConfig._language == LocalizingNations.TWN)
            {
                launchedLogo.sprite = _launchedLogoTWN;
            }
        }
    }
}
}
