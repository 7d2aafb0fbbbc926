/*
 * Turns screen touches and mouse input into camera and unit commands each frame. Update picks
 * editor or game handling by the ClGame flag. In game mode one finger drags the camera or taps,
 * two fingers pinch-zoom, and the mouse wheel zooms in both modes. A tap goes through
 * TouchGameScreen, which casts rays from the camera and tries the character picker before the
 * terrain picker, sending click events to the controlled unit's controller. Start must run before
 * Update, because it stores the singleton and the ClGame and ClCamera references that every later
 * step reads.
 */
using UnityEngine;

public class ClGameControl : MonoBehaviour
{
    private ClGame game;

    private ClCamera clCamera;


    /// <summary>
    /// Camera zoom captured when a pinch starts or after an accepted zoom step; each pinch frame
    /// adds its change to this value.
    /// </summary>
    private float   baseZoomValue;
    /// <summary>
    /// Pinch finger distance at the last baseline, squared and divided by zoomInOutBaseDistance.
    /// </summary>
    private float   firstZoomInOutDistance;
    /// <summary>
    /// Screen position where the current single touch began, used on release to tell a tap from a
    /// drag.
    /// </summary>
    private Vector2 prev_touchPos           = new Vector2();
    private Vector2[] touchPos              = new Vector2[2];
    /// <summary>
    /// Set in Start to ten times the screen width so that squared pinch distances shrink to small
    /// numbers; e.g. width 1000 gives 10000, and fingers 500 px apart give 250000 / 10000 = 25.
    /// </summary>
    private float zoomInOutBaseDistance;
	/// <summary>
	/// Distance in pixels a single touch must move past its start before the camera scrolls; it is
	/// compared squared, so the default 2 becomes 4.
	/// </summary>
	public float movePositionCheckMaxDistance = 2f;

    #region INSTANCE
    /// <summary>
    /// Set in Start, so Instance() returns null until this component has started, and a later
    /// started instance replaces it.
    /// </summary>
    private static ClGameControl instance   = null;
    public static ClGameControl Instance()
    {
        return instance;
    }
    #endregion

    // Use this for initialization
    void Start()
    {
        instance = this;
        zoomInOutBaseDistance = Screen.width * 10f;
        game = this.gameObject.GetComponent<ClGame>();
        
        // If ClCamera.Instance() still returns null at this point, this line throws.
        Camera cam = ClCamera.Instance().camera;
        
        clCamera = cam.GetComponent<ClCamera>();
    }

    void OnDestroy()
    {
    }

    void Update()
    {
        // The editor flag is read every frame, so a mode switch takes effect on the next Update.
        if (game.isEditorMode)
        {
            ControlForEditorMode();
        }
        else
        {
            ControlForGameMode();
        }
    }

    void ControlForEditorMode()
    {
        TouchWrapper.TouchPos[] touches = EmptyScreenTouchOrMouse.Touches();
        int touchCount = touches.Length;

        // Wheel zoom runs before touch handling, whatever the touch count.
        ControlForCameraZoonInOut();

       if (touchCount == 1)
       {
           // for editor mode
           TouchWrapper.TouchPos curntTouch = TouchWrapper.Touches(0);
           // In editor mode only the Began phase matters: a single new touch becomes a pick, with
           // no touch scrolling or zooming.
           switch (curntTouch.phase)
           {
                case TouchPhase.Began:
                    TouchGameScreen(curntTouch.position.x, curntTouch.position.y);
                    break;
           }
       }
    }

