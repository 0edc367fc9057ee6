/*
 * Turns this object about its local Y axis from horizontal EasyTouch drags. While dragging,
 * ClampRotation lets the yaw overshoot the MinYRotation to MaxYRotation range by up to MaxRotation
 * degrees; when the drag ends, OnDragEnd tweens the Rigidbody back to the limit it passed. Yaw
 * above 180 counts as the left side and yaw below 180 as the right, so MinYRotation is expected to
 * be negative and is shifted into that range in Awake. Handlers are attached in Start and detached
 * in OnDestroy.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;
using System;
using DG.Tweening;

public class CameraRotation : MonoBehaviour
{
    [SerializeField]
    private Camera cam;

    public Rigidbody m_Rigidbody;

    [Range(0f, 90f)]
    public float MaxRotation;           //上下最大角度

    public float MinYRotation;          //左右最小角度

    public float MaxYRotation;          //左右最大角度

    private Vector3 saveRotation = Vector3.zero;
    private float rotationScale = 100;

    private void Awake()
    {
        if (cam == null)
        {
            cam = Camera.main;
        }
        saveRotation = transform.localEulerAngles;
        // Local Euler angles read back in 0 to 360, so a minimum of -30 becomes 330 here; the
        // shift happens once per Awake.
        MinYRotation = 360 + MinYRotation;
    }

    private void Start()
    {
        EasyTouch.On_Drag += OnDrag;
        EasyTouch.On_DragEnd += OnDragEnd;
    }

    private void OnDragEnd(Gesture gesture)
    {
        Vector3 currentLocalEulerAngles = transform.localEulerAngles;
        currentLocalEulerAngles.y = currentLocalEulerAngles.y % 360;

        //不够最小角度 弹回去
        if (currentLocalEulerAngles.y < MinYRotation && currentLocalEulerAngles.y > 180)
        {
            // With MinYRotation 330, a release at 315 tweens back to 330; with MaxYRotation 30, a
            // release at 40 tweens back to 30.
            currentLocalEulerAngles.y = MinYRotation;
            JumpBack(currentLocalEulerAngles);
        }//超过最大角度 弹回去
        else if (currentLocalEulerAngles.y > MaxYRotation && currentLocalEulerAngles.y < 180)
        {
            currentLocalEulerAngles.y = MaxYRotation;
            JumpBack(currentLocalEulerAngles);
        }
    }

    private void OnDrag(Gesture gesture)
    {
        // Either sign subtracts delta/100 degrees from yaw, so a 200-pixel drag to the right
        // lowers yaw by 2; a zero delta skips both rotation and clamping.
        if (gesture.deltaPosition.x < 0)
        {
            Vector3 _currentLocalEulerAngles = transform.localEulerAngles;
            _currentLocalEulerAngles.y -= gesture.deltaPosition.x / rotationScale;

            transform.localEulerAngles = _currentLocalEulerAngles;
            ClampRotation();
        }
        else if (gesture.deltaPosition.x > 0)
        {
            Vector3 _currentLocalEulerAngles = transform.localEulerAngles;
            _currentLocalEulerAngles.y -= gesture.deltaPosition.x / rotationScale;
            transform.localEulerAngles = _currentLocalEulerAngles;
            ClampRotation();
        }
    }

    //DoTween 回弹
    private void JumpBack(Vector3 rotateTo)
    {
        // RotateMode.Fast tweens over one second by the shortest way round.
        m_Rigidbody.DORotate(rotateTo, 1, RotateMode.Fast);
    }

    //Clamp 角度
    private void ClampRotation()
    {
        Vector3 currentLocalEulerAngles = transform.localEulerAngles;

        //不够最小角度 弹回去
        if (currentLocalEulerAngles.y < MinYRotation - MaxRotation && currentLocalEulerAngles.y > 180)
        {
            // Hard limit while dragging: with MinYRotation 330 and MaxRotation 20, yaw cannot drop
            // below 310 until the drag ends.
            currentLocalEulerAngles.y = MinYRotation - MaxRotation;
            transform.localEulerAngles = currentLocalEulerAngles;
        }//超过最大角度 弹回去
        else if (currentLocalEulerAngles.y > MaxRotation + MaxYRotation && currentLocalEulerAngles.y < 180)
        {
            currentLocalEulerAngles.y = MaxYRotation + MaxRotation;
            transform.localEulerAngles = currentLocalEulerAngles;
        }
    }

    void OnDestroy()
    {
        // EasyTouch's events are static, so the handlers must be removed along with this object.
        EasyTouch.On_Drag -= OnDrag;
        EasyTouch.On_DragEnd -= OnDragEnd;
    }
}
