using UnityEngine;

/// <summary>
/// CLCAM_FREE leaves the camera where it is (no placing, no wheel zoom).
/// </summary>
public enum ClCameraState
{
	CLCAM_NORMAL,
	CLCAM_FREE,
}

/// <summary>
/// Game camera on the main camera: looks down at a point on the ground from zoom units away,
/// turned by rotAngle around the vertical axis. With LOOKAT_HERO the point is the controlled hero;
/// otherwise a drag scrolls it.
/// </summary>
public class ClCamera : MonoBehaviour
{
	public enum LOOKAT { LOOKAT_NONE, LOOKAT_HERO, LOOKAT_ELSE }

	public LOOKAT lookAtTarget = LOOKAT.LOOKAT_HERO;
	public ClCameraState cameraState = ClCameraState.CLCAM_NORMAL;

	public float zoom = 20f;
	public float minZoom = 10f;
	public float maxZoom = 40f;
	public float zoomRate = 10f;
	public float rotAngle = 0f;			// yaw, degrees
	public float pitchAngle = 50f;		// looking down, degrees

	public Vector3 lookPosition;

	private Vector2 firstScrollPosition;
	private Vector3 scrollStartLookPosition;
	private bool isScrolling;

	private static ClCamera instance = null;
	public static ClCamera Instance()
	{
		return instance;
	}

	void Awake()
	{
		instance = this;

		lookPosition = transform.position + transform.forward * zoom;
		lookPosition.y = 0f;
	}

	void Start()
	{
		UpdateCamera();
	}

	void LateUpdate()
	{
		UpdateCamera();
	}

	void UpdateCamera()
	{
		if (cameraState == ClCameraState.CLCAM_FREE)
			return;

		if (lookAtTarget == LOOKAT.LOOKAT_HERO)
		{
			ClGame game = ClGame.Instance();
			if (game != null && game.currentControlUnit != null)
				lookPosition = game.currentControlUnit.transform.position;
		}

		Quaternion rot = Quaternion.Euler(pitchAngle, rotAngle, 0f);
		transform.rotation = rot;
		transform.position = lookPosition - rot * new Vector3(0f, 0f, zoom);
	}

	/// <summary>
	/// Sets the zoom and returns true only when the value is within the bounds.
	/// </summary>
	public bool SetZoomValue(float value)
	{
		if (value < minZoom || value > maxZoom)
			return false;

		zoom = value;
		return true;
	}

	public void AddZoomValue(float delta)
	{
		zoom = System.Math.Max(minZoom, System.Math.Min(zoom + delta, maxZoom));
	}

	public void SetFirstScrollPosition(Vector2 screenPos)
	{
		firstScrollPosition = screenPos;
		scrollStartLookPosition = lookPosition;
		isScrolling = true;
	}

	public Vector2 GetFirstScrollPosition()
	{
		return firstScrollPosition;
	}

	/// <summary>
	/// delta is the first touch minus the current one, in pixels: the look point moves that far
	/// from where the scroll began, turned with the camera, so the ground follows the finger.
	/// </summary>
	public void ScrollPosition(Vector3 delta)
	{
		if (!isScrolling)
		{
			isScrolling = true;
			scrollStartLookPosition = lookPosition;
		}

		float worldPerPixel = zoom / Screen.height;
		Quaternion yaw = Quaternion.Euler(0f, rotAngle, 0f);
		Vector3 move = yaw * new Vector3(delta.x, 0f, delta.y) * worldPerPixel;
		Vector3 pos = scrollStartLookPosition + move;

		ClGame game = ClGame.Instance();
		if (game != null)
		{
			pos.x = System.Math.Max(0f, System.Math.Min(pos.x, game.GetWorldMapWidth()));
			pos.z = System.Math.Max(0f, System.Math.Min(pos.z, game.smallTileHeightNum * game.smallTileSize));
			pos.y = game.GetTerrainHeight(pos.x, pos.z);
		}

		lookPosition = pos;
	}

	public void EndScrollPosition()
	{
		isScrolling = false;
	}
}
