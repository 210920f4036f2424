using UnityEngine;
using creatures;

/// <summary>
/// Needs a UIButton on the same object, since closing is gated on that button's enabled state.
/// </summary>
public class CloseWithCheckNextDirection : MonoBehaviour
{
    private UIButton _closeButton = null;

    void Awake()
    {
        _closeButton = gameObject.GetComponent<UIButton>();
    }

    /// <summary>
    /// The back-key block is raised on every enable and cleared only in DestoryThisObject.
    /// </summary>
    void OnEnable()
    {
        // 다이렉션 특수 뷰이므로 백키 이벤트를 받지 않는다.
        Creatures.ContentsViewBase._backController.isNotBackKey = true;
    }

    void Update()
    {
        // Escape is the Android back key; the Windows editor check lets the same path run while
        // testing.
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                DestoryThisObject();
            }
        }
    }

    void OnClick()
    {
    }

    // 특수 전투 다이렉트 팝업에서만 사용한다.
    public void MoveAchievmentView()
    {
        // The view opens even when the close button is disabled, in which case this popup stays
        // open.
        Creatures.ContentsViewBase.GetView(Creatures.ViewNo.AchievementsView).OpenView();
        DestoryThisObject();
    }

    public void DestoryThisObject()
    {
        // 닫기 버튼 입력을 받지 않으면 파괴하지 않는다.
        if (_closeButton.isEnabled == true)
        {
            // 다이렉션 특수 뷰이므로 파괴되면 백키 이벤트를 받지 않으나 미리 플래그를 리셋 하도록 한다.
            Creatures.ContentsViewBase._backController.isNotBackKey = false;

            Destroy(gameObject);
            // Destroy takes effect at the end of the frame, so the handler still runs in this
            // frame with the object alive.
            Creatures.UIPopupDirectionHandler.instance.CheckWithDirection();
        }
    }
}
