/*
 * Places a minimap icon for a tracked world object. Init records the tracked transform, the world
 * size and the minimap size and offset. FixedUpdate then maps the object's x and z onto the icon's
 * local position every physics step. The icon deletes itself once its target is gone or is a child
 * of the unit under control. UpdateMinimapRotation separately rescales the icon with the world
 * camera's yaw.
 */
using UnityEngine;

//월드 맵 포지션을 미니맵의 포지션으로 정규화 한다.
public class PositionToMinimapPos : MonoBehaviour 
{
    Charactor			iconBaseUnit;
    Transform			myTransform;
    MinimapPivot        minimapPivot;

    float               minimapWidthSize    = 150;
    float               minimapHeightSize   = 150;
    float               minimapScreenOffset = 2;

    float               worldWidth;             //게임씬의 크기.
    float               worldHeight;

    Transform			iconBaseTransform;
    float               rotationScaleOffset = 0.1f;

    public               float localBaseScale = 1.0f;
    public               float maxScale       = 1.0f;

    void FixedUpdate() 
    {
        UpdateMinimapPosition();
    }
    
    
    /// <summary>
    /// Must run before the first FixedUpdate: while iconBaseTransform is unset,
    /// UpdateMinimapPosition destroys the icon. The parent must carry a MinimapPivot.
    /// </summary>
    public void Init(Charactor unit, Transform _unitTransform, float _worldWidth, float _worldHeight, float _rotationScale, float _maxScale)
    {
        iconBaseUnit        = unit;

        iconBaseTransform   = _unitTransform;
        worldHeight         = _worldHeight;
        worldWidth          = _worldWidth;
        rotationScaleOffset = _rotationScale;

        maxScale            = _maxScale;

        myTransform         = transform;

        minimapPivot        = myTransform.parent.GetComponent<MinimapPivot>();
        minimapPivot.Init();

        Vector3 localScale  = MinimapImgPosition.Instance().GetLocalScale();

        minimapWidthSize    = localScale.x;
        minimapHeightSize   = localScale.y;

        minimapScreenOffset = MinimapImgPosition.Instance().GetScreenOffsetValue();

        // The x scale read here is the base that UpdateMinimapRotation grows from.
        localBaseScale      = myTransform.localScale.x;
    }
    
    public Vector3 UpdateMinimapPosition() 
    {
        if (iconBaseTransform == null) 
        {
            Destroy(gameObject);
            return Vector3.zero;
        }

        if(ClGame.Instance() == null || ClGame.Instance().currentControlUnit == null)
            return Vector3.zero;

        if(iconBaseTransform.parent == ClGame.Instance().currentControlUnit.transform)
        { 
            Destroy(gameObject);
            return Vector3.zero;  
        }

        Vector3 positionInWorld = iconBaseTransform.position;
        // x maps to a negative offset, e.g. x 50 in a world 100 wide on a 150 minimap gives -75,
        // then -77 after a screen offset of 2.
        float widthGap          = (positionInWorld.x / worldWidth) * minimapWidthSize * -1 + minimapWidthSize * 0;
        // This reduces to -(z / worldHeight) * minimapHeightSize, so z 50 in a world 100 high also
        // gives -75.
        float heightGap         = minimapHeightSize - (positionInWorld.z / worldHeight) * minimapHeightSize - minimapHeightSize * 1;

        widthGap               -= minimapScreenOffset;
        heightGap              -= minimapScreenOffset;

        myTransform.localPosition = new Vector3(widthGap, heightGap, 0);

        float angle             = minimapPivot.myTransform.localEulerAngles.z;
        // Counter-rotates against the pivot so the icon stays upright while the minimap turns.
        myTransform.localEulerAngles = new Vector3(0, 0, -angle);

        return myTransform.position;
    }
        
    public void UpdateMinimapRotation() 
    {
        float camRotationY = MinimapPivot.worldCamera.transform.localEulerAngles.y;
        // Folds the yaw into 0 to 45 degrees away from the nearest multiple of 90, e.g. 120 gives
        // 30 and 80 gives 10, so the scale peaks at diagonal views.
        int _height          = (int)(camRotationY % 90);

        if(_height > 45)
            _height = 90 - _height;

        float localscale    = localBaseScale + _height * rotationScaleOffset;

        // Caps the growth at maxScale.
        if(localscale > maxScale)
            localscale = maxScale;

        myTransform.localScale = new Vector3(localscale, localscale, 1);
    }

    
}
