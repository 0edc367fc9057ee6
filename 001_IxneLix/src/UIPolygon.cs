/*
 * An invisible Image whose click area is a PolygonCollider2D. It builds no mesh but stays a
 * raycast target, and accepts a hit only where the collider overlaps the screen point converted to
 * world space through the event camera.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(PolygonCollider2D))]
public class UIPolygon : Image
{
	private PolygonCollider2D _polygon;

	protected UIPolygon()
	{
		useLegacyMeshGeneration = true;
	}

	private PolygonCollider2D polygon
	{
		get
		{
			if (_polygon == null)
			{
				_polygon = GetComponent<PolygonCollider2D>();
			}
			return _polygon;
		}
	}

	protected override void OnPopulateMesh(VertexHelper vh)
	{
		vh.Clear();
	}

	public override bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
	{
		return polygon.OverlapPoint(eventCamera.ScreenToWorldPoint(screenPoint));
	}
}