    void ControlForGameMode()
    {
        #region CONTROL_TEST
        TouchWrapper.TouchPos[] touches = EmptyScreenTouchOrMouse.Touches();
        int touchCount = touches.Length;

        ControlForCameraZoonInOut();

        if (touchCount == 1)
        {
            // camera position control mode
            TouchWrapper.TouchPos curntTouch = touches[0];
            switch (curntTouch.phase)
            {
                case TouchPhase.Began:
                    // The start point is kept twice: the camera's copy drives scroll offsets, and
                    // prev_touchPos drives the tap test on release.
                    clCamera.SetFirstScrollPosition(curntTouch.position);
                    prev_touchPos.x = curntTouch.position.x;
                    prev_touchPos.y = curntTouch.position.y;
                    break;

                case TouchPhase.Moved:
                case TouchPhase.Stationary:
                    if( clCamera.lookAtTarget == ClCamera.LOOKAT.LOOKAT_NONE )
                    {
                        // Squared distances avoid a square root: with the default limit of 2 the
                        // threshold is 4, so a drift of (1,1) gives 2 and does not scroll, while
                        // (3,0) gives 9 and does.
                        float dist = (clCamera.GetFirstScrollPosition() - curntTouch.position).sqrMagnitude;
                        float fmaxDist = movePositionCheckMaxDistance * movePositionCheckMaxDistance;
    
                        if ( dist > fmaxDist )
                        {
    					    // The offset is start minus current, so the scroll is measured from
    					    // where the touch began, not from the previous frame.
    					    CameraScrollMode(clCamera.GetFirstScrollPosition()-curntTouch.position);
    				    }
                    }

                    // Same drag test for LOOKAT_ELSE; any other lookAt state never scrolls by
                    // touch.
                    if( clCamera.lookAtTarget == ClCamera.LOOKAT.LOOKAT_ELSE )
                    {
                        float dist = (clCamera.GetFirstScrollPosition() - curntTouch.position).sqrMagnitude;
                        float fmaxDist = movePositionCheckMaxDistance * movePositionCheckMaxDistance;

                        if ( dist > fmaxDist )
                        {
                            CameraScrollMode(clCamera.GetFirstScrollPosition()-curntTouch.position);
                        }
                    }
                    break;

                case TouchPhase.Ended:
                    // With LOOKAT_NONE a release only ends scrolling, so no tap picking happens in
                    // that state.
                    if( clCamera.lookAtTarget == ClCamera.LOOKAT.LOOKAT_NONE )
                    {
                        clCamera.EndScrollPosition();
                    }
                    else if( clCamera.lookAtTarget == ClCamera.LOOKAT.LOOKAT_ELSE )
                    {
                        // A release strictly within 1 px of the start on both axes counts as a
                        // tap; e.g. start (100,200) and end (100.5,199.2) picks, while end
                        // (101,200) ends the scroll instead.
                        if( prev_touchPos.x > curntTouch.position.x - 1 &&
                            prev_touchPos.x < curntTouch.position.x + 1 &&
                            prev_touchPos.y > curntTouch.position.y - 1 &&
                            prev_touchPos.y < curntTouch.position.y + 1 )
                        {
                            TouchGameScreen(curntTouch.position.x, curntTouch.position.y);
                        }
                        else
                        {
                            clCamera.EndScrollPosition();
                        }
                    }
                    else
                    {
                        // For any other lookAt state, every release is treated as a tap at the
                        // release point.
                        TouchGameScreen(curntTouch.position.x, curntTouch.position.y);
                    }
                    break;
            }
        }
        else if (touchCount == 2)
        {
            // zoom in out control mode

            #region MULTITOUCH
            // stop scroll mode
            clCamera.EndScrollPosition();

            // With scrolling stopped just above, a second finger turns a drag into a pinch instead
            // of moving the camera.
            TouchWrapper.TouchPos touch0 = touches[0];
            Vector3 newTouchPos0 = touch0.position;
            Vector3 newTouchPos1 = Vector3.zero;
            TouchWrapper.TouchPos touch1 = touches[1];
            newTouchPos1 = touch1.position;

            // first check
            if (touch0.phase == TouchPhase.Began || touch1.phase == TouchPhase.Began)
            {
                // When either finger lands, the pinch baseline resets to the current normalized
                // distance and the current zoom, so the zoom does not jump relative to an older
                // pinch.
                firstZoomInOutDistance = (newTouchPos0 - newTouchPos1).sqrMagnitude / zoomInOutBaseDistance;
                baseZoomValue = clCamera.zoom;
            }

            // Stationary is included, so the zoom is re-evaluated every frame while the fingers
            // are down, not only when they move.
            if (touch0.phase == TouchPhase.Moved || touch0.phase == TouchPhase.Stationary
                || touch1.phase == TouchPhase.Moved || touch1.phase == TouchPhase.Stationary)
            {
                MultiTouchZoomInProcess(newTouchPos0, newTouchPos1);
            }
            touchPos[0] = newTouchPos0;
            touchPos[1] = newTouchPos1;
            #endregion
        }
        #endregion
    }

    /// <summary>
    /// Zoom changes by how far the normalized pinch distance has moved from the baseline. Spreading
    /// the fingers raises d2 and makes deltaValue negative, which lowers the zoom value; e.g.
    /// baseline 25 and now 36 give delta -11 and a new zoom of base - 11 * zoomRate * 0.05. When
    /// the camera accepts the value, the baseline moves to now, so later frames add only new
    /// movement. When it refuses, the baseline stays and the next frame measures from the same
    /// start.
    /// </summary>
    void MultiTouchZoomInProcess(Vector3 newTouch0, Vector3 newTouch1)
    {
        float d2 = (newTouch0 - newTouch1).sqrMagnitude / zoomInOutBaseDistance;
        float deltaValue = firstZoomInOutDistance - d2;
        
        if (clCamera.SetZoomValue(baseZoomValue + deltaValue * clCamera.zoomRate * 0.05f))
        {
            firstZoomInOutDistance = d2;
            baseZoomValue = clCamera.zoom;
        }
    }

