/*
 * Rotates a minimap pivot to follow the world camera's yaw every fixed update and shifts it
 * diagonally so the rotated map stays in place. The camera is found once from the layer of
 * _3dObject and shared statically by all pivots.
 */
using UnityEngine;

public class MinimapPivot : MonoBehaviour {

	public Transform myTransform;
	private Transform cameraTransform;
	
	public GameObject _3dObject;
	
	public static Camera worldCamera = null;
	
	private float baseLocalX	  = -76.0f;
	private float baseLocalY	  =  76.0f;
	
	public void Init()
	{
		myTransform 	= transform;
		
		// Only the first Init searches for the camera; later pivots reuse the static one.
		if(worldCamera == null)
		{
			worldCamera		= NGUITools.FindCameraForLayer(_3dObject.layer);
		}
		cameraTransform = worldCamera.transform;
	}
	
	void FixedUpdate()
	{
		UpdateMinimapRotation();
	}
	
	public void UpdateMinimapRotation()
	{
		if (!worldCamera) 
		{
			return;
		}
		float angle = worldCamera.transform.localEulerAngles.y;
		
		if(!Mathf.Approximately(angle, myTransform.localEulerAngles.z))
		{
			
			Vector3 eulerAngle = myTransform.localEulerAngles;
			// Opposite to the camera yaw by 180 degrees.
			eulerAngle.z       = angle + 180;   
			myTransform.localEulerAngles = eulerAngle;

			// 미니맵의 위치 계산.
			int unitCameraAngle = (int)angle % 90;
			
			if(unitCameraAngle > 45)
				unitCameraAngle = 90 - unitCameraAngle;
			
			myTransform.localPosition = new Vector3(baseLocalX - unitCameraAngle * (2.0f / 3.0f), baseLocalY + unitCameraAngle * (2.0f / 3.0f), 0.0f);
		}
	}
}
