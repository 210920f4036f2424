// -- System


// -- UnityEngine
using UnityEngine;

// -- Creatures
using Creatures;

namespace Creatures
{
/// <summary>
/// Singleton overlay: Open shows it and moves the loaded collider under UI Root, and Close moves it
/// back and hides it. _openKey lets one keyed caller own the overlay.
/// </summary>
public class WaitCollider : MonoSingleton<WaitCollider>
{
    [HideInInspector]
    public GameObject _waitDog;

    [HideInInspector]
    public Transform _waitCollider;

    private float _waitAddedTime = 0.0f;
    public float _waitTime = 0.5f;

    public void Awake()
    {
        // Loads the WaitCollider prefab under this object. The indicator is the second entry
        // UI.GetUIChildList returns, so the prefab needs at least two.
        _waitCollider = ResourceLoader.CreatePrefab("UI/Loading/", "WaitCollider", transform).GetComponent<Transform>();

        var list = UI.GetUIChildList<GameObject>(_waitCollider.gameObject);

        _waitDog = list[1];

    }

    /// <summary>
    /// Resets the timer and hides the indicator, then moves the collider under UI Root at unit
    /// scale and origin; without a UI Root it stays where it is.
    /// </summary>
    public void LockPicking()
    {
        _waitAddedTime = 0.0f;
        _waitDog.SetActive(false);

        var uiRoot = GameObject.Find("UI Root");

        if(null != uiRoot)
        {
            _waitCollider.parent = uiRoot.transform;
            _waitCollider.localScale = Vector3.one;
            _waitCollider.localPosition = Vector3.zero;
        }
    }

    public void UnLockPicking()
    {
        _waitCollider.parent = this.transform;
        _waitCollider.localScale = Vector3.one;
        _waitCollider.localPosition = Vector3.zero;
    }

    public void Update()
    {
        // The indicator appears once more than _waitTime seconds (0.5 by default) have passed
        // since the last LockPicking.
        _waitAddedTime += Time.deltaTime;

        if(_waitAddedTime > _waitTime)
        {
            if(null != _waitDog)
            {
                _waitDog.SetActive(true);
            }
        }
    }

    /// <summary>
    /// -1 means no keyed owner. A positive key makes Open() return early and Close() do nothing, so
    /// only Close with the same key ends it. With key 0, Close() is blocked until Open() resets the
    /// key to -1 or Close(0) runs.
    /// </summary>
    private static int _openKey = -1;

    public static void Open()
    {
        if(_openKey > 0)
            return;

        _openKey = -1;
    
        UIRoot uiRoot = (UIRoot)FindObjectOfType(typeof(UIRoot));

        MonoSingleton<WaitCollider>.instance.gameObject.SetActive(true);
        MonoSingleton<WaitCollider>.instance.LockPicking();
    }

    public static void Close()
    {
        if(null == MonoSingleton<WaitCollider>.instance)
        {
            return;
        }

        if(_openKey < 0)
        {
            MonoSingleton<WaitCollider>.instance.UnLockPicking();
            MonoSingleton<WaitCollider>.instance.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Destroys the singleton component and then its GameObject.
    /// </summary>
    public void DestoryWaitCollider()
    {
        if(MonoSingleton<WaitCollider>.instance)
        {
            Destroy(MonoSingleton<WaitCollider>.instance);
            Destroy(MonoSingleton<WaitCollider>.instance.gameObject);
        }
    }


    public static void Open(int openKey)
    {
        // Overwrites any earlier key, so the latest keyed caller owns the overlay.
        _openKey = openKey;

        MonoSingleton<WaitCollider>.instance.gameObject.SetActive(true);
        MonoSingleton<WaitCollider>.instance.LockPicking();
    }

    public static void Close(int closeKey)
    {
        // A mismatched key leaves the overlay open and the key unchanged.
        if(_openKey != closeKey)
        {
            return;
        }

        if(null == MonoSingleton<WaitCollider>.instance)
        {
            return;
        }

        MonoSingleton<WaitCollider>.instance.UnLockPicking();
        MonoSingleton<WaitCollider>.instance.gameObject.SetActive(false);
        _openKey = -1;
    }


}
}
