/*
 * Draws an on-screen button that snaps the camera back to the position and rotation of the
 * original transform, using Camera.main when no camera is assigned.
 */
using UnityEngine;

public class CameraReset : MonoBehaviour {
    /// <summary>
    /// original transform, not be affected
    /// </summary>
    public Transform original;
    public Camera mainCamera;

    public void Awake()
    {
        if (mainCamera == null)
        {
            mainCamera = Camera.main;
        }
    }

    private void OnGUI()
    {
        if (GUILayout.Button("Reset Camera"))
        {
            mainCamera.transform.SetPositionAndRotation(original.position, original.rotation);
        }
    }
}
