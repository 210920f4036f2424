// -- System

// -- UnityEngine
using UnityEngine;

// -- Creatures
using Creatures;

namespace Creatures
{
/// <summary>
/// ExecuteInEditMode makes Unity call Awake and Start in the editor too, so the Awake and Start
/// modes also fire while a scene is being edited.
/// </summary>
[ExecuteInEditMode]
public class UtilTouchToEvent : MonoBehaviour
{
    /// <summary>
    /// Selects which one of Awake, Start, OnFinished and OnClick triggers PublishedEvent; the other
    /// three do nothing.
    /// </summary>
    public WhenTheCall _whenTheCall = WhenTheCall.Click;

    public CallTheEvent _callTheEvent;
    public GameObject _targetObject;
    public Object _originalPrefab;
    public GameObject _parentObject;

    public float _destroyDelay;

    public void Awake()
    {
        if(_whenTheCall == WhenTheCall.Awake)
        {
            PublishedEvent();
        }
    }

    public void Start()
    {
        if(_whenTheCall == WhenTheCall.Start)
        {
            PublishedEvent();
        }
    }

    public void OnFinished()
    {
        if(_whenTheCall == WhenTheCall.Finished)
        {
            PublishedEvent();
        }
    }

    public void OnClick()
    {
        if(_whenTheCall == WhenTheCall.Click)
        {
            PublishedEvent();
        }
    }

    public bool PublishedEvent()
    {
        // Always returns true. Active, DeActive and Destroy act on _targetObject, while
        // Instantiate needs both _originalPrefab and _parentObject.
        switch(_callTheEvent)
        {
            case CallTheEvent.Active:
                _targetObject.SetActive(true);
                break;

            case CallTheEvent.DeActive:
                _targetObject.SetActive(false);
                break;

            case CallTheEvent.Destroy:
                // A delay of zero or less destroys without a timer; otherwise Unity destroys the
                // object after _destroyDelay seconds.
                if(_destroyDelay <= 0.0f)
                {
                    Destroy(_targetObject);
                }
                else
                {
                    Destroy(_targetObject, _destroyDelay);
                }

                break;

            case CallTheEvent.Instantiate:
                // The cast requires _originalPrefab to be a GameObject. Setting the parent keeps
                // the copy's world position.
                GameObject obj = (GameObject)Instantiate(_originalPrefab);
                obj.transform.parent = _parentObject.transform;
                break;
        }

        return true;
    }
}
}
