/*
 * Drives a flying projectile in one of six modes chosen by targetType: homing on a unit, lobbing
 * to a ground point, flying in a fixed direction, riding along with its owner, waiting as a mine,
 * or swinging over in an arc. A spawner fills the public fields, including game, ownerID and
 * targetID, and then calls the matching Start method, which runs a movement coroutine.
 * OnCollisionEnter separately routes each physics contact to the handler for the same targetType.
 * Handlers look owner and target up by ID in game.dicUnits when they run. Hits are reported back
 * to the owner through OnProjectileCollision, after which an effect and sound play and the object
 * is hidden or destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Movement and collision mode. OnCollisionEnter has a handler for every value except PTT_MAX.
/// </summary>
[System.Serializable]
public enum EProjectileTargetType {
	PTT_UNIT = 0,
	PTT_GROUND,
	PTT_DIRECTION,
	PTT_FOLLOW_PARENT,
	PTT_MINE,
    PTT_PARABOLA,
	PTT_MAX,
}

/// <summary>
/// Axis for the spin added while localRotation is on: the flight direction, or
/// localRotateCustomAxis.
/// </summary>
public enum EProjectileRotationType {
    PRT_CAMERA_AXIS = 0,
    PRT_CUSTOM_AXIS,   
}

/// <summary>
/// game must be set before any Start method runs or any collision arrives. Every collision handler,
/// and every mover except the direction one, reads game.dicUnits.
/// </summary>
public class ClProjectile :  MonoBehaviour {
    public delegate void ProjectileCallback(ClProjectile projectile);
    /// <summary>
    /// Raised by the direction mover when its flight ends, whether at the destination or by leaving
    /// the map bounds, just before the object is destroyed.
    /// </summary>
    public event ProjectileCallback DirectionProjectileReachedDestination;
   
    /// <summary>
    /// Prefab started through ParticleHelper on a hit. For mines and landing ground shells it also
    /// decides whether the mine goes off and whether area damage is dealt.
    /// </summary>
    public  GameObject  explosionEffect;
	[System.NonSerialized]
    public  ClGame      game;
    /// <summary>
    /// ID of the firing unit in game.dicUnits. It receives OnProjectileCollision and is passed as
    /// the damage source.
    /// </summary>
    [System.NonSerialized]
    public int          ownerID;
                        
    [System.NonSerialized]
    public float      GiveHP;
    [System.NonSerialized]
    public float      PhysicalDamage;
    [System.NonSerialized]
    public float      MagicalDamage;
    /// <summary>
    /// Picks the collision handler only. The movement coroutine is picked by which Start method is
    /// called.
    /// </summary>
    [System.NonSerialized]
    public EProjectileTargetType    targetType;
    /// <summary>
    /// Unit the homing and parabola modes aim at. Their collision handlers only act on contact with
    /// this unit.
    /// </summary>
    [System.NonSerialized]
    public int                      targetID;
    /// <summary>
    /// In ground mode, the world destination. In direction mode, a direction whose length scales
    /// both speed and range, since each step moves targetVec * flyingSpeed.
    /// </summary>
    [System.NonSerialized]
    public Vector3                  targetVec;
    /// <summary>
    /// Horizontal distance that maps to the full lob arc, and the travel length of direction shots.
    /// </summary>
    [System.NonSerialized]
    public float                      flyingMaxDistance;
    [System.NonSerialized]
    public bool                     isBaseAttack;
    
    // private variables
    [System.NonSerialized]
    private List<int> listColID = new List<int>();
    
    // local rotation
    public bool                     localRotation;
    /// <summary>
    /// Spin angle in degrees, grown by GetRotationValue on each step and never wrapped.
    /// </summary>
    [System.NonSerialized]
    public float                      localRotateAngle;
    public EProjectileRotationType  localRotateType;
    /// <summary>
    /// Spin axis for PRT_CUSTOM_AXIS, defaulting to up. It is left-multiplied onto the facing, so
    /// it is a world axis.
    /// </summary>
    public Vector3                  localRotateCustomAxis = new Vector3(0.0f, 1.0f, 0.0f);
    /// <summary>
    /// Multiplied by Time.deltaTime and by 1000 on each step (see GetRotationValue).
    /// </summary>
    public float                      localRotateSpeed = 750.0f;
    
    //ground

    public EUnitType GroundProjectil_UnitType = EUnitType.UT_ALL;
    public ETeamType GroundProjectil_TeamType = ETeamType.TT_ALL;
    /// <summary>
    /// Area size passed to GetAreaUnit when a ground shell lands.
    /// </summary>
    public float    GroundProjectil_Area;
    public AudioClip flyingSound;
    public AudioClip explosionSound;
    /// <summary>
    /// Units per second for the movers. include_speedup raises it while homing.
    /// </summary>
    public float flyingSpeed = 12.0f;

    /// <summary>
    /// Set true after every OnCollisionEnter dispatch, whatever the mode or outcome.
    /// </summary>
    public bool     collision_ClacDone;
    /// <summary>
    /// When set, a unit hit also spawns CRITICAL in-game text over the target.
    /// </summary>
    [System.NonSerialized]
    public bool     isCrit;

    [System.NonSerialized]
    public bool isMiss;


    //lob
    [System.NonSerialized]
    public float    lobHeight;
    /// <summary>
    /// Makes the unit-homing mover add to flyingSpeed on every step.
    /// </summary>
    public bool     include_speedup;

    //follow parent
    public int param;

    /// <summary>
    /// Lets a unit projectile apply its hit through the team/tag fallback at the end of
    /// OnCollisionEnter_UnitProjectile.
    /// </summary>
    public bool clearToCollier;
    public bool isHpGain;

    /// <summary>
    /// Scales the pivot's spin in ParabolaProjectile. With the extra factor of 10, the default of
    /// 10 gives 100 Euler degrees per second.
    /// </summary>
    public float parabolaRotationSpeed = 10.0f;
   

    /// <summary>
    /// Sets the AudioSource volume from OptionManager's effect-sound switch when an OptionManager
    /// exists, then plays flyingSound once. The volume is set first so that the flight sound obeys
    /// the option.
    /// </summary>
    public void Start() {
        if (OptionManager.instance != null) {
            if (OptionManager.instance.bEffectSound == false) {
                audio.volume = 0f;
            }
            else {
                audio.volume = 1f;
            }
        }

        if (flyingSound) {
            audio.PlayOneShot(flyingSound);
        }         
    }

    void OnCollisionEnter(Collision collision) {
        if (targetType == EProjectileTargetType.PTT_UNIT) {
            OnCollisionEnter_UnitProjectile(ref collision);
        }
        else if (targetType == EProjectileTargetType.PTT_GROUND) {
            OnCollisionEnter_GroundProjectile(ref collision);
        }
        else if (targetType == EProjectileTargetType.PTT_DIRECTION) {
            OnCollisionEnter_DirectionProjectile(ref collision);
        }
        else if (targetType == EProjectileTargetType.PTT_FOLLOW_PARENT) {
            OnCollisionEnter_FollowProjectile(ref collision);
        }
        else if (targetType == EProjectileTargetType.PTT_MINE) {
            OnCollisionEnter_MineProjectile(ref collision);
        }
        else if (targetType == EProjectileTargetType.PTT_PARABOLA) {
            OnCollisionEnter_ParabolaProjectile(ref collision);
        }
        // Marked after any dispatch, even when the handler ignored the contact.
        collision_ClacDone = true;
    }

    /// <summary>
    /// Degrees added to the spin per mover step. With the default 750 and a 0.02 s frame this is
    /// 750 * 0.02 * 1000 = 15000.
    /// </summary>
    float GetRotationValue() {
        return localRotateSpeed * Time.deltaTime * 1000.0f;
    }

    /// <summary>
    /// Distance for one mover step: 12 * 0.02 = 0.24 units at the default speed and a 0.02 s frame.
    /// The movers wait with WaitForSeconds, which resumes at most once per frame, so Time.deltaTime
    /// is the frame time.
    /// </summary>
    float GetSpeedValue() {
        return flyingSpeed * Time.deltaTime;
    }

    
	/// <summary>
	/// Starts homing on targetID. The loop runs until the target is gone or a hit stops all
	/// coroutines.
	/// </summary>
	public void StartUnitTargetProjectileProcess() {
		StartCoroutine(MoveUnitTargetProjectile());
	}

	/// <summary>
	/// The target is looked up once, after one frame. If it is missing or later destroyed, the
	/// projectile is destroyed 0.1 s later.
	/// </summary>
	IEnumerator MoveUnitTargetProjectile() {   
        yield return null;

        Charactor target = null;
        
        game.dicUnits.TryGetValue(targetID, out target);

        while(true) {
            yield return new WaitForSeconds(0.005f);

            if(target == null) {
                Destroy(gameObject, 0.1f);
                break;
            }

            // moving
            Vector3 target_pos = target.transform.position;
            // Aims at the target's mid-height rather than its feet.
            target_pos.y += target.unitHeight * 0.5f;
            Vector3 dir = target_pos - this.transform.position;

            float speedValue = GetSpeedValue();

            // With lobHeight 0 the projectile flies straight in 3D. Otherwise it moves only
            // horizontally, and its height comes from the arc.
            if (lobHeight == 0) {
                this.transform.position += dir.normalized * speedValue;
            }
            else {
                dir = (new Vector3(target_pos.x, 0, target_pos.z) - new Vector3(transform.position.x, 0, transform.position.z));

                Vector3 dirNormalized = dir.normalized;
                // t runs from 1 when flyingMaxDistance away to -1 at the target. Example with
                // flyingMaxDistance 10 and lobHeight 4: at 10 units t = 1 and the height is 0
                // above target_pos.y; at 5 units t = 0 and the height is 4; at 0 units t = -1 and
                // the height is 0. Beyond 10 units, 1 - t*t goes negative and is clamped to 0.
                float t = (dir.magnitude / flyingMaxDistance) * 2 - 1;   // t : -1 ~ 1

                // parabola
                this.transform.position = new Vector3(this.transform.position.x + dirNormalized.x *speedValue, 
                                                      (System.Math.Max(1.0f - t * t, 0)) * lobHeight + target_pos.y, 
                                                      this.transform.position.z +  dirNormalized.z * speedValue);

                // Vertical part of the facing. It is positive in the far half, so the nose points
                // up while climbing and down while falling.
                dir.y = 2 * t * lobHeight;
            }

            if(localRotation) {
                localRotateAngle += GetRotationValue();

                if (localRotateType == EProjectileRotationType.PRT_CAMERA_AXIS) {
                    // Spins around the flight direction on top of facing along it.
                    this.transform.rotation = Quaternion.AngleAxis(localRotateAngle, dir) * Quaternion.LookRotation(dir);
                } else if (localRotateType == EProjectileRotationType.PRT_CUSTOM_AXIS) {
                    this.transform.rotation = Quaternion.AngleAxis(localRotateAngle, localRotateCustomAxis) * Quaternion.LookRotation(dir);
                }
            }
            else {
                dir.x += float.Epsilon;
                this.transform.rotation = Quaternion.LookRotation(dir);
            }
			
			if (include_speedup) {
				// Adds per step, not per second: 0.05 while more than 2 units away, 0.03 when
				// closer. With a lob, dir here is the horizontal vector plus the tilt.
				if (dir.magnitude > 2) {
                    flyingSpeed += 0.05f;
                } else {
                    flyingSpeed += 0.03f;
				}					
			}
        }

        yield return null;
    }

    /// <summary>
    /// A hit counts only for the targetID unit. It is checked first for a touched child of that
    /// unit tagged Center, then by the CenterCollision name check, then by the team/tag fallback
    /// gated by clearToCollier. If the owner or target no longer exists, the projectile is
    /// destroyed at once.
    /// </summary>
    void OnCollisionEnter_UnitProjectile(ref Collision collision) {
        Charactor attacker = null;
        game.dicUnits.TryGetValue(ownerID, out attacker);

		if(attacker == null) {
			GameObject.Destroy(gameObject);
            return;
        }

        Charactor taker = null;
        game.dicUnits.TryGetValue(targetID, out taker);
         if (taker == null) {
            GameObject.Destroy(gameObject);
             return ;
         }
       
        if ( 
            (collision.transform.parent != null) &&
            (taker.gameObject == collision.transform.parent.gameObject)) {

            // A contact with another child of the target falls past this block to the fallback
            // check below.
            if(collision.transform.tag == "Center") {
                float damaged = 0f;
                if (PhysicalDamage > 0f) {
                    // When both damage kinds are positive, damaged ends up holding the magical
                    // result, which is what the owner's callback receives.
                    damaged = taker.TakePhysicalDamage(PhysicalDamage, attacker, isBaseAttack);
                }
                if (MagicalDamage > 0f) {
                    damaged = taker.TakeMagicalDamage(MagicalDamage, attacker, isBaseAttack);
                }

                if (isCrit) {
                    game.CreateInGameText(taker.gameObject, UITEXTTYPE.CRITICAL);
                }

                attacker.OnProjectileCollision(taker, this, damaged);

				// halt the effect
				StopAllCoroutines();
            	// Stopping the homing coroutine and shrinking to zero hides the projectile while
            	// the sound plays in PlayExplosionSound.
            	transform.localScale = Vector3.zero;

                if (explosionEffect != null) {
                    // The offset is half the target's radius back along the flight direction and
                    // up to mid-height. It is handed to ParticleHelper together with the target's
                    // transform.
                    Vector3 explosionPos = (-0.5f * taker.unitRadius * transform.forward);
					explosionPos.y += taker.unitHeight * 0.5f;
					ParticleHelper.StartParticleEffect(taker.transform, explosionEffect, explosionPos);
                }

                // With a sound, the object lives until PlayExplosionSound ends it. Without one, it
                // is destroyed now.
                if (explosionSound) {
                    StartCoroutine(PlayExplosionSound());
                }
                else {
                    Destroy(gameObject);
                }
                return;
            }            
        }
        else if(
            (collision.transform.name == "CenterCollision") &&
            (taker.gameObject == collision.transform.parent.gameObject) &&
            (collision.transform.tag == "Center")
            )
        {
            float damaged = 0f;
            if(PhysicalDamage > 0f) {
                damaged = taker.TakePhysicalDamage(PhysicalDamage, attacker, isBaseAttack);
            }
            if(MagicalDamage > 0f) {
                damaged = taker.TakeMagicalDamage(MagicalDamage, attacker, isBaseAttack);
            }


            if (isCrit) {
                game.CreateInGameText(taker.gameObject, UITEXTTYPE.CRITICAL);
            }


            attacker.OnProjectileCollision(taker, this, damaged);

			// halt the effect
			StopAllCoroutines();
            transform.localScale = Vector3.zero;

             if (explosionEffect != null) {
                Vector3 explosionPos = (-0.5f * taker.unitRadius * transform.forward);
				explosionPos.y += taker.unitHeight * 0.5f;
				ParticleHelper.StartParticleEffect(taker.transform, explosionEffect, explosionPos);
			}

            if (explosionSound) {
                StartCoroutine(PlayExplosionSound());
            }
            else {
                Destroy(gameObject);
            }
            return;
        }

        bool NeedCollision = false;

        // In the fallback, NeedCollision is set from the target's team and the tag of this
        // projectile's own collider. A blue target needs the RedMinion tag, and a red target needs
        // BlueMinion.
        if ( taker.teamType == ETeamType.TT_BLUE && collider.tag == "RedMinion")
        {
            NeedCollision = true;
        }

        if ( taker.teamType == ETeamType.TT_RED && collider.tag == "BlueMinion")
        {
            NeedCollision = true;
        }

        // Applies the same hit steps as the Center branches to the targetID unit.
        if ( NeedCollision == true &&  clearToCollier)
         {
                float damaged = 0f;

            if (PhysicalDamage > 0f)
            {
                damaged = taker.TakePhysicalDamage(PhysicalDamage, attacker, isBaseAttack);
            }

            if (MagicalDamage > 0f)
            {
                damaged = taker.TakeMagicalDamage(MagicalDamage, attacker, isBaseAttack);
            }

            if (isCrit)
            {
                game.CreateInGameText(taker.gameObject, UITEXTTYPE.CRITICAL);
            }
            
            attacker.OnProjectileCollision(taker, this, damaged);	
            
            // halt the effect
            StopAllCoroutines();
            transform.localScale = Vector3.zero;
            if (explosionEffect != null)
            {
                Vector3 explosionPos = (-0.5f * taker.unitRadius * transform.forward);
                explosionPos.y += taker.unitHeight * 0.5f;
                ParticleHelper.StartParticleEffect(taker.transform, explosionEffect, explosionPos);
            }
            if (explosionSound)
            {
                StartCoroutine(PlayExplosionSound());
            }
            else
            {
                Destroy(gameObject);
            }
             
         }
    }

	/// <summary>
	/// Waits a frame, destroys child objects, plays the sound and then destroys the object. The
	/// counter adds 0.01 per wait, but each wait lasts at least a frame. A 1 s clip at 60 fps
	/// therefore keeps the object for about 100 frames, roughly 1.7 s.
	/// </summary>
	IEnumerator PlayExplosionSound() {
	    yield return null;
		 foreach(Transform child in transform) {
            GameObject.Destroy(child.gameObject);
	    }
	    audio.PlayOneShot(explosionSound);
	 	float explosionDeltaTime = 0f;
	 	while(explosionDeltaTime < explosionSound.length) {
	 		explosionDeltaTime += 0.01f;
	 		yield return new WaitForSeconds(0.01f);
	 	}
	    Destroy(gameObject);
	}


	/// <summary>
	/// Starts the ground shell flight. ownerID and targetVec must be set first.
	/// </summary>
	public void StartGroundProjectileProcess() {
		StartCoroutine(MoveGroundProjectile());
	}

	/// <summary>
	/// Flies until within about 0.71 units of targetVec (sqrMagnitude 0.5), or until it lands. The
	/// owner and its target must exist, because the owner's target is read on every step.
	/// </summary>
	IEnumerator MoveGroundProjectile() {
        Charactor parent = null;
        game.dicUnits.TryGetValue(ownerID, out parent);

        yield return null;

        Vector3 dir = Vector3.zero;

        while ((targetVec - transform.position).sqrMagnitude > 0.5f) {
            yield return new WaitForSeconds(0.001f);

            Vector3 target_pos = parent.target.transform.position;
            dir = targetVec - transform.position;

            // With lobHeight 0, it flies straight at targetVec.
            if (lobHeight == 0)
            {
                this.transform.position += dir.normalized * GetSpeedValue();
            }
            else
            {

                // The arc aims horizontally at the owner's current target rather than at
                // targetVec, and its height is measured from that target's y. t works as in the
                // homing mover.
                dir = (new Vector3(target_pos.x, 0, target_pos.z) - new Vector3(transform.position.x, 0, transform.position.z));
                Vector3 dirNormalized = dir.normalized;

                float t = (dir.magnitude / flyingMaxDistance) * 2 - 1;   // t : -1 ~ 1
                // parabola
                this.transform.position = new Vector3(this.transform.position.x + dirNormalized.x * GetSpeedValue(),
                                                      (System.Math.Max(1.0f - t * t, 0)) * lobHeight + target_pos.y,
                                                      this.transform.position.z + dirNormalized.z * GetSpeedValue());
                dir.y = 2 * t * lobHeight;
            }
    
                // Faces targetVec on either path.
                transform.LookAt(targetVec);


            // Landing at height 1 or below triggers the area explosion. This is the only exit that
            // explodes.
            if (transform.position.y <= 1) {
                OnCollisionEnter_GroundProjectile();
                break;
            }
        }
       
            // Reached on either exit. After arriving near targetVec above height 1, the projectile
            // is only hidden, not destroyed here.
            transform.localScale = Vector3.zero;
    }
  
    /// <summary>
    /// Contact with any Charactor while the owner exists reports a zero-damage hit to the owner,
    /// plays the effect and removes the projectile. This handler applies no damage itself.
    /// </summary>
    void OnCollisionEnter_GroundProjectile(ref Collision collision) {
        Charactor parent = null;
        game.dicUnits.TryGetValue(ownerID, out parent);

        if(parent) {
            Charactor collider = collision.gameObject.GetComponent<Charactor>();

            if(collider) {
				parent.OnProjectileCollision(collider, this, 0);
                     
                if (this.explosionEffect != null) {
				    Vector3 explosionPos = (-0.5f * collider.unitRadius * transform.forward);
					explosionPos.y += collider.unitHeight * 0.5f;
					ParticleHelper.StartParticleEffect(collider.transform, explosionEffect, explosionPos);
				}
		       
                if (explosionSound) {
                    StartCoroutine(PlayExplosionSound());
                }
                else {
                    Destroy(gameObject);
                }               
            }
        }
    }

    /// <summary>
    /// Landing explosion. Area damage is applied only inside the explosionEffect check, so a shell
    /// with no effect deals none. With no owner nothing happens here, and the object is only hidden
    /// by the mover.
    /// </summary>
    void OnCollisionEnter_GroundProjectile() {

        Charactor parent = null;
        game.dicUnits.TryGetValue(ownerID, out parent);

         if (parent) {
            if (explosionEffect != null) {
                Vector3 explosionPos = transform.position;
                // Effect placed just above the ground under the landing point, with no parent
                // transform.
                explosionPos.y = 0.1f;
                ParticleHelper.StartParticleEffect(null, explosionEffect, explosionPos);


                // Each unit that GetAreaUnit reports takes both damage values from the owner as a
                // non-base attack. Zero values are passed too.
                parent.GetAreaUnit(explosionPos,
                                   0.0f,
                                   GroundProjectil_Area,
                                   GroundProjectil_UnitType,
                                   GroundProjectil_TeamType,
                                   (Charactor unit, float dist) => {
                                       unit.TakePhysicalDamage(PhysicalDamage, parent, false);
                                       unit.TakeMagicalDamage(MagicalDamage, parent, false);
                                   });
                
                
                
           }

            if (explosionSound) {
                StartCoroutine(PlayExplosionSound());
            }
            else {
                Destroy(gameObject);
            }
        }
    }

   /// <summary>
   /// Shoots along targetVec from the current position. The flight keeps going through collisions
   /// and ends by distance or bounds.
   /// </summary>
   public void StartDirectionProjectileProcess() {
		StartCoroutine(MoveDirectionProjectile());
	}

	IEnumerator MoveDirectionProjectile() {
        yield return null;

        // Both limits are twice the map width, checked on x and on z below.
        float   worldMaxWidth   = ClGame.Instance().GetWorldMapWidth() * 2.0f;
        float   worldMaxHeight  = ClGame.Instance().GetWorldMapWidth() * 2.0f;

        // Per-second velocity. With a unit-length targetVec and speed 12, the projectile moves 12
        // units per second.
        Vector3 move_vec = this.targetVec * flyingSpeed;

        // Example: targetVec (1,0,0), flyingMaxDistance 20 and a start at (0,0,0) give (20,0,0).
        // The loop ends within about 0.71 units of that point.
        Vector3     targetPosition = targetVec * flyingMaxDistance + transform.position;

        while ((transform.position - targetPosition).sqrMagnitude > 0.5f) {
            yield return new WaitForSeconds(0.005f);

            // moving
            transform.position += move_vec * Time.deltaTime;

            if(localRotation) {
                localRotateAngle += GetRotationValue();

                if (localRotateType == EProjectileRotationType.PRT_CAMERA_AXIS) {
                    transform.rotation = Quaternion.AngleAxis(localRotateAngle,this.targetVec) * Quaternion.LookRotation(this.targetVec);
                } else if (localRotateType == EProjectileRotationType.PRT_CUSTOM_AXIS) {
                    transform.rotation = Quaternion.AngleAxis(localRotateAngle, localRotateCustomAxis) * Quaternion.LookRotation(this.targetVec);
                }
            }
            else {
                this.transform.rotation = Quaternion.LookRotation(this.targetVec);
            }

			// 아래로 맵 밖으로 나가면
            if (transform.position.y < -10) {
                break;
            }
			
            // Leaving the x or z bounds also ends the flight and still raises the event.
            if (transform.position.x < - worldMaxWidth || transform.position.x > worldMaxWidth) {
                break;
            }
			
            if (transform.position.z < -worldMaxHeight || transform.position.z > worldMaxHeight) {
                break;
            }
        }
		
		// One more frame passes before the event and the destruction.
		yield return null;

        if (DirectionProjectileReachedDestination != null)
            DirectionProjectileReachedDestination(this);

		GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// Every contact reports a zero-damage hit when both the owner and a Charactor are found. The
    /// projectile is not stopped, so it can hit several units along its path.
    /// </summary>
    void OnCollisionEnter_DirectionProjectile(ref Collision collision) {
        Charactor attacker = null;
        game.dicUnits.TryGetValue(ownerID, out attacker);

        Charactor taker = collision.gameObject.GetComponent<Charactor>();

        if (attacker && taker) {
            attacker.OnProjectileCollision(taker, this, 0);
        }

        if (explosionEffect != null && taker) {
            Vector3 explosionPos = (-transform.forward * taker.unitRadius * 0.5f);
            explosionPos.y += taker.unitHeight * 0.5f ;
            ParticleHelper.StartParticleEffect(taker.transform, explosionEffect, explosionPos);
        }

        if (explosionSound) {
            // Plays sound only. Destruction stays with the mover.
            StartCoroutine(PlayOneShotExplosionSound());
        }
    }

    /// <summary>
    /// Stops any mover or sound coroutine along with the object.
    /// </summary>
    void OnDestroy() {
        StopAllCoroutines();
    }

    IEnumerator PlayOneShotExplosionSound() {
        yield return null;

        audio.PlayOneShot(explosionSound);
    }

	public void StartFollowProjectileProcess() {
		StartCoroutine(MoveFollowProjectile());
	}

	/// <summary>
	/// Copies the owner's position and rotation on every step. With the owner gone, the projectile
	/// stays where it was. It never exits by itself.
	/// </summary>
	IEnumerator MoveFollowProjectile() {
	    yield return null;

        Charactor parent = null;

        game.dicUnits.TryGetValue(ownerID, out parent);

        while(true) {
            yield return new WaitForSeconds(0.005f);

            if(parent) {
				this.transform.position = parent.transform.position;

                this.transform.rotation = parent.transform.rotation;
            }
        }
    }

    /// <summary>
    /// The first contact of any kind stops the following, even if it is not a unit. A contacted
    /// Charactor is reported to the owner with zero damage. The projectile is not destroyed here.
    /// </summary>
    void OnCollisionEnter_FollowProjectile(ref Collision collision) {
        StopAllCoroutines();

        Charactor parent = null;

        game.dicUnits.TryGetValue(ownerID, out parent);

        if(parent) {
            Charactor taker = collision.gameObject.GetComponent<Charactor>();

            if(taker) {
				parent.OnProjectileCollision(taker, this, 0);
            }
            
        }
    }

    /// <summary>
    /// Each unit ID triggers the mine at most once. With an explosionEffect the mine goes off on its
    /// first trigger and is destroyed when its sound ends; without one it stays and can trigger for
    /// other units.
    /// </summary>
    void OnCollisionEnter_MineProjectile(ref Collision collision) {
        // Null after the mine has gone off, so contacts during its delayed destruction are
        // ignored.
        if (listColID == null) {
            return;
        }

        if(collision.gameObject == null) {
            return;
        }

        Charactor taker = collision.gameObject.GetComponent<Charactor>();

		if(taker == null) {
			return;
		}

		if(listColID.Contains(taker.ID) == false) {
			listColID.Add(taker.ID);

            Charactor parent = null;

            game.dicUnits.TryGetValue(ownerID, out parent);

            if (parent && taker) {
                parent.OnProjectileCollision(taker, this, 0);
            }

            if (explosionSound) {
                audio.PlayOneShot(explosionSound);
            }

            if (explosionEffect != null) {
                ParticleHelper.StartParticleEffect(null, explosionEffect, transform.position);
                listColID = null;
                // Destroyed once the sound has played, or right away without one.
                Destroy(gameObject, explosionSound ? explosionSound.length : 0f);
            }
        }
    }

    /// <summary>
    /// Only contact with the targetID unit's own object triggers the explosion, and only while the
    /// owner exists. transform.parent must be the pivot created by ParabolaProjectile.
    /// </summary>
    void OnCollisionEnter_ParabolaProjectile(ref Collision collision) {
        
        Charactor taker = null;
        game.dicUnits.TryGetValue(targetID, out taker);
        if(taker == null) {
            return;
        }
        if(taker.gameObject != collision.gameObject) {
            return;
        }

        Charactor parent = null;
        game.dicUnits.TryGetValue(ownerID, out parent);

        if(parent == null) {
            return;
        }
        
        StopAllCoroutines();
        
        GameObject deleteObj = transform.parent.gameObject;
        ParabolaExplosionProcess(parent, taker, ref deleteObj);
    }

    /// <summary>
    /// target is passed in directly rather than looked up by targetID, though the collision handler
    /// uses targetID.
    /// </summary>
    public void StartParabolaProjectileProcess(Charactor target) {
        StartCoroutine(ParabolaProjectile(target));
    }

    /// <summary>
    /// Builds a pivot on the ground between the projectile and the target and rotates it. The child
    /// projectile then swings over in an arc until it drops below y 0.
    /// </summary>
    IEnumerator ParabolaProjectile(Charactor target) {
        yield return null;

        Charactor parent = null;
        game.dicUnits.TryGetValue(ownerID, out parent);

        // center obj init
        float distance = (target.transform.position - parent.transform.position).magnitude;

        Vector3 dir = target.transform.position - transform.position;
        dir.Normalize();

        // The pivot sits at 0.95 of half the owner-to-target distance along dir, at ground level.
        // A distance of 10 puts it 4.75 units ahead.
        Vector3 centerPos = transform.position + dir * 0.95f * (distance / 2f);
        centerPos.y = 0.0f;

        GameObject centerObj = Instantiate(Resources.Load("item/projectile/ParabolaCenter"), centerPos, Quaternion.identity) as GameObject;
        Transform centerTransform = centerObj.transform;

        // Parenting makes the pivot's rotation carry the projectile along a circle around it.
        transform.parent = centerTransform;

        // rotate to right
        Quaternion right = Quaternion.AngleAxis(90.0f, Vector3.up);
        // dir turned 90 degrees about up and flattened, giving the horizontal axis across the
        // flight line.
        Vector3 rightVec = right * dir;
        rightVec.y = 0f;

        while(true) {
            yield return new WaitForSeconds(0.005f);

            // rotate to LookAt
            centerTransform.Rotate(rightVec * Time.deltaTime * parabolaRotationSpeed * 10.0f);

            // On Ground
            if(transform.position.y < 0.0f) {
                ParabolaExplosionProcess(parent, target, ref centerObj);
                break;
            }
        }
    }

    /// <summary>
    /// Reports a zero-damage hit to the owner, plays the ground effect and sound, then destroys
    /// deleteObject, the pivot. With a sound, the projectile is unparented first so it outlives the
    /// pivot until the sound ends. Without one, it is destroyed with the pivot as its child.
    /// </summary>
    void ParabolaExplosionProcess(Charactor parent, Charactor target, ref GameObject deleteObject) {                    

        parent.OnProjectileCollision(target, this, 0);
         
        if (explosionEffect != null) {
            Vector3 explosionPos = transform.position;
            explosionPos.y = 0.0f;
            ParticleHelper.StartParticleEffect(null, explosionEffect, explosionPos);
        }

        if (explosionSound) {
            audio.PlayOneShot(explosionSound);
            transform.parent = null;
            Destroy(gameObject, explosionSound.length);
        }

        Destroy(deleteObject);
    }
}
