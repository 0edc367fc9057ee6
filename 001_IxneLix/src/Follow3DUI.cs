/*
 * Keeps this UI element drawn over a 3D object. SetTarget picks the object's child named
 * "uiAnchor", or the object itself, plus a world-space offset. Each LateUpdate projects that point
 * through the main camera onto the UI root canvas. Start must run before the first LateUpdate with
 * a target, since it caches the transform and canvas.
 */
using UnityEngine;
using IxneLix.UI;

public class Follow3DUI : MonoBehaviour
{
    public Transform target;
    private Vector3 offset;
    private Transform trans;
    private Canvas canvas;

    public Follow3DUI()
    {
    }

    private void Start()
    {
        trans = transform;
        canvas = UIManager.Instance.UIRoot.GetComponent<Canvas>();
    }

    public void SetTarget(Transform target, Vector3 offset)
    {
        Transform uiAnchor = null;
        if(target != null)
        {
            uiAnchor = target.transform.Find("uiAnchor");
            uiAnchor = uiAnchor == null ? target.transform : uiAnchor;
        }

        // Passing a null target clears it, which stops all repositioning.
        this.target = uiAnchor;
        this.offset = offset;
    }
	
	/// <summary>
	/// Runs after the frame's Update calls, so it uses the target's position after it has moved
	/// this frame.
	/// </summary>
	private void LateUpdate() 
	{
		if (target == null)  
		{ 
			return; 
		}
        trans.position = worldToUISpace(canvas, target.position + offset);
    }
  
    /// <summary>
    /// 世界坐标转UGUI坐标（用于3d世界UI，可在Update内直接调用）
    /// </summary>
    /// <param name="parentCanvas">画布</param>
    /// <param name="worldPos">世界坐标</param>
    public Vector3 worldToUISpace(Canvas parentCanvas, Vector3 worldPos)
    {
        Vector3 screenPos = Camera.main.WorldToScreenPoint(worldPos);   //世界坐标----->屏幕坐标
        Vector2 tempVector2;
        // Screen point becomes a local point in the canvas rectangle, using the canvas's own
        // camera.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(parentCanvas.transform as RectTransform, screenPos, parentCanvas.worldCamera, out tempVector2);    //将世界坐标转为UI坐标
        return parentCanvas.transform.TransformPoint(tempVector2);
    }
}
