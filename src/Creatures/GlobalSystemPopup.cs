using UnityEngine;

namespace Creatures
{	
	/// <summary>
	/// 전역으로 사용하는 시스템 팝업 스크립트
	/// </summary>
	public class GlobalSystemPopup : MonoSingleton<GlobalSystemPopup>
	{
		/// <summary>
		/// 팝업
		/// </summary>
		public static SystemPopup popup;

        /// <summary>
        /// 팝업 호출
        /// </summary>
        public void Awake()
        {
            // Builds one shared system popup under this object and moves it under the scene's
            // UIRoot when there is one, so NGUI lays it out.
            popup = ResourceLoader.CreatePrefab("UI/Popup/", "00_SystemSmallPopup", transform).GetComponent<SystemPopup>();
            if (null != UnityEngine.Object.FindObjectOfType<UIRoot>())
            {
                transform.parent = UnityEngine.Object.FindObjectOfType<UIRoot>().transform;
            }

            transform.localPosition = Vector3.zero;
            transform.localScale = Vector3.one;

            popup.OpenPopup(true);
        }

		/// <summary>
		/// 오픈키
		/// </summary>
		static int _openKey = -1;

		/// <summary>
		/// 한버튼 레이아웃의 설정으로 변경
		/// </summary>
		/// <param name="isTrue"></param>
		public static void SetOneButtonLayout(bool isTrue)
		{
			if (isTrue)
			{
				popup.HideCancelButton(true);
			}
			else
			{
				popup.HideCancelButton(false);
			}
		}

		/// <summary>
		/// 오픈키 없이 실행하기
		/// </summary>
		public static void OpenPopup()
		{
			// A keyed owner holds the popup; a keyless open is ignored until that key is released.
			if (_openKey > 0) return;

			_openKey = -1;
            MonoSingleton<GlobalSystemPopup>.instance.gameObject.SetActive(true);
            popup.gameObject.SetActive(true);
            popup.OpenPopup(true);
		}

		/// <summary>
		/// 오픈키 없이 닫기
		/// </summary>
		public static void ClosePopup()
		{
            // A keyless close hides the whole host only when no key holds it; the popup itself
            // closes either way.
            if (_openKey < 0)
            {
                MonoSingleton<GlobalSystemPopup>.instance.gameObject.SetActive(false);
            }
            if (null != popup)
            {
                popup.ClosePopup();
            }
		}

		/// <summary>
		/// 오픈키로 실행하기
		/// </summary>
		/// <param name="openKey">자신의 이벤트만 끌 수 있게 하는 키</param>
		public static void OpenPopup(int openKey)
		{
			// Overwrites any earlier key; only the last caller's key hides the host on close.
			_openKey = openKey;
            MonoSingleton<GlobalSystemPopup>.instance.gameObject.SetActive(true);
            popup.gameObject.SetActive(true);
            popup.OpenPopup(false);
		}

		/// <summary>
		/// 오픈키로 닫기
		/// </summary>
		/// <param name="closeKey">자신의 이벤트만 끌 수 있게 하는 키</param>
		public static void ClosePopup(int closeKey)
		{
            // Ignored when the popup is not open, so a double close changes nothing.
            if (!popup.isOpen)
            {
                return;
            }

            // A wrong key still closes the popup and clears the key, but leaves the host object
            // active.
            if(_openKey == closeKey)
            {
                MonoSingleton<GlobalSystemPopup>.instance.gameObject.SetActive(false);
            }
			_openKey = -1;

            if (null != popup)
            {
                popup.ClosePopup();
            }
		}

		/// <summary>
		/// 팝업 텍스트 변경
		/// </summary>
		/// <param name="title">제목</param>
		/// <param name="message">내용</param>
		/// <param name="isCancel">캔슬 버튼을 열어두기</param>
		public static void SetPopup(string title, string message, bool isCancel = true)
		{
            popup.SetPopup(title, message, isCancel);
		}

        /// <summary>
        /// 비용
        /// </summary>
        /// <param name="value"></param>
        public static void SetCostValue(int value, ItemType itemType = ItemType.Gold)
        {
            popup.SetCostValue(value, itemType);
        }


		/// <summary>
		/// 확인버튼의 콜백 설정
		/// </summary>
		/// <param name="func">설정할 이벤트</param>
		public static void SetConfirmationFunc(EventDelegate.Callback func)
		{
            popup.SetConfirmationFunc(func);
		}

		/// <summary>
		/// 취소버튼의 콜백 설정
		/// </summary>
		/// <param name="func">설정할 이벤트</param>
		public static void SetCancelFunc(EventDelegate.Callback func)
		{
            popup.SetCancelFunc(func);
		}

        /// <summary>
        /// 닫힘버튼의 콜백 설정
        /// 확인이나 취소등과 관계없이 실행된다
        /// </summary>
        /// <param name="func"></param>
        public static void SetCloseAfterFunc(EventDelegate.Callback func)
        {
            popup.SetCloseAfterFunc(func);
        }


        /// <summary>
        /// 팝업 객체 뎁스 설정.
        /// </summary>
        /// <param name="depth"></param>
        public static void SetDepth(int depth)
        {
            // Reads the UIPanel on the popup object; it must have one.
            popup.GetComponent<UIPanel>().depth = depth;
        }
	}
}
