using UnityEngine;

public static class VectorUtils
{
	/// <summary>
	/// Anchored position, inside the canvas, of a world point, for an element anchored at the
	/// canvas centre. The point is projected with oCamera, or with Camera.main when it is null.
	/// </summary>
	public static Vector2 WorldToAnchoredPos(RectTransform oCanvas, Vector3 v3World, Camera oCamera)
	{
		if (oCamera == null)
		{
			oCamera = Camera.main;
		}

		Vector3 v3Viewport = oCamera.WorldToViewportPoint(v3World);
		Rect oRect = oCanvas.rect;

		return new Vector2((v3Viewport.x - 0.5f) * oRect.width, (v3Viewport.y - 0.5f) * oRect.height);
	}
}
