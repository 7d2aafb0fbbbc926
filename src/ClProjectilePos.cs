/*
 * Hides its own object on Awake and returns its cached local position as a fire offset.
 */
using UnityEngine;

public class ClProjectilePos : MonoBehaviour
{
    private Transform myTransform;

    void Awake()
    {
        myTransform = this.transform;

        myTransform.gameObject.active = false;

    }

    //facing 적용전 로컬 포지션을 리턴한다.
    public Vector3 GetFirePos()
    {
        return myTransform.localPosition;
    }

}
