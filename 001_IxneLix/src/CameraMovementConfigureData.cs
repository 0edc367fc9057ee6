/*
 * Tuning asset read by CameraMovement: moveScale divides swipe distance, FocusMoveSpeed sets focus
 * travel time, BounceTime and FlipTime are rotation tween durations, and rotationThreshold caps
 * edge rotation in degrees.
 */
using DG.Tweening;
using UnityEngine;

[CreateAssetMenu(menuName = "CameraControl/MovementData", fileName = "MovementData")]
public class CameraMovementConfigureData : ScriptableObject
{
    [Range(-1000, 1000)]
    public float moveScale;
    [Range(0.1f, 5f)]
    public float FocusMoveSpeed = 1.0f;
    public float BounceTime = 0.5f;
    public Ease easeType = Ease.OutQuad;
    public float FlipTime = 0.3f;

    [Range(1, 100)]
    public float RotationSpeed = 100.0f;
    [Range(0, 1)]
    public float smoothFactor = 0.8f;
    public float speedFactor = 10.0f;
    public float UpdateThreshold = 1.0f;

    [Range(0, 90)]
    public float rotationThreshold = 10.0f;

    [Range(0, 2f)]
    public float FocusAnimationDuration = 1.0f;

    /// <summary>
    /// When true, swipe direction is flipped for both sliding and rotation.
    /// </summary>
    public bool revert = true;
    
}
