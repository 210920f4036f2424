/*
 * On Start, binds each child's button click to OpenView of the content view whose number equals
 * that child's key.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
    public class MenuListView : MonoBehaviour
    {
        public void Start()
        {
            Initialize();
        }

        //이벤트.
        public void Initialize()
        {
            Dictionary<int, GameObject> childList = UI.GetUIChildList<GameObject>(this.gameObject);

            foreach (KeyValuePair<int, GameObject> child in childList)
            {
                // Each child key is cast to ViewNo, so every key must match a view number.
                ContentsViewBase view = ContentsViewBase.GetView((ViewNo)child.Key);
                EventDelegate.Add(child.Value.GetComponent<UIButton>().onClick, view.OpenView);
            }
        }
    }
}
