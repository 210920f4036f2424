/*
 * Shows a shared Tooltip at the mouse position. The static OpenTooltip first prepares the
 * singleton through TooltipSetting, then forwards the text. TooltipSetting creates the tooltip
 * prefab once and reparents this object under the scene's UIRoot, if there is one. It then moves
 * the object to where a ray from the mouse hits a collider, resets its scale and sets one layer on
 * the whole hierarchy.
 */
using UnityEngine;

namespace Creatures
{
    public class GlobalTooltip : MonoSingleton<GlobalTooltip>
    {
        public static Tooltip tooltip = null;
        public void TooltipSetting() 
        {   
            if(null == tooltip) 
                tooltip = ResourceLoader.CreatePrefab("UI/", "Tooltip", transform).GetComponentInChildren<Tooltip>(); 
            
            if(null != GameObject.FindObjectOfType<UIRoot>()) 
                transform.parent = GameObject.FindObjectOfType<UIRoot>().transform;
            
            // The position changes only when the ray hits something; otherwise the previous
            // position stays.
            Ray mousePoint = Camera.allCameras[3].ScreenPointToRay(Input.mousePosition);
            
            RaycastHit hit;
            if (Physics.Raycast(mousePoint, out hit))         
                transform.position = hit.point;  

            transform.localScale = Vector3.one;    
            SetLayerRecursively(gameObject, 15);
             
        }

        public static void OpenTooltip(string str, bool isAutoLineChanger = true)
        {
            MonoSingleton<GlobalTooltip>.instance.TooltipSetting();
            tooltip.OpenTooltip(str, isAutoLineChanger);  
        }
        public void TooltipOpen(string str)
		{
			OpenTooltip(str, true);
		}  

        /// <summary>
        /// Applies the layer depth-first to the object and all of its descendants.
        /// </summary>
        private void SetLayerRecursively(GameObject obj, int newLayer)
        {
            if (null == obj)   
                return;  

            obj.layer = newLayer;

            foreach (Transform child in obj.transform)
            {
                if (null == child)
                    continue;

                SetLayerRecursively(child.gameObject, newLayer);
            }
        }
    }
}
