/*
 * Watches left-button releases that are not over furniture, and follows CameraMovement's move
 * event while enabled. A release that ends a camera move only clears the moving flag.
 */
using UnityEngine;
using IxneLix.UI;
using LuaFramework;

public class UIFurnitureMouseListener : MonoBehaviour {
    /// <summary>
    /// Set by the move event and cleared by the next release off furniture, so that release is not
    /// treated as a tap.
    /// </summary>
    bool IsCameraMoving = false;

    private void OnEnable()
    {
        CameraMovement.OnCameraToMove += OnCameraToMove;
        CameraMovement.OnCameraToStay += OnCameraToStay;
    }

    private void OnDisable()
    {
        CameraMovement.OnCameraToMove -= OnCameraToMove;
        CameraMovement.OnCameraToStay -= OnCameraToStay;
    }

    // Update is called once per frame
    void Update () {
        if (Input.GetMouseButtonUp(0)
            && !GameManager.MouseInFurniture)
        {
            if (!IsCameraMoving)
            {
                // With a touch, the first finger's id is checked; otherwise -1 selects the mouse
                // pointer.
                if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1))
                {
                    if (!UIManager.Instance.IsUIOpen(EUIIDs.UIHomeDesign))
                    {
                    }
                }
            }
            else
            {
                IsCameraMoving = false;
            }
        }
	}

    void OnCameraToMove()
    {
        if (!IsCameraMoving)
        {
            IsCameraMoving = true;
        }
    }

    void OnCameraToStay()
    {
    }
}