    void CameraScrollMode(Vector3 addPos)
    {
        clCamera.ScrollPosition(addPos);
    }

    /// <summary>
    /// Handles a tap at screen coordinates, which in Unity have their origin at the bottom-left. In
    /// editor mode, taps near the edges are dropped first: a right strip 255 px wide when the
    /// toolbar unit type is MINION and 170 px otherwise, 40 px bands at the top and bottom, and a
    /// 150 px left strip in the ETC toolbar mode. E.g. on a 1280-wide screen with MINION, x = 1100
    /// is dropped because 1100 &gt; 1025.
    /// </summary>
    void TouchGameScreen(float x, float y)
    {
        if( game.isEditorMode )
        {
            if( game.editorTBUnitType == UNIT_TYPE.MINION )
            {
                if( x > Screen.width - 255 )
                    return;
            }
            else if( x > Screen.width - 170 )
                return;
            
            if( y < 40 )
                return;
            if( y > Screen.height - 40 )
                return;
            
            if( game.editorTBMode == ClGame.EDITOR_MODE.ETC && x < 150 )
                return;
        }

        // Two rays are cast from the same screen point: one through the unit camera into the
        // world, and one through the option camera for its own objects.
        Camera camUnit    = ClCamera.Instance().camera;
        Camera camOption  = game.optionCamera.camera;

        // for overall game
        Ray ray         = camUnit.ScreenPointToRay(new Vector3(x, y, 0));
        
        // for EditorEditPoint
        Ray rayToOpt    = camOption.ScreenPointToRay(new Vector3(x, y, 0));       

        RaycastHit hit;
        // A hit on layer 21 through the option camera consumes the tap, so nothing behind it in
        // the world is picked.
        if (Physics.Raycast(rayToOpt, out hit, Mathf.Infinity, 1 << 21))
        {
            return;
        }
        
        Charactor controlUnit = game.currentControlUnit;

        // Without a controllable unit only terrain picking runs, which still allows the
        // Shift-click editing path inside PickingProcessForTerrain.
        if (controlUnit == null || controlUnit.IsControllable() == false)
        {
            PickingProcessForTerrain(ray, 1 << 20);
            return;
        }

        int nHeroLayer  = 0;
        int nEnemyLayer = 0;
        int nEnemyHeroLayer = 0;
        int nAllyHeroLayer = 0;        

        // The layer masks depend on the controlled unit's team, and the enemy and ally masks trade
        // places between the two teams.
        if(controlUnit.teamType == ETeamType.TT_BLUE)
        {
            nHeroLayer      = 1 << 13;
            nEnemyLayer     = (1 << 18) | (1 << 15) | (1 << 13);
            nEnemyHeroLayer = 1 << 23;
            nAllyHeroLayer  = (1 << 22) | (1 << 17) | (1 << 14) | (1 << 12);
        }
        else
        {
            nHeroLayer      = 1 << 12;
            nEnemyLayer     = (1 << 22) | (1 << 17) | (1 << 14) | (1 << 12);
            nEnemyHeroLayer = 1 << 22;
            nAllyHeroLayer  = (1 << 18) | (1 << 15) | (1 << 13);
        }

        // Units are tested before terrain, using only the enemy mask plus layer 16, so a tap on an
        // enemy attacks instead of moving; terrain picking runs only when no unit was clicked.
        if( PickingProcessForCharactor(ray, nEnemyLayer | (1 << 16)) )
        {
            return;
        }

        if (PickingProcessForTerrain(ray, 1 << 20))
        {
            return;
        }
    }

