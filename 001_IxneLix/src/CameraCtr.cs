/*
 * Touch orbit camera: EasyTouch swipes set a target rotation and pinches set a target distance. A
 * tap that starts and ends on the same picked object runs a coroutine that zooms in and switches
 * the state to level_1. The handlers only write these targets. Each frame LateUpdate eases the
 * rotation and the focus distance toward them, then shifts the camera so that its look point lands
 * on m_targetObject. Handlers are added in Start and removed in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Utility;

using UnityEngine;
using HedgehogTeam.EasyTouch;


public class CameraCtr : MonoBehaviour
{
    public Transform m_targetObject;
    public Camera _mainCam;
    public Camera _cam1;
    /// <summary>
    /// 相机旋转角度
    /// </summary>
    Vector3 _cameraRotion = new Vector3(40, 0, 0);
    /// <summary>
    /// 摄像机与看向点的距离
    /// </summary>
    float distance = 40;
    /// <summary>
    /// 摄像机朝向的点
    /// </summary>
    Vector3 _lookPosition;

    /// <summary>
    /// Pinch zoom keeps distance inside the range from _MinDistance to _MaxDistance.
    /// </summary>
    public float _MaxDistance = 150;
    public float _MinDistance = 30;


    /// <summary>
    /// Per-frame Lerp rates used in LateUpdate; e.g. 15 × 0.016 s closes about 24% of the remaining
    /// gap per frame at 60 fps.
    /// </summary>
    public float zoomInertia = 15;
    public float zoomSpeed = 50;
    public float Max_AngleClumpX = 20;
    public float Min_AngleClumpX = 60;
    public float rotateInertia = 10;
    public float rotateSpeed = 1;
    [HideInInspector]
    public CameraState currentCameraState;
    [HideInInspector]
    public static CameraCtr _Instance;
    public enum CameraState
    {
        none,
        main,
        level_1
    }
    private Vector3 _currentCameraOrientation;
    private Vector3 _forecastCameraPos;
    private float foucsDistance;
    public float foucsHeighOffset;
    /// <summary>
    /// 拖拽方向
    /// </summary>
    private Vector2 _dragDir;
    /// <summary>
    /// True from swipe start to swipe end, so a touch-down during a swipe picks nothing.
    /// </summary>
    private bool _scrolling;
    private bool zooming;
    /// <summary>
    /// Object picked at touch-down; a touch-up over the same object starts PlayAnimation, and the
    /// field is not cleared afterwards.
    /// </summary>
    private GameObject selectedGameObject;

    void Awake()
    {
        _Instance = this;
    }
    void Start()
    {
        // Subscribe to the EasyTouch swipe events
        EasyTouch.On_Swipe += OnTouchSwip;
        EasyTouch.On_SwipeStart += OnTouchSwipStart;
        EasyTouch.On_SwipeEnd += OnTouchSwipEnd;
        EasyTouch.On_Pinch += OnTouchPinch;

        EasyTouch.On_TouchUp += OnTouchUp;
        EasyTouch.On_TouchDown += OnTouchDown;
        currentCameraState = CameraState.main;
        _lookPosition = m_targetObject.position;
    }
    void Update()
    {
        SetCamera();
    }
    void LateUpdate()
    {
        transform.rotation = Quaternion.Lerp(transform.rotation,Quaternion.Euler(_cameraRotion),Time.deltaTime * rotateInertia);
        // 在上一帧看着的那个点和相机之间取出距离foucsDistance所指定的地方。
        foucsDistance = Mathf.Lerp(foucsDistance, distance, Time.deltaTime * zoomInertia);
        _lookPosition = transform.position + transform.forward * foucsDistance;  // 这个公式物理概念很清晰，重点想象 ！！

        _lookPosition += new Vector3(0, foucsHeighOffset, 0);
        // Offset from the current look point to the target; adding it moves the camera by the same
        // amount, e.g. look point (0,5,10) and target (2,5,10) shift the camera 2 units along x.
        _currentCameraOrientation = m_targetObject.position - _lookPosition;

        _forecastCameraPos = transform.position + _currentCameraOrientation;
        transform.position = _forecastCameraPos;
    }

    /// <summary>
    /// 设置相机
    /// </summary>
    void SetCamera()
    {

    }
    /// <summary>
    /// 拖拽旋转
    /// </summary>
    void RotateView()
    {

    }
    /// <summary>
    /// 拖拽控制↑
    /// </summary>
    private void OnTouchSwip(Gesture drag)
    {
        // Multi-finger gestures are ignored here so that a pinch does not also rotate the camera.
        if(drag.touchCount > 1)
        {
            return;
        }
        // Vertical drag changes pitch and horizontal drag changes yaw, both measured from the
        // current rotation rather than from the target.
        _cameraRotion.x = transform.rotation.eulerAngles.x - drag.swipeVector.y;
        _cameraRotion.y = transform.rotation.eulerAngles.y + drag.swipeVector.x;
        _cameraRotion.z = 0;
        float lowAngle = Mathf.Min(Min_AngleClumpX, Max_AngleClumpX);
        float highAngle = Mathf.Max(Min_AngleClumpX, Max_AngleClumpX);
        _cameraRotion.x = Mathf.Clamp(_cameraRotion.x, lowAngle, highAngle);
        Debug.Log(_cameraRotion.x + "        " + _cameraRotion.y);
    }
    /// <summary>
    /// 拖拽开始
    /// </summary>
    /// <param name="drag"></param>
    private void OnTouchSwipStart(Gesture drag)
    {
        _scrolling = true;
    }
    /// <summary>
    /// 拖拽结束
    /// </summary>
    /// <param name="drag"></param>
    private void OnTouchSwipEnd(Gesture drag)
    {
        _scrolling = false;
    }
    /// <summary>
    /// 缩放
    /// </summary>
    private void OnTouchPinch(Gesture pinch)
    {
        // A positive deltaPinch shortens the distance; e.g. 0.2 × zoomSpeed 50 moves 10 units
        // closer before the clamp.
        distance -= pinch.deltaPinch * zoomSpeed;
        distance = Mathf.Clamp(distance,_MinDistance,_MaxDistance);
    }
    private void OnTouchDown(Gesture poit)
    {
        Debug.Log("11111");
        int fingerCount = EasyTouch.GetTouchCount();
        // Picks only for single-finger touches that happen outside a swipe.
        if (fingerCount < 2 && !_scrolling)
        {
            selectedGameObject = poit.GetCurrentPickedObject();
            if (selectedGameObject != null)
            {
                Debug.Log(selectedGameObject.name);
            }
        }
    }
    private void OnTouchUp(Gesture poit)
    {
        GameObject target = poit.GetCurrentPickedObject();
        if (selectedGameObject != null && target == selectedGameObject)
        {
            StartCoroutine(PlayAnimation(target.transform));
        }
    }
    void OnDestroy()
    {
        // Unsubscribe
        EasyTouch.On_Swipe -= OnTouchSwip;
        EasyTouch.On_SwipeStart -= OnTouchSwipStart;
        EasyTouch.On_SwipeEnd -= OnTouchSwipEnd;
        EasyTouch.On_Pinch -= OnTouchPinch;
        EasyTouch.On_TouchUp -= OnTouchUp;
        EasyTouch.On_TouchDown -= OnTouchDown;
    }
    IEnumerator PlayAnimation(Transform targeTransform)
    {
        // Lerps toward a value 50 below _MinDistance so the distance actually drops past
        // _MinDistance and the loop ends; the result is not clamped until the next pinch.
        while (distance > _MinDistance)
        {
            distance = Mathf.Lerp(distance, _MinDistance -50, Time.deltaTime);
            yield return 0;
        }
        // The state changes only after the zoom loop has finished.
        currentCameraState = CameraState.level_1;
        yield return 0;
    }
}
