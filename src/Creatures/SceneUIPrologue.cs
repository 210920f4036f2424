using UnityEngine;

using creatures;

namespace Creatures
{
    public class SceneUIPrologue : MonoBehaviour
    {
        // Use this for initialization
        void Awake()
        {
            Transform labels = transform.FindChild("Prologue_UI_Label");
            
            GameObject font = null;
            UIFont uiFont = null;
            
            // The font prefab is created only when labels exist, and it is parented under the
            // label root.
            if (labels.childCount > 0)
            {
                font = ResourceLoader.CreatePrefab("Fonts/YoonGo100", labels);
                uiFont = font.GetComponent<UIFont>();
            }

            for (int i = 0; i < labels.childCount; ++i)
            {
                Transform child = labels.GetChild(i);
                // Only grandchildren of the label root are retargeted; each must carry a UILabel
                // or the loop throws.
                for (int j = 0; j < child.childCount; ++j)
                {
                    Transform subchild = child.GetChild(j);
                    UILabel label = subchild.GetComponent<UILabel>();
                    label.bitmapFont = uiFont;
                }
            }
        }

        /// <summary>
        /// A tap ends the prologue: on to the tutorial dungeon that LoginSceneUI.RunTutorial set
        /// up, through the loading scene.
        /// </summary>
        void OnClick()
        {
            SceneChanger.ChangeScene(SceneList.Tutorial);
        }
    }
}
