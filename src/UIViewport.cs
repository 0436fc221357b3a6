using UnityEngine;

/// <summary>
/// Attaching this script to a scene camera will make it work just like using UIRoot with the camera.
/// </summary>

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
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

	/// <summary>
	/// Fits this camera's viewport to the screen rectangle between the two markers, as seen by
	/// sourceCamera, every frame after movement.
	/// </summary>
	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			// Screen y grows upward, so a gives the left and top edges and b gives the right and
			// bottom edges.
			Vector3 a = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 b = sourceCamera.WorldToScreenPoint(bottomRight.position);

			Rect rect = new Rect(
				a.x / Screen.width,
				b.y / Screen.height,
				(b.x - a.x) / Screen.width,
				(a.y - b.y) / Screen.height);

			// Example: on a 1000x500 screen with a=(100,400) and b=(600,150), rect is (0.1, 0.3,
			// 0.5, 0.5) and the size is fullSize*0.5.
			float adjustment = fullSize * rect.height;

			// Values are only assigned when they change, so an unchanged layout writes nothing.
			if (rect != mCam.rect)
				mCam.rect = rect;

			if (mCam.orthographicSize != adjustment)
				mCam.orthographicSize = adjustment;
		}
	}
}
