/*
 * Keeps one shared popup-menu button, created lazily from the UI/PopupMenu prefab under the
 * singleton. OpenPopupMenu shows it at a world position and wires the caller's action followed by
 * ClosePopupMenu, so one click runs the action and then hides the menu.
 */
namespace Creatures
{
    using UnityEngine;

    public class GlobalPopupMenu : MonoSingleton<GlobalPopupMenu>
    {
        public static UIButton popupMenu = null;

        public void Awake()
        {
            this.InitMenuPopup();
        }

        public static void ClosePopupMenu()
        {
            popupMenu.onClick.Clear();
            popupMenu.gameObject.SetActive(false);
        }

        private void InitMenuPopup()
        {
            // The field is static, so the prefab is instantiated once and reused on later calls.
            if (null == popupMenu)
            {
                GameObject menuObject = ResourceLoader.CreatePrefab("UI/", "PopupMenu", base.transform);
                popupMenu = menuObject.GetComponent<UIButton>();
            }
        }

        public static void OpenPopupMenu(EventDelegate del, Vector3 pos)
        {
            MonoSingleton<GlobalPopupMenu>.instance.InitMenuPopup();
            popupMenu.gameObject.SetActive(true);
            popupMenu.transform.position = pos;
            popupMenu.onClick.Clear();
            EventDelegate.Add(popupMenu.onClick, del);
            EventDelegate.Add(popupMenu.onClick, new EventDelegate.Callback(GlobalPopupMenu.ClosePopupMenu));
        }
    }
}
