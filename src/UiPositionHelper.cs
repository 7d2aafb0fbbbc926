/*
 * Converts a world position into a position on the GUI layer through viewport space. The world
 * camera maps it to the viewport, the GUI camera maps that to its own world space, and then a
 * small x correction and a fixed z of 2 are applied.
 */
using UnityEngine;

public class UiPositionHelper 
{
    public static Camera  worldCamera;         //3D 월드 포지션의 카메라 담당자
    public static Camera  guiCamera;           //미니맵 GUI 포지션을 담당하는 카메라
    
    public UiPositionHelper(GameObject _3dObject, GameObject _uiObject)
    {
        // The cameras are static: they are found once from the first instance's layers and reused
        // by every later instance.
        if(worldCamera == null)
            worldCamera = NGUITools.FindCameraForLayer(_3dObject.layer);

        if(guiCamera == null)
            guiCamera = NGUITools.FindCameraForLayer(_uiObject.layer);
    }

    
    public void UpdateUiPosition(Vector3 worldPos, ref Transform uiTransform)
    { 
        if(!uiTransform)
            return;
        
        Vector3 posInMinimapCamera  = worldCamera.WorldToViewportPoint(worldPos);
        Vector3 positionInMinimapUi = guiCamera.ViewportToWorldPoint(posInMinimapCamera);
        
        float         halfScreenWidthPix = Screen.width * 0.5f ;
        // Adds x divided by half the screen width, e.g. x 1.0 on a 1000-pixel screen becomes
        // 1.002.
        positionInMinimapUi.x           += positionInMinimapUi.x / halfScreenWidthPix;    //이상한 오프셋 유격을 뽑아내고 씬에 들어감.   
        positionInMinimapUi.z            = 2;

        uiTransform.position             = positionInMinimapUi;
    }
}
