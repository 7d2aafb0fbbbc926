/*
 * Makes its object pulse between two sizes, 20×29 and 25×34, switching each time the accumulated
 * time crosses a whole second; ExecuteInEditMode lets the pulse run in the editor as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Finger : MonoBehaviour
{
    private float Alpha_deltatime;
    private bool bsmall;
    
    void Start()
    {
        Set_LocalScale(new Vector3(20, 29, 1));
    }

    void Update()
    {
        // The size flips only when the integer part changes, e.g. 0.98 + 0.04 = 1.02 goes from 0
        // to 1 and flips it once.
        int inttime = (int)Alpha_deltatime;
        Alpha_deltatime += Time.deltaTime;
        int afterintttime = (int)Alpha_deltatime;

        if (inttime != afterintttime)
        {
            if (bsmall)
            {
                bsmall = false;
                Set_LocalScale(new Vector3(20, 29, 1));
            }
            else
            {
                bsmall = true;
                Set_LocalScale(new Vector3(25, 34, 1));
            }
        }
    }

    public void Set_LocalPos(Vector3 Pos)
    {
        transform.localPosition = Pos;
    }

    public void Set_LocalScale(Vector3 Size)
    {
        transform.localScale = Size;
    }
}
