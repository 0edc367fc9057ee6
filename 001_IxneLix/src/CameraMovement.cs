/*
 * Slides the camera along its spawn-time right axis with horizontal swipes, within -MinDistance to
 * MaxDistance of its origin. Pushing further past either end rotates it around world up by up to
 * rotationThreshold degrees. DOTween turns it back to its starting angles when the swipe ends or
 * heads away from the edge. Task focus requests move the camera along the same axis toward the
 * target and block swipes until it arrives. Swipe handlers only store the latest gesture, and
 * LateUpdate does the work unless a cut scene, dialogue or tutorial UI has paused input.
 */
using DG.Tweening;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Task;
using IxneLix.Common.Utility;
using IxneLix.UI;
using HedgehogTeam.EasyTouch;
using System;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraMovement : MonoBehaviour
{
    private static CameraMovement instance;

    public CameraRangeData RangeData;
    public CameraMovementConfigureData movementConfigure;
    /// <summary>
    /// Latest swipe gesture, or null outside a swipe, in which case UpdateStatus and UpdateRotation
    /// do nothing.
    /// </summary>
    Gesture currentGesture;

    /// <summary>
    /// Accumulated edge rotation in degrees, kept within ±rotationThreshold.
    /// </summary>
    float currentRotation = 0.0f;
    /// <summary>
    /// True while a focus move runs; LateUpdate then drives the position instead of gestures.
    /// </summary>
    bool disableInput;
    float duration = 0.0f;
    Vector3 farPos;

    bool isTweening;
    Transform mTransform;
    Vector3 nearPos;

    float timer = 0.0f;
    /// <summary>
    /// Signed offset from originalPoint along orientation, kept between -MinDistance and
    /// MaxDistance.
    /// </summary>
    float totalDistance;

    Vector2 limitation;
    float MaxDistance;
    float MinDistance;
    /// <summary>
    /// 对摄像机的移动控制
    /// </summary>
    public static Action OnCameraToMove;
    public static Action OnCameraToStay;

    /// <summary>
    /// Cleared when a cut scene starts and set again when dialogue playback ends.
    /// </summary>
    bool active = true;
    /// <summary>
    /// 摄像机出生的原点
    /// </summary>
    Vector3 originalPoint = Vector3.zero;
    /// <summary>
    /// 原始欧拉角
    /// </summary>
    Vector3 originRotation = Vector3.zero;
    /// <summary>
    /// 只向
    /// </summary>
    Vector3 orientation = Vector3.zero;
    Vector3 targetWorldPos = Vector3.zero;

    public void DisableInput()
    {
        active = false;
    }
    public void EnableInput()
    {
        active = true;
    }
    public void Reset()
    {
        // Moves the origin to the current position without resetting totalDistance, so the next
        // swipe places the camera relative to this point.
        originalPoint = mTransform.position;
    }

    #region Unity Function
    void Awake()
    {
        EasyTouch.SetUICompatibily(false);

        if (instance != null)
        {
            // Removes only this component, not its GameObject, when an instance already exists.
            Destroy(this);
            return;
        }
        instance = this;
        mTransform = this.transform;
        originRotation = mTransform.eulerAngles;
        originalPoint = mTransform.position;
        // The spawn-time right axis stays the movement axis even after the camera rotates.
        orientation = mTransform.right;
        RegisterListener();

        // A width-to-height ratio approximately equal to 4:3 selects the 4:3 range; any other
        // ratio selects the 16:9 range.
        var range = Mathf.Approximately((float)Screen.width / Screen.height, 4f / 3f)? RangeData._4X3_Range : RangeData._16X9_Range;
        UpdateCameraRange(range);

        // This is an assignment, so it replaces any other OnCutSceneStart handler.
        TaskManager.OnCutSceneStart = DisableInput;
        ClientEventHelper.RegisterEvent(20120, OnEndPlayDialogue);
    }

    /// <summary>
    /// x is the distance allowed along orientation and y the distance allowed the opposite way;
    /// e.g. (20, 10) lets totalDistance run from -10 to 20.
    /// </summary>
    public void UpdateCameraRange(Vector2 range)
    {
        MaxDistance = range.x;
        MinDistance = range.y;
        limitation.x = MaxDistance;
        limitation.y = MinDistance;
        farPos = transform.position + orientation * MaxDistance;
        nearPos = transform.position - orientation * MinDistance;
    }
    void BounceBackRotation()
    {
        if (currentRotation == 0)
            return;

        ResetRotation();
    }
    void FocusOnTaskItem(Vector3 worldPosition)
    {
        disableInput = true;
        targetWorldPos = worldPosition;

        // Projects the target onto the camera's local x axis, clamps it between the two ends and
        // zeroes local y and z; e.g. local x 35 with ends at -10 and 20 gives local (20,0,0).
        var localpos = transform.InverseTransformPoint(targetWorldPos);
        var localFar = transform.InverseTransformPoint(farPos);
        var localNear = transform.InverseTransformPoint(nearPos);
        localpos.x = Mathf.Clamp(localpos.x, localNear.x, localFar.x);

        var destPos = transform.TransformPoint(new Vector3(localpos.x, 0, 0));
        targetWorldPos = destPos;
        // Travel time is distance over speed; e.g. 10 units at FocusMoveSpeed 2 take 5 s.
        duration = (destPos - transform.position).magnitude / movementConfigure.FocusMoveSpeed;
        timer = 0.0f;
    }

    void LateUpdate()
    {
        if(disableInput)
        {
            timer += Time.deltaTime;
            // Lerps from the current position with a factor of timer/duration, so each step covers
            // a growing share of the remaining gap.
            transform.position = Vector3.Lerp(transform.position, targetWorldPos, timer / duration);

            // Snaps to the exact target when time runs out and hands control back to gestures.
            if (timer > duration)
            {
                transform.position = targetWorldPos;
                totalDistance = Mathf.Clamp(Vector3.Dot(targetWorldPos - originalPoint, orientation), -MinDistance, MaxDistance);
                disableInput = false;
            }
        }
        else
        {
            if (!active)
            {
                return;
            }
            // Gestures pause while the tutorial UI with this name is open.
            if (UIManager.Instance.IsUIOpen("UISceneTutorail"))
            {
                return;
            }

            UpdateStatus();
        }
       
    }
    void OnConversationEnd(ClientEvent eve)
    {
        // Disabling the component also runs OnDisable, which removes the touch handlers.
        this.enabled = false;
    }
    //对话开始，移动摄像机
    void OnConversationStart(ClientEvent eve)
    {
        this.enabled = true;
    }
    void OnDestroy()
    {
        UnregisterListener();
    }
    void OnDisable()
    {
        UnregisterEvent();
    }
    void OnEnable()
    {
        RegisterEvent();
        // Reassigned on every enable, replacing any other task focus handler.
        TaskManager.OnTaskFocus = FocusOnTaskItem;
    }
    void OnEndPlayDialogue(ClientEvent eve)
    {
        EnableInput();
    }
    void OnSwipe(Gesture gesture)
    {
        currentGesture = gesture;
    }
    void OnSwipeEnd(Gesture gesture)
    {
        if (!Mathf.Approximately(currentRotation, 0.0f))
        {
            // The bounce takes BounceTime, and currentRotation returns to 0 only when the tween
            // completes.
            mTransform.DORotate(originRotation, movementConfigure.BounceTime, RotateMode.Fast).SetEase(movementConfigure.easeType).onComplete = delegate ()
            {
                currentRotation = 0f;
            };
        }

        currentGesture = null;
    }
    void OnSwipeStart(Gesture gesture)
    {
        // Finishes any running tween at once and runs its callbacks, so a new swipe starts from a
        // settled rotation.
        mTransform.DOComplete(true);
    }
    void OnTouchStart(Gesture gesture)
    {

    }
    void RegisterEvent()
    {
        EasyTouch.On_TouchStart += OnTouchStart;
        EasyTouch.On_SwipeStart += OnSwipeStart;
        EasyTouch.On_Swipe += OnSwipe;
        EasyTouch.On_SwipeEnd += OnSwipeEnd;
    }
    void RegisterListener()
    {
        // Conversation events stay registered for the object's whole life, so a conversation start
        // can re-enable a disabled camera.
        MonoBehaviourSingle<ClientEventManager>.instance.RegisterEvent(20101, OnConversationStart);
        MonoBehaviourSingle<ClientEventManager>.instance.RegisterEvent(20102, OnConversationEnd);
    }
    void ResetRotation()
    {
        // Does nothing while a reset tween is running, so repeated calls during one swipe do not
        // restart it.
        if (isTweening)
            return;

        // Unlike OnSwipeEnd, this zeroes the rotation at once, so UpdateRotation counts again from
        // 0.
        currentRotation = 0f;
        mTransform.DORotate(originRotation, movementConfigure.FlipTime, RotateMode.Fast).SetEase(movementConfigure.easeType).onComplete = delegate ()
        {
            isTweening = false;
        };
        isTweening = true;
    }
    void UnregisterEvent()
    {
        EasyTouch.On_TouchStart -= OnTouchStart;
        EasyTouch.On_SwipeStart -= OnSwipeStart;
        EasyTouch.On_Swipe -= OnSwipe;
        EasyTouch.On_SwipeEnd -= OnSwipeEnd;
    }
    void UnregisterListener()
    {
        MonoBehaviourSingle<ClientEventManager>.instance.UnRegisterEvent(20101, OnConversationStart, true);
        MonoBehaviourSingle<ClientEventManager>.instance.UnRegisterEvent(20102, OnConversationEnd, true);
    }
    void UpdatePosition()
    {
        // Finger movement divided by moveScale gives a speed; e.g. deltaPosition.x 30 with
        // moveScale 3 gives 10 units per second.
        float movement = currentGesture.deltaPosition.x / movementConfigure.moveScale;
        if (movementConfigure.revert)
            movement = -movement;

        var l = movement * Time.deltaTime;
        totalDistance += l;

        // The clamp puts totalDistance exactly on an end, which UpdateStatus then detects as an
        // edge.
        totalDistance = Mathf.Clamp(totalDistance, -MinDistance, MaxDistance);

        mTransform.position = originalPoint + (orientation * totalDistance);
    }
    void UpdateRotation()
    {
        if (currentGesture == null)
            return;

        // Only the sign of the drag is used, so the camera turns at RotationSpeed degrees per
        // second however fast the finger moves.
        float movement = (float)Math.Sign(currentGesture.deltaPosition.x) * movementConfigure.RotationSpeed * Time.deltaTime /1f; 
        if (movementConfigure.revert)
            movement = -movement;
        float cachedFutureRotation = currentRotation + movement;
        // Trims the step so the total lands exactly on the threshold; e.g. threshold 10, current 9
        // and step 1.6 give a step of 1.
        if (cachedFutureRotation >= movementConfigure.rotationThreshold)
        {
            movement = movement - (cachedFutureRotation - movementConfigure.rotationThreshold);
        }
        if (cachedFutureRotation <= -movementConfigure.rotationThreshold)
        {
            movement = movement - (cachedFutureRotation + movementConfigure.rotationThreshold);
        }
        currentRotation += movement;
        currentRotation = Mathf.Clamp(currentRotation, -movementConfigure.rotationThreshold, movementConfigure.rotationThreshold);

        if (Mathf.Approximately(movement, 0f))
        {
            return;
        }

        mTransform.Rotate(Vector3.up, movement, Space.World);
    }
    void UpdateStatus()
    {
        if (currentGesture == null)
            return;

        // Direction is +1, -1 or 0 after revert; 0 matches no edge case and goes to
        // UpdatePosition.
        int direction = Math.Sign(currentGesture.deltaPosition.x);
        if (movementConfigure.revert)
            direction = -direction;


        bool isLeftLimit = Mathf.Approximately(totalDistance, -MinDistance);
        bool isRightLimit = Mathf.Approximately(totalDistance, MaxDistance);

        // Pushing further into an edge rotates the camera instead of moving it.
        if ((isRightLimit && direction == 1) || (isLeftLimit && direction == -1))
        {
            UpdateRotation();
        }
        else
        {
            UpdatePosition();
        }

        // Moving away from an edge undoes any edge rotation, after the position update in the same
        // frame.
        if ((isRightLimit && direction == -1) || (isLeftLimit && direction == 1))
        {
            BounceBackRotation();
        }
    }

    #endregion Unity Function
}
