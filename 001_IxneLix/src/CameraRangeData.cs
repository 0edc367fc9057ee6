/*
 * Asset holding per-aspect slide ranges: x along the movement axis, y the opposite way.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "CameraControl/RangeData", fileName = "RangeData")]
public class CameraRangeData : ScriptableObject
{
    public Vector2 _16X9_Range;
    public Vector2 _4X3_Range;
}