    /// <summary>
    /// Casts against the given layers. On a hit, it forwards the point to the editor when block
    /// editing is on and left Shift is held; otherwise it orders a controllable unit to move when
    /// the hit object is tagged Terrain. It returns false in every path.
    /// </summary>
    bool PickingProcessForTerrain(Ray ray, int checkLayerMask)
    {
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, Mathf.Infinity, checkLayerMask))
        {
            Charactor controlUnit = game.currentControlUnit;

            if (game.editorEditBlock && Input.GetKey(KeyCode.LeftShift)) // <-- "Shift Key Down"
            {
                game.OnClickTerrainPosition(hit.point);
            }
            else if (controlUnit != null && controlUnit.IsControllable())
            {
                #region GROUND_CONTROL
                GameObject groundObj = hit.collider.gameObject;

                if (groundObj.tag == "Terrain")
                {
                    // A blocked point still spawns a marker, the "can not move" one, but sends no
                    // move event to the unit.
                    bool bBlockArea = game.IsBlockedAreaByObject(hit.point);
                    GameObject moveTargetObject = null;
                    if(bBlockArea)
                    {
                        moveTargetObject = (GameObject)Instantiate(Resources.Load("Control/can not move point"));
                    }
                    else
                    {
                        moveTargetObject = (GameObject)Instantiate(Resources.Load("Control/MovePoint"));
                        controlUnit.controller.SendEvent(EEventType.EVT_CLICKED_GROUND, new PositionEventArgs(hit.point));
                    }
                    
                    if (moveTargetObject != null)
                    {
                        MovePoint movePoint = moveTargetObject.GetComponent<MovePoint>();

                        Vector3 pos = hit.point;
                        // The marker is placed 0.3 units above the ground hit point.
                        pos.y += 0.3f;
                        movePoint.SetMovePoint(pos);
                    }
                    else
                    {
                        Debug.Log("moveTargetObject is null");
                    }
                }
                #endregion
            }
        }

        return false;
    }

    /// <summary>
    /// Casts against the given layers and sends an attack click when the hit is a living character.
    /// The Charactor is looked up on the hit collider's object and then on its parent, so colliders
    /// on child objects still resolve to their unit. Units in US_DEAD or US_DONT are ignored and
    /// the method returns false, which lets terrain picking run instead.
    /// </summary>
    bool PickingProcessForCharactor(Ray ray, int checkLayerMask)
    {
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, checkLayerMask))
        {
            Charactor controlUnit = game.currentControlUnit;

            if (controlUnit != null)
            {
                #region GROUND_CONTROL
                GameObject groundObj = hit.collider.gameObject;
                
                Charactor enemyUnit = groundObj.GetComponent<Charactor>();                
                if(enemyUnit == null)
                {
                    enemyUnit = groundObj.transform.parent.GetComponent<Charactor>();
                }

                if (enemyUnit != null && enemyUnit.unitState != EUnitState.US_DEAD && enemyUnit.unitState != EUnitState.US_DONT)
                {
                    controlUnit.controller.SendEvent(EEventType.EVT_CLICKED_UNIT, new AttackEventArgs(enemyUnit));
                    return true;
                }
                #endregion
            }
        }

        return false;
    }

    /// <summary>
    /// Same as PickingProcessForCharactor, except that the ray hits all layers and only the nearest
    /// hit is tested against the mask, so an object on another layer in front of a character blocks
    /// the pick rather than being passed through.
    /// </summary>
    bool PickingProcessForCharactor2(Ray ray, int checkLayerMask)
    {
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, Mathf.Infinity))
        {
            if( (1 << hit.collider.gameObject.layer & checkLayerMask) != 0)
            {
                Charactor controlUnit = game.currentControlUnit;

                if (controlUnit != null)
                {
                    #region GROUND_CONTROL
                    GameObject groundObj = hit.collider.gameObject;
                    Charactor enemyUnit = groundObj.GetComponent<Charactor>();
                    if (enemyUnit == null)
                    {
                        enemyUnit = groundObj.transform.parent.GetComponent<Charactor>();
                    }

                    if (enemyUnit != null && enemyUnit.unitState != EUnitState.US_DEAD && enemyUnit.unitState != EUnitState.US_DONT)
                    {
                        controlUnit.controller.SendEvent(EEventType.EVT_CLICKED_UNIT, new AttackEventArgs(enemyUnit));
                        return true;
                    }
                    #endregion
                }
            }
        }

        return false;
    }

    void InputTestForEditorMode()
    {
    }

    /// <summary>
    /// Mouse wheel zoom, skipped while the camera is in CLCAM_FREE. The axis is negated, so
    /// scrolling forward gives a negative step, and the step is scaled by zoomRate and by
    /// Time.deltaTime.
    /// </summary>
    void ControlForCameraZoonInOut()
    {
        if (clCamera.cameraState == ClCameraState.CLCAM_FREE)
        {
            return;
        }

        float wheelWeight = Input.GetAxis("Mouse ScrollWheel") * -1.0f;
        clCamera.AddZoomValue(wheelWeight * clCamera.zoomRate * Time.deltaTime);
    }

}
