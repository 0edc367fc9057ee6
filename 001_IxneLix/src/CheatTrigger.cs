/*
 * Watches for a single touch that starts moving in the bottom fifth of the screen and then travels
 * at least 100 pixels up or down, and invokes TwoFingerEvent once for that gesture. Update polls
 * the touch, CheckEnable records the starting height in _OriY, and CheckShow fires the event and
 * sets _seted, so it cannot fire again until the touch leaves the Moved phase.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using IxneLix.SceneResLoad;

//手势触发
public class CheatTrigger : MonoBehaviour
{
    private bool startTracking;

    private Vector2 startPos;

    [Range(0, 0.3f)]
    public float radius = 0.1f;

    private float _enableDistance = 100;

    private Vector2 triggerPoint;
    private Vector2 lastPos;

    public UnityEvent TwoFingerEvent;

    private enum Action
    {
        None,
        CallOn,
        Exit,
    }

    private Action action;

    /// <summary>
    /// -1 means no gesture start is recorded; _seted blocks a repeat firing within one gesture.
    /// </summary>
    private float _OriY = -1;
    private bool _seted = false;

    private void Awake()
    {
        triggerPoint = new Vector2(0.5f, 1);
    }

    private void CheckInput(Vector2 touchPos, bool pressed, bool released)
    {
    }

    private void CheckEnable(float y)
    {
        if (_OriY == -1)
        {
            //五分之一屏幕
            if (y > Screen.height / 5)
            {
                // Touch y is in pixels from the bottom; on a 1920-pixel-high screen the start must
                // be at or below 384.
                return;
            }
            _OriY = y;
        }
        else
        {
            CheckShow(y);
        }
    }

    private void CheckShow(float y)
    {
        if (_OriY == -1 || _seted)
            return;
        float distance = y - _OriY;
        // From a start at 300, the event fires once y reaches 400 or falls to 200.
        if (Mathf.Abs(distance) < _enableDistance)
            return;

        TwoFingerEvent.Invoke();
        _seted = true;
    }

    // Update is called once per frame
    void Update()
    {
        //全屏触发
        if (CameraMgr.GetInstance() == null || CameraMgr.GetInstance().Camera == null)
        {
            return;
        }
        if (Input.touchCount == 1)
        {
            Vector2 touchPos2D = CameraMgr.GetInstance().Camera.ScreenToViewportPoint(Input.GetTouch(0).position);
            bool pressed = Input.GetTouch(0).phase == TouchPhase.Began;
            bool released = Input.GetTouch(0).phase == TouchPhase.Ended;
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Moved)
            {
                CheckEnable(touch.position.y);
            }
            else if (_OriY != -1)
            {
                // Any phase other than Moved, Stationary included, ends the gesture and clears
                // both flags.
                _OriY = -1;
                _seted = false;
            }
        }
    }
}
