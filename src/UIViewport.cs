using UnityEngine;

/// <summary>
/// This script goes on a camera that's used to display a viewport. The viewport will then
/// match the region on screen specified by the 2 transforms serving as the corners of the viewport.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	public UIViewport() {}

	void Start () { mCam = GetComponent<Camera>(); if (sourceCamera == null) sourceCamera = Camera.main; }

	/// <summary>
	/// Update the camera's position and scale.
	/// </summary>

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			var tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			var br = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Viewport rects are fractions of the screen with y measured from the bottom, so the
			// bottom-right corner supplies y. For example, on a 1000-pixel-high screen with tl.y
			// 800 and br.y 200, y is 0.2 and height is 0.6.
			var rect = new Rect(tl.x / Screen.width, (br.y / Screen.height), (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
			// Orthographic size scales with the share of screen height, so the viewport keeps the
			// same zoom as a full-screen camera of fullSize.
			var size = fullSize * rect.height;
			
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
