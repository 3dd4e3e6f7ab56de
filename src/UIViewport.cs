using UnityEngine;

/// <summary>
/// This script makes it possible to display an entire different scene using just a second camera.
/// To set it up, simply create a new layer for your zoomed in objects, then create a new UIViewport
/// and assign that layer to it's Need to specify which camera is going to be used to draw the scene
/// and which 2 objects you want to use as this camera's viewport's upper left and bottom right corners.
/// </summary>

[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
			// Screen y grows upward, so the bottom-right point gives the rect's lower edge.
			// Example: tl (100,500) and br (300,200) on 800x600 give rect (0.125, 0.333, 0.25,
			// 0.5).
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
				(br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);

			// Scaling by the height fraction keeps world units per pixel equal to a full-screen
			// camera of size fullSize.
			float correction = fullSize * rect.height;

			// Assigns only on change, so an unchanged frame writes nothing.
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != correction) mCam.orthographicSize = correction;
		}
	}
}
