/*
 * Shows a marker that scales in at a target point and then deletes itself. SetPointOfArrival first
 * resets the object: it parks it far above the scene, turns it by the negated camera angle around
 * Y and zeroes its scale. It then starts an iTween scale to targetScale over showTime and moves
 * the marker 0.1 above the target.
 */
using UnityEngine;
using System.Collections;

public class PointOfArrival : MonoBehaviour  {
    private Transform     myTransform;
    
    public  float           showTime = 0.3f;
    public  Vector3         targetScale = new Vector3(0.2f, 0.2f, 0.2f);
   
	public void SetPointOfArrival (Vector3 targetPos) {
        InitMoveTargetPoint();
        Hashtable args = new Hashtable();
        args.Add("scale", targetScale);
        args.Add("time", showTime);
        args.Add("easetype", iTween.EaseType.easeOutBack);
        // iTween calls OnComplete by name on this object when the tween ends.
        args.Add("oncomplete", "OnComplete");
        iTween.ScaleTo(gameObject, args);
        
        
        ShowMoveTargetPoint(targetPos);   
    }
    
    void OnComplete () {
        Destroy(gameObject);
    }
	
	void InitMoveTargetPoint() {
		myTransform = transform;
		
		HideMoveTargetPoint();
		
		float  rotAngle = -ClCamera.Instance().rotAngle;
		
		myTransform.localEulerAngles = new Vector3(0, rotAngle, 0);
		
		myTransform.localScale = new Vector3(0, 0, 0);
	}
	
	void HideMoveTargetPoint() {
		myTransform.position = new Vector3(0, 100000, 0);
	}
	
	void ShowMoveTargetPoint(Vector3 targetPos) {
		targetPos.y += 0.1f;
		
		myTransform.position = targetPos;
	}
}
