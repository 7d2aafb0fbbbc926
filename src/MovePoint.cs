/*
 * Shows a marker at a given position at a fixed scale, then destroys it after showTime seconds.
 */
using UnityEngine;

public class MovePoint : MonoBehaviour {
    public float showTime = 0.3f;
    public Vector3 myScale = new Vector3(2, 2, 2);

    void Start () {
    
    }
 
    public void SetMovePoint (Vector3 targetPos) {
        transform.localScale = myScale;
        transform.position = targetPos;
        Destroy(gameObject, showTime);
    }
}
