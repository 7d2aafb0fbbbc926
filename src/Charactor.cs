/*
 * Holds a unit's stats, combat state and per-frame behaviour as a Unity component, and runs its
 * own grid path search. OnUpdate, given a frame delta, refreshes derived stats, keeps the unit's
 * small-tile occupancy flags in game.smallTileInfo in step with its position, turns it toward its
 * move or attack target and passes range and sight results to the AI controller as events. Damage
 * enters through TakePhysicalDamage, TakeMagicalDamage or TakeTrueDamage and ends in ReduceHP,
 * which can trigger OnDeath. ChangeUnitState picks animations and can hold a requested state in
 * queuedStateChange until an animation-end event replays it. A path request seeds a per-unit A*
 * open queue over nodeTable and registers with the game; SearchPathCycleOnce expands one node per
 * call, and GetCalcedPath turns the parent chain from bestNode into simplified waypoints.
 */
using System.Collections.Generic;
using UnityEngine;

// 유닛의 기본 데이터
public class Charactor : MonoBehaviour
{
	//==========================================================
	// 퍼블릭 변수
	//==========================================================
	// 그림자
	public CapsuleCollider _shadowcollider;

	/// <summary>
	/// Current target object; SetTarget writes it together with targetUnit, and entering the dead
	/// state clears both. Target lookups in combat and pathing go through targetID instead.
	/// </summary>
	public Charactor target;

	/// <summary>
	/// Written only by Move, which also puts the unit in US_MOVE without going through
	/// ChangeUnitState.
	/// </summary>
	public Vector3 move_destination;

	// 체력바 오브젝트
	[System.NonSerialized] public UnitHpBarManager unitHpBarManager = null;

	// 자기 위치의 작은 타일 인덱스
	public int smallTileIndexX;
	/// <summary>
	/// These indices are used as [Z, X] into game.smallTileInfo and nodeTable; OnUpdate moves the
	/// unit's PT_BLOCK_UNIT flag and standingUnit entry whenever they change.
	/// </summary>
	public int smallTileIndexZ;

	// 다음 이동 위치
	public Vector3 nextmovePos;

	// 다음 이동 타일 인덱스
	public int nextmoveTileX;
	public int nextmoveTileZ;

	/// <summary>
	/// Filled from all child renderers in Start; SetInsightState switches each of them on or off to
	/// hide or show the unit.
	/// </summary>
	public SkinnedMeshRenderer[] skinnedMeshRenderer;
	public MeshRenderer[] meshRenderers;

	// 유닛 타입
	public EUnitID unitID = EUnitID.None;
	/// <summary>
	/// unitType is tested both as a bit mask (for example against UT_LIFE) and by equality, so a
	/// value combining several flags fails the equality checks for champion, turret or minion.
	/// </summary>
	public EUnitType unitType = EUnitType.None;
	/// <summary>
	/// teamType minus one is also used as an index into game.teamClosestUnit in OnUpdate.
	/// </summary>
	public ETeamType teamType = ETeamType.TT_ALL;
	public EUnitState unitState = EUnitState.US_IDLE;
	public EBaseAttackType baseAttackType = EBaseAttackType.BAT_PHYSICAL;

	public string str_AIBehavior = string.Empty;
	public string str_AIEvent = string.Empty;
	public string str_AIState = string.Empty;				// AI State
	public string str_AIAction = string.Empty;
	public string str_AIActionarg = string.Empty;
	public string str_Debugout = string.Empty;
	/// <summary>
	/// Debug text only: IsInTargetRange stores the last measured edge distance here as a string.
	/// </summary>
	public string targetRange = string.Empty;

	// 즉시 행동 가능 여부 (idle, move), 평타 예외적용
	public bool isAbleNextAction = true;

	// 뛸 수 있는지 여부
	public bool isAbleRunAction = true;				// 공격은 즉시 중단하나, 이동은 공격이 끝난 직후 여서 딜레이 필요.

	// 길막
	public bool isPathBlocked;

	// 공격 대상
	public bool isAttackTarget;

	// 대상을 반드시 봐야하는지 체크
	public bool checkSight;

	// 시야 내에 적이 있는지만 체크. (공격가능한 대상인지 체크하는 것은 아님)
	public bool checkTargetRange;

	// 특성
	public bool penetratingProjectiles;
	/// <summary>
	/// Makes base attacks deal nothing and show dodge text in both the physical and magical paths;
	/// hits passed with isBaseAttack false still land.
	/// </summary>
	public bool dodgeStandardAttacks;
	/// <summary>
	/// Extra magical damage added once to this unit's next magical hit on a target, then reset to
	/// zero.
	/// </summary>
	public float vengeanceDamage;
	/// <summary>
	/// On each base physical hit by this unit, this is added to its own curArmorPenRatio, which
	/// stays raised until CalculateUnitStatData recomputes it.
	/// </summary>
	public float piercingDamage;
	/// <summary>
	/// physicalDamage and magicalDamage are set to true once a hit of that kind gets past the dead
	/// check.
	/// </summary>
	public bool physicalDamage;
	public bool magicalDamage;

	// 생명력 흡수량
	public float lifeSteal = 0.0f;
	
	// 초당 회복 시간 (공용 변수)
	private float recoverUpdateTime = 0.03f;

	// HP를 회복한 시간 (공용 변수)
	private float recoverHpDeltaTime = 0f;

	// IDLE/DEAD 상태에 따라, Floating!!
	private bool stateUpDown = false;
	
	// 방어 위치 (방어 유닛만)
	public Vector3 defendLocation = Vector3.zero;
	
	// 방어할 유닛 (방어 유닛만)
	public Transform defendUnit = null;

	// 방어 중심 유닛으로부터 최대 거리 (초과시 타겟을 잃도록)
	public float defendMaxRangeSquared = 0.0f;
	
	// 이동 목표 지점
	public Vector3 moveTarget = Vector3.zero;

	public Vector3 jumpVelocity = Vector3.zero;

	// 유닛 공격 대상 타입
	public EUnitCommandState unitCommandState = EUnitCommandState.UCS_NONE;

	// CC 상태
	public ECCStatus CCState = ECCStatus.CC_NONE;

	/// <summary>
	/// Set by ReduceHP to the last champion that hit this unit, with candidateSetTime holding
	/// Time.time of that hit.
	/// </summary>
	public Charactor candidateKillerUnit = null;

	public float candidateSetTime = 0f;

	/// <summary>
	/// Written at the end of every ReduceHP call, even when the attacker is null.
	/// </summary>
	public Charactor lastAttacker = null;

	/// <summary>
	/// Integer part of the last damage taken; for a unit that dies it is cut down to the HP that
	/// was left.
	/// </summary>
	public int lastHitPoint = 0;

	/// <summary>
	/// Seconds left before a champion may start another attack; OnUpdate counts it down scaled by
	/// attackSpeedRatio, and CrossFadeAnim sets it when an attack clip is left after its hit point.
	/// </summary>
	public float delta_attackDelay = 0f;

	//공격
	public bool canAttack = true;
	/// <summary>
	/// tryAttack is set by ChangeUnitState on entering base attack and cleared for idle, move and
	/// dead; with canAttack it drives the champion cooldown in OnUpdate.
	/// </summary>
	public bool tryAttack = false;


	//==========================================================
	// 스탯
	//==========================================================

	// Unit Stats
	[System.NonSerialized]	public float curAP;
	[System.NonSerialized]	public float curAD;
	[System.NonSerialized]	public float curHPRegen;
	[System.NonSerialized]	public float curSPRegen;
	[System.NonSerialized]	public float curArmor;
	[System.NonSerialized]	public float curMR;
	[System.NonSerialized]	public float curAttackRange;
	[System.NonSerialized]	public float curCDReduction;
	[System.NonSerialized]	public float curArmorPen;
	[System.NonSerialized]	public float curArmorPenRatio;
	[System.NonSerialized]	public float curMRPen;
	[System.NonSerialized]	public float curMRPenRatio;
	[System.NonSerialized]	public float curADVamp;
	[System.NonSerialized]	public float curAPVamp;
	[System.NonSerialized]	public float curCriticalRatio;
	[System.NonSerialized]	public float curCriticalDmg;
	[System.NonSerialized]	public float curAttackSpeedRatio;
	[System.NonSerialized]	public float curMoveSpeed;
	[System.NonSerialized]	public float curMoveSpeedRatio;
	[System.NonSerialized]	public float APMultiply;			// 높을수록 증가. 100% = 1
	[System.NonSerialized]	public float ADMultiply;			// 높을수록 증가
	[System.NonSerialized]	public float armorMultiply;			// 높을수록 증가
	[System.NonSerialized]	public float magicResistMultiply;	// 높을수록 증가
	[System.NonSerialized]	public float attackSpeedRatioMultiply;	// 높을수록 증가
	[System.NonSerialized]	public float moveSpeedRatioMultiply;	// 높을수록 증가
	
	/// <summary>
	/// Flat bonuses, applied before the matching Multiply; InitWeightStat resets them all to zero.
	/// </summary>
	[System.NonSerialized]	public float APAdd;					// 더하기 수치
	[System.NonSerialized]	public float ADAdd;					// 더하기 수치
	[System.NonSerialized]	public float HPRegenAdd;			// HP까먹기 수치
	[System.NonSerialized]	public float SPRegenAdd;			// SP회복 수치
	[System.NonSerialized]	public float armorAdd;				// 더하기 수치
	[System.NonSerialized]	public float magicResistAdd;		// 더하기 수치
	[System.NonSerialized]	public float attackRangeAdd;		// 더하기 수치
	[System.NonSerialized]	public float armorPenAdd;			// 높을수록 증가
	[System.NonSerialized]	public float armorPenRatioAdd;		// 높을수록 증가
	[System.NonSerialized]	public float MRPenAdd;				// 높을수록 증가
	[System.NonSerialized]	public float MRPenRatioAdd;			// 높을수록 증가
	[System.NonSerialized]	public float ADVampAdd;				// 높을수록 증가
	[System.NonSerialized]	public float APVampAdd;				// 높을수록 증가
	[System.NonSerialized]	public float criticalRatioAdd;		// 높을수록 증가
	[System.NonSerialized]	public float criticalDmgAdd;		// 높을수록 증가
	[System.NonSerialized]	public float CDReductionAdd;		// 높을수록 증가

	/// <summary>
	/// Looked up by object name in Start, or through Start from InitHpBar; most methods use it
	/// without a null check, so the scene needs a ClGame object before the unit updates.
	/// </summary>
	public ClGame game = null;
	/// <summary>
	/// Created in the constructor; receives every event this class sends, such as EVT_ATTACKED,
	/// EVT_TARGET_LOST and EVT_FRONT_LINE.
	/// </summary>
	public ClAIController controller = null;
	public float HP;
	public float SP;
	/// <summary>
	/// These base stats have no Multiply field; CalculateUnitStatData only adds their Add
	/// counterparts.
	/// </summary>
	[System.NonSerialized]	public float CDReduction;
	[System.NonSerialized]	public float armorPen;
	[System.NonSerialized]	public float armorPenRatio;
	[System.NonSerialized]	public float MRPen;
	[System.NonSerialized]	public float MRPenRatio;
	public float ADVamp;
	[System.NonSerialized]	public float APVamp;
	[System.NonSerialized]	public float criticalRatio;
	[System.NonSerialized]	public float criticalDmg;
	/// <summary>
	/// Base attack-speed scale: 1 plays attack clips at normal speed, and it also scales the
	/// champion cooldown countdown.
	/// </summary>
	public float attackSpeedRatio = 1f;
	[System.NonSerialized]	public float moveSpeedRatio;
	public float HPMax;
	public float SPMax;
	public float AD;										// 물리 공격력
	public float AP;										// 마법 공격력
	public float HPRegen;
	public float SPRegen;
	public float armor;
	public float magicResist;
	public float attackRange = 5f;
	public float moveSpeed;									// 이동 속도
	/// <summary>
	/// Multiplied by the frame delta to form the Slerp factor when turning.
	/// </summary>
	public float rotationSpeed = 13f;						// 하드코딩 값
	public float responseRange = 7.5f;
	/// <summary>
	/// Subtracted, together with the other unit's radius, in range checks so distances are measured
	/// edge to edge.
	/// </summary>
	public float unitRadius = 0.5f;
	public float unitHeight = 2f;
	public float sightRange = 3f;
	public float drawHpBarXOffset = 1f;			// HP Bar를 그릴 때의 위치 오프셋
	public float drawHpBarYOffset = 1f;

	// 관리용 프리팹이름
	public string hpBarPrefabBaseName = "";

	/// <summary>
	/// Reset to zero when the unit enters US_DEAD, then advanced each frame to time corpse removal
	/// or respawn against unitStateEndTime or a fixed three seconds.
	/// </summary>
	public float unitStateTime = 0;				// idle, startattack, attack, death 등 State 상태일 때의 시간
	public float unitStateEndTime = 0;

	/// <summary>
	/// Range used by IsInTargetRange and the attack-move path search; ApplyAttackRange updates it
	/// only under an attack command, otherwise it keeps its last value.
	/// </summary>
	public float currentActRange;

	public int ID = 0;

	// 유닛이 선호하는 공격대상 ID
	public int targetID = 0;
	/// <summary>
	/// Mirror of target kept by SetTarget and cleared on death; the attack code resolves targets
	/// from targetID through game.dicUnits.
	/// </summary>
	public Charactor targetUnit = null;
	
	// 영웅이 공격한 시간
	[System.NonSerialized] public float lastAttackedTimeByPlayerHero = 0f;

	// 유닛의 트레일메이커 리스트
	[System.NonSerialized] public List<TrailMaker> trails = new List<TrailMaker>();

	// 상태 변환 처리 중 재진입 처리용
	[System.NonSerialized] private EUnitState queuedStateChange = EUnitState.US_INVALID;
	
	//==========================================================
	// 프라이빗 변수
	//==========================================================
	private int _increaseADCount = 0;
	/// <summary>
	/// Last animation name CrossFadeAnim was given for a champion; used to tell when an attack clip
	/// is being left.
	/// </summary>
	private string prevanim = string.Empty;
	/// <summary>
	/// Playback time inside the attack clip, wrapped to one clip length, at the moment the attack
	/// was cut off.
	/// </summary>
	private float attack_cancletime = 0f;

	//==========================================================
	// 길찾기 변수
	//==========================================================
	// 길찾기 노드 테이블 (작은 타일의 수만큼)
	[System.NonSerialized] public ClNode[,] nodeTable = null;

	// 길찾기 Open 리스트
	[System.NonSerialized] public LinkedList<ClNode> queueOpen = new LinkedList<ClNode>();

	// 길찾기 Closed 리스트
	[System.NonSerialized] public List<ClNode> listClose = new List<ClNode>();

	// 목표 위치
	[System.NonSerialized] public Vector3 moveEnd;

	// 계산된 길의 노드들 중 목표점에서 가장 가까운 곳
	[System.NonSerialized] public ClNode bestNode = null;

	// 목표지점 타일 인덱스
	[System.NonSerialized] public int moveEndX;
	/// <summary>
	/// moveEndX and moveEndZ are the goal tile; IsStraightLineToTileBlocked uses them to decide
	/// when the goal tile's own blocking is ignored.
	/// </summary>
	[System.NonSerialized] public int moveEndZ;

	// 목표지점 Blocked 검사 여부
	[System.NonSerialized] public bool bCheckGoalBlock = false;

	// 접적 지점 계산
	[System.NonSerialized] public float frontLineWidth = 2;
	[System.NonSerialized] public bool isOnFrontLine = false;

	/////////////////////////////////////////////
	// 생성자
	/////////////////////////////////////////////
	public Charactor()
	{
		// Unity runs this constructor before applying serialized values, so an inspector setting
		// for teamType replaces the TT_BLUE set here; the NonSerialized multipliers, bonuses and
		// moveSpeedRatio keep the neutral values, and the controller is bound to this unit from
		// the start.
		teamType = ETeamType.TT_BLUE;
		InitWeightStat();
		moveSpeedRatio = 1f;
		controller = new ClAIController(this);
	}

	/////////////////////////////////////////////
	// 초기화
	/////////////////////////////////////////////
	public virtual void InitData()
	{
		// Refills HP and SP to their maximums and rebuilds the path node table, which reads the
		// tile grid size from game, so game must already be set.
		HP = HPMax;
		SP = SPMax;

		InitPathFinderData();
	}

	/////////////////////////////////////////////
	// 시작
	/////////////////////////////////////////////
	public virtual void Start()
	{
		// Only living units look up their shadow child; the bit test lets a type that carries
		// UT_LIFE among other flags qualify.
		if ( ( unitType & EUnitType.UT_LIFE ) != 0 )	// 생명체인 경우!
			_shadowcollider = Utilities.Find(transform, "shadow plane").GetComponent<CapsuleCollider>();

		skinnedMeshRenderer = GetComponentsInChildren<SkinnedMeshRenderer>();
		meshRenderers = GetComponentsInChildren<MeshRenderer>();

		if ( GameObject.Find ( "ClGame" ) != null )
		{
			game = GameObject.Find("ClGame").GetComponent("ClGame") as ClGame;
		}

		// A US_MOVE frame before any path then aims at the unit's own position, which the turning
		// code skips.
		moveTarget = transform.position;

		// 능력치 계산
		UpdateStat();

		// Legacy Animation keeps animating off screen, so animation events such as hits and
		// animation ends still fire for units the camera cannot see.
		if(animation)
			animation.cullingType = AnimationCullingType.AlwaysAnimate;
	}

	/////////////////////////////////////////////
	// 갱신
	/////////////////////////////////////////////
	public virtual void OnUpdate(float deltaTime)
	{
		// While the match waits to start, the controller gets an idle behaviour every frame and
		// nothing else runs, including tile bookkeeping.
		if ( game.isWaitForStart ) // 살려주고 가만히 있어야 함.
		{
			controller.SetBehavior ( new ClAIBehaviorNone(this, false) );
			return;
		}


		// 시체 처리
		if ( unitState == EUnitState.US_DEAD )
		{
			// idle 시간
			unitStateTime += deltaTime;

			// 영웅용
			if ( unitType == EUnitType.UT_CHAMP )
			{
				// Champion respawn timing: heroes that do not respawn wait for the dead clip plus
				// one second, or three seconds without that clip; otherwise unitStateEndTime keeps
				// whatever value it already has.
				ClChamp champ = this as ClChamp;
				if ( champ.noRespawnHero )
				{
					if ( animation["dead"] )
						unitStateEndTime = animation["dead"].length + 1f;
					else
						unitStateEndTime = 3f;
				}

				// Compares against the time accumulated since ChangeUnitState set US_DEAD and
				// reset unitStateTime.
				if ( unitStateTime > unitStateEndTime )
				{
					game.RespawnChamp(this);
				}
			}
			// 영웅 외
			else
			{
				// Non-champion corpses are handed to game.DestroyUnit once three seconds of dead
				// time pass.
				if ( unitStateTime > 3f ) // 이펙트 쉬운 사라짐 효과.
					game.DestroyUnit(this);
			}
		}
		else
		{
			// Champion attack cooldown: while an attack is wanted but locked, the idle clip is
			// held and delta_attackDelay falls by deltaTime times attackSpeedRatio. With 0.5 s
			// left, a ratio of 2 and 60 frames per second it drops about 0.033 per frame and
			// passes zero after about 15 frames, when attacking is unlocked and the attack clip
			// starts.
			if ( tryAttack && unitType == EUnitType.UT_CHAMP && !canAttack )
			{
				delta_attackDelay -= deltaTime*attackSpeedRatio;
				CrossFadeAnim ( "idle" );
				if ( delta_attackDelay < 0 )
				{
					canAttack = true;
					CrossFadeAnim ( "attack" );
				}
			}
			else if(unitType == EUnitType.UT_CHAMP && !canAttack)
			{
				// When no attack is wanted the countdown still runs, but canAttack stays false
				// until the branch above sees the delay below zero.
				if(delta_attackDelay > 0)
				{
					delta_attackDelay -= deltaTime*attackSpeedRatio;
				}

			}

			if(unitType != EUnitType.UT_CHAMP) {
				// For these two unit IDs the attack clip is played each frame of a base attack
				// while the target's edge distance is below the base attackRange, not
				// curAttackRange.
				if(unitID == EUnitID.UIDM_Blue_3 || unitID == EUnitID.UIDM_Red_3) {
					if(unitState == EUnitState.US_BASE_ATTACK) {

						if(target != null) {
							Vector3 dir = transform.position - target.transform.position;
							dir.y = 0f;

							// Horizontal edge-to-edge distance: centres 6 apart with radii 0.5 and
							// 0.5 give 5, which with the default attackRange of 5 is not below it,
							// so there is no play call.
							float range = dir.magnitude - unitRadius - target.unitRadius;

							if(range < attackRange) {
								animation.Play ("attack");
							}
						}
					}
				}
			}

			// Stats are refreshed every live frame before the crowd-control check, so stunned
			// units still pick up buff and debuff changes.
			UpdateStat();

			// Stunned or paralysed units still refresh their tile and its occupancy but skip AI and
			// rotation.
			if ( ( CCState & ECCStatus.CC_STUN ) > 0 || ( CCState & ECCStatus.CC_PARALYYZED) > 0) {
				// Clearing the old tile before marking the new one means a unit that has not
				// changed tile still ends with its flag set.
				game.smallTileInfo[smallTileIndexZ, smallTileIndexX].pathType &= ~EPathType.PT_BLOCK_UNIT;
				game.smallTileInfo[smallTileIndexZ, smallTileIndexX].standingUnit = null;
				smallTileIndexX = game.GetSmallTileXIndex(transform.position.x);
				smallTileIndexZ = game.GetSmallTileZIndex(transform.position.z);
				game.smallTileInfo[smallTileIndexZ, smallTileIndexX].pathType |= EPathType.PT_BLOCK_UNIT;
				game.smallTileInfo[smallTileIndexZ, smallTileIndexX].standingUnit = this;
				return;
			}

			// These checks only send events to the controller; each unit opts in through
			// checkTargetRange and checkSight.
			if ( checkTargetRange )
				CheckTargetRange();

			if ( checkSight )
				CheckSight();

			// 행위 처리
			controller.Update(deltaTime);


			// 이동 향하기
			if ( unitType != EUnitType.UT_TURRET ) 
			{
				// Facing: a moving unit turns toward moveTarget and an attacking one toward the
				// unit found by targetID; turrets never turn.
				bool bRotateMove = false;
				Vector3 _moveTarget = new Vector3(0f,0f,0f);

				// 길찾기 이동중
				if ( unitState == EUnitState.US_MOVE )
				{
					bRotateMove = true;
					_moveTarget = moveTarget;
				}
				// 기본 공격중
				else if ( unitState == EUnitState.US_BASE_ATTACK )
				{
					Charactor targetUnit = null;
					game.dicUnits.TryGetValue(targetID, out targetUnit);
					if ( targetUnit )
					{
						bRotateMove = true;
						_moveTarget = targetUnit.transform.position;
					}
				}
				else if ( unitState == EUnitState.US_IDLE && controller.currentBehavior is ClAIBehaviorHero )
				{
					bRotateMove = true;
				}

				if ( bRotateMove )
				{
					// A near-zero offset is skipped because LookRotation needs a non-zero
					// direction.
					if ( ( _moveTarget - transform.position ).sqrMagnitude > 1e-12f )
					{
						Vector3 targetDir = _moveTarget - transform.position;
						targetDir.x += float.Epsilon;
						Quaternion rot = Quaternion.LookRotation ( _moveTarget - transform.position );

						// Zeroing the x and z quaternion parts limits the turn to yaw so the unit
						// stays upright.
						rot.x = 0F;
						rot.z = 0F;
						// Slerp by deltaTime times rotationSpeed eases toward the goal: at 60
						// frames per second with the default 13 the factor is about 0.22, covering
						// roughly a fifth of the remaining angle each frame.
						transform.rotation = Quaternion.Slerp(transform.rotation, rot, deltaTime * rotationSpeed);
					}
				}

				// Tile occupancy follows the unit: only when the tile index changes is
				// PT_BLOCK_UNIT moved and standingUnit handed over, so other searches keep
				// treating the unit's current tile as blocked.
				int new_smallTileIndexX = game.GetSmallTileXIndex( transform.position.x);
				int new_smallTileIndexZ = game.GetSmallTileZIndex( transform.position.z);

				// 위치 갱신
				if ( new_smallTileIndexX != smallTileIndexX || new_smallTileIndexZ != smallTileIndexZ )
				{
					game.smallTileInfo[smallTileIndexZ, smallTileIndexX].pathType &= ~EPathType.PT_BLOCK_UNIT;
					game.smallTileInfo[smallTileIndexZ, smallTileIndexX].standingUnit = null;
					game.smallTileInfo[new_smallTileIndexZ, new_smallTileIndexX].pathType |= EPathType.PT_BLOCK_UNIT;
					game.smallTileInfo[new_smallTileIndexZ, new_smallTileIndexX].standingUnit = this;
				}

				smallTileIndexX = new_smallTileIndexX;
				smallTileIndexZ = new_smallTileIndexZ;
			}
		}

		// Runs for live and dead units alike, but not after the wait-for-start or stun early
		// returns.
		if ( unitType != EUnitType.UT_TURRET ) 
		{
			if ( unitState == EUnitState.US_IDLE )
			{
				Vector3 position = transform.position;

				// Idle units move up and down by 0.0001 on alternate frames, so the net height
				// change over two frames is zero.
				if ( stateUpDown )			// 올라갈 때,
				{
					position.y += 0.0001f;
				}
				else if ( !stateUpDown ) // 내려갈 때
				{
					position.y -= 0.0001f;
				}
				stateUpDown = !stateUpDown;

				transform.position = position;
			}

			// The team slot is the enum value minus one, so every non-turret unit reaching here
			// needs a team value of at least 1 that fits game.teamClosestUnit.
			int teamNum = ( (int) teamType ) - 1;
			Charactor closestUnit = game.teamClosestUnit[teamNum];

			// Every frame, each unit that is not its team's closest unit sends itself
			// EVT_FRONT_LINE.
			if ( closestUnit != this )
			{
				controller.SendEvent(EEventType.EVT_FRONT_LINE, EventArgs.none);
			}
		}
	}

	public ETeamType OppositeTeamAndNeutral
	{
		get
		{
			// Returns a flag mask of the other side plus neutrals, usable as a team filter such as
			// GetAreaUnit's; any other team gets TT_ALL.
			if ( teamType == ETeamType.TT_BLUE )
				return ETeamType.TT_RED | ETeamType.TT_NEUTRAL;

			if ( teamType == ETeamType.TT_RED )
				return ETeamType.TT_BLUE | ETeamType.TT_NEUTRAL;

			return ETeamType.TT_ALL;
		}
	}
	
	public Transform OppositeSpawnPos
	{
		get 
		{
			// Spawn point of the opposing team; null for teams other than blue and red.
			if ( teamType == ETeamType.TT_BLUE )
				return game.SpawnRed_Pos;

			if ( teamType == ETeamType.TT_RED )
				return game.SpawnBlue_Pos;

			return null;
		}
	}

	public virtual void UpdateUnitStat()
	{
	}

	// 목표로 이동 (공격하기 위한 이동 처리만,.. 일단)
	public void Move(Vector3 Pos)
	{
		// Sets the state field directly, bypassing ChangeUnitState, so no animation change,
		// queueing or force rule applies.
		move_destination = Pos;
		unitState = EUnitState.US_MOVE;
	}

	public bool IsControllable()
	{
		// Returns false only when no controller exists; ChangeUnitState uses this to store move
		// and attack requests instead of applying them.
		if ( controller == null )
			return false;

		return true;
	}	

	// 원 내부에 대상이 있는지 체크
	public bool GetAreaPos(Vector3 CenterPos, float calcRadius, float range, Vector3 TargetPos)
	{
		// Returns whether the distance from CenterPos to TargetPos, less calcRadius, is strictly
		// below range; height counts. Centre at the origin, target at (3, 0, 4), radius 1 and
		// range 4 give 5 - 1 = 4, not below 4, so false.
		float temp = (TargetPos - CenterPos).magnitude - calcRadius;
		if ( temp < range )
		{
			return true;
		}
		return false;
	}

	/////////////////////////////////////////////
	// 사망
	/////////////////////////////////////////////
	public virtual void OnDeath(Charactor attacker)
	{
		// The forced switch to US_DEAD comes first: it zeroes HP and clears targets, and it makes
		// ReduceHP skip a second OnDeath for this unit.
		ChangeUnitState(EUnitState.US_DEAD, true);

		CCState = ECCStatus.CC_NONE;

		if ( attacker != null )
		{
			// Only non-champion killers produce an EVT_DIED for this unit's own controller.
			if ( attacker.unitType != EUnitType.UT_CHAMP )
			{
				AttackEventArgs args = new AttackEventArgs( attacker );
				controller.SendEvent(EEventType.EVT_DIED, args);
			}
		}

		// Game-level death handling runs after the state change; then the unit leaves the path
		// search queue and its node search state is reset.
		game.ProcessDeath ( this, attacker );

		// 길찾기 리스트에서 지우기
		game.UnRegisterPathSearch ( this );

		ReleasePathCalcLists();
	}

	// 원 내부에 대상이 있는지 체크
	public void GetAreaUnit(Vector3 calcPos, float calcRadius, float range, EUnitType targetType, ETeamType targetTeamType, System.Action<Charactor, float> f)
	{
		// 아군 대상 검색
		if ( ( targetTeamType & ETeamType.TT_BLUE ) == ETeamType.TT_BLUE )
		{
			// Blue list first, then red; neutral units are not searched even if the mask includes
			// them. A null entry ends the scan of that list, and dead or US_DONT units are
			// skipped.
			for ( int i = 0; i < game.listUnitTeamBlue.Count; ++i )
			{
				Charactor curUnit = (Charactor)game.listUnitTeamBlue[i];

				if ( curUnit == null ) break;

				if ( curUnit.unitState == EUnitState.US_DEAD || curUnit.unitState == EUnitState.US_DONT )
					continue;

				// A unit passes when all of its type flags lie inside targetType; a unit carrying
				// any flag outside the mask is rejected.
				if ( ( curUnit.unitType & targetType ) == curUnit.unitType )
				{
					// Edge-to-edge 3D distance from the area's rim; it is negative when the unit
					// overlaps the area, and that value is what the callback receives.
					float distance = ( curUnit.transform.position - calcPos ).magnitude - curUnit.unitRadius - calcRadius;
					if ( distance < range )
					{
						f.Invoke(curUnit, distance);
					}
				}
			}
		}

		// 적군 대상 검색
		if ( ( targetTeamType & ETeamType.TT_RED ) == ETeamType.TT_RED )
		{
			// Same filter and distance as the blue pass.
			for ( int i = 0; i < game.listUnitTeamRed.Count; ++i )
			{
				Charactor curUnit = (Charactor)game.listUnitTeamRed[i];

				if ( curUnit == null ) break;

				if ( curUnit.unitState == EUnitState.US_DEAD || curUnit.unitState == EUnitState.US_DONT )
					continue;

				if ( ( curUnit.unitType & targetType ) == curUnit.unitType )
				{
					float distance = ( curUnit.transform.position - calcPos ).magnitude - curUnit.unitRadius - calcRadius;
					if ( distance < range )
					{
						f.Invoke(curUnit, distance);
					}
				}
			}
		}
	}

	public void SetTarget ( Charactor _targetUnit )
	{
		// targetID is left unchanged, and it is targetID that IsInTargetRange, AnimEventBaseAttack
		// and the path search resolve.
		target = _targetUnit;
		targetUnit = _targetUnit;
	}

	// 스탯 보정 치 초기화 (아이템 바뀔 때..호출)
	public void InitWeightStat()
	{
		// Multipliers go to 1 and flat bonuses to 0, so the next CalculateUnitStatData gives plain
		// base values; lifeSteal and projectile piercing are cleared too.
		APMultiply = 1f;
		ADMultiply = 1f;
		armorMultiply = 1f;
		magicResistMultiply = 1f;
		attackSpeedRatioMultiply = 1f;
		moveSpeedRatioMultiply = 1f;

		APAdd = 0f;
		ADAdd = 0f;
		HPRegenAdd = 0f;
		SPRegenAdd = 0f;
		armorAdd = 0f;
		magicResistAdd = 0f;
		attackRangeAdd = 0f;
		armorPenAdd = 0f;
		armorPenRatioAdd = 0f;
		MRPenAdd = 0f;
		MRPenRatioAdd = 0f;
		ADVampAdd = 0f;
		APVampAdd = 0f;
		criticalRatioAdd = 0f;
		criticalDmgAdd = 0f;
		CDReductionAdd = 0f;
		lifeSteal = 0f;

		penetratingProjectiles = false;
	}

	// 유닛의 스탯 반영ㅋ
	public void UpdateStat()
	{
		// 스탯 데이터 계산
		CalculateUnitStatData();
		// 스탯 계산으로 인한 처리
		CalculateRegenHpAndSp();
        
		// 움직임
		curMoveSpeed = moveSpeed * curMoveSpeedRatio;

		// Runs after CalculateUnitStatData because it reads the freshly computed speed ratios;
		// ApplyAttackRange likewise reads curAttackRange.
		ApplyAttackSpeed();

		// 사거리
		ApplyAttackRange();
	}

	public virtual void OnUpdateStat(float deltaTime)
	{
		// The base version only forwards to the UpdateUnitStat hook, which subclasses can
		// override.
		UpdateUnitStat();
	}

	// 유닛 스탯데이터 계산
	public void CalculateUnitStatData()
	{
		// Add then multiply: AD 50 with ADAdd 10 and ADMultiply 1.2 gives (50 + 10) * 1.2 = 72.
		curAP						= ( AP					+ APAdd ) * APMultiply;

		curAD						= ( AD					+ ADAdd ) * ADMultiply;
		// Regeneration, range, cooldown reduction, penetration, vamp and critical stats have no
		// multiplier and are just base plus bonus.
		curHPRegen					= ( HPRegen				+ HPRegenAdd );
		curSPRegen					= ( SPRegen				+ SPRegenAdd );
		
		curArmor					= ( armor				+ armorAdd ) * armorMultiply;

		curMR						= ( magicResist			+ magicResistAdd ) * magicResistMultiply;
		curAttackRange				= ( attackRange			+ attackRangeAdd );
		curCDReduction				= ( CDReduction			+ CDReductionAdd );
		
		curArmorPen					= ( armorPen			+ armorPenAdd );
		curArmorPenRatio			= ( armorPenRatio		+ armorPenRatioAdd );
		curMRPen					= ( MRPen				+ MRPenAdd );
		curMRPenRatio				= ( MRPenRatio			+ MRPenRatioAdd );
		curADVamp					= ( ADVamp				+ ADVampAdd );
		curAPVamp					= ( APVamp				+ APVampAdd );

		curCriticalRatio		= ( criticalRatio		+ criticalRatioAdd );
		curCriticalDmg			= ( criticalDmg			+ criticalDmgAdd );
		// Speed ratios are purely multiplicative: attackSpeedRatio 1 with a 1.25 multiplier gives
		// 1.25.
		curAttackSpeedRatio		= ( attackSpeedRatio	* attackSpeedRatioMultiply );
		curMoveSpeedRatio		= ( moveSpeedRatio		* moveSpeedRatioMultiply );
	}

	private void CalculateRegenHpAndSp()
	{
	}

	protected virtual void ApplyAttackSpeed()
	{
		// Nothing is changed in editor mode while editorTBMode is NONE.
		if (game != null)
		{
			if (game.isEditorMode && game.editorTBMode == ClGame.EDITOR_MODE.NONE)
				return;
		}

		// The run clip follows the move-speed ratio and both attack clips the attack-speed ratio;
		// at 1.25 an attack clip plays 25 percent faster, so its hit and end events also come
		// sooner.
		if ( animation && game )
		{
			if ( animation["run"] )
				animation["run"].speed = curMoveSpeedRatio;
			if ( animation["attack"] )
				animation["attack"].speed = curAttackSpeedRatio;
			if (animation["attack2"])
				animation["attack2"].speed = curAttackSpeedRatio;
		}
	}

	private void ApplyAttackRange()
	{
		// Only attack commands copy curAttackRange into currentActRange; under any other command
		// it keeps the last value.
		if ( unitCommandState == EUnitCommandState.UCS_ATTACK_GROUND || 
			 unitCommandState == EUnitCommandState.UCS_ATTACK_GROUND_ATTACK_TARGET ||
			 unitCommandState == EUnitCommandState.UCS_ATTACK_TARGET )
			currentActRange = curAttackRange;
	}

	protected void CheckTargetRange()
	{
		// Works only through the events IsInTargetRange sends to the controller.
		if ( !IsInTargetRange ( targetID ) )
		{
			return;
		}
	}

	// 설정한 타겟이 사거리 밖이면 false
	protected bool IsInTargetRange ( int _targetID )
	{
        Charactor curChar_target = null;
		// The target is resolved by ID on each call, so a unit no longer in game.dicUnits shows up
		// as missing.
		game.dicUnits.TryGetValue(_targetID, out curChar_target );

		if ( curChar_target == null )
		{
			// EVT_TARGET_LOST is sent and targetID cleared only while targetID is non-zero, so a
			// missing target is reported once.
			if ( targetID != 0 )
			{
				controller.SendEvent(EEventType.EVT_TARGET_LOST);
				targetID = 0;
			}
			return false;
		}

		// 생명있는 애들만 범위 밖이면 놓아준다 (건물, 타워는 놔주면 바보같이 굴어서..)
		if ( ( curChar_target.unitType & EUnitType.UT_LIFE ) != 0 )
		{
			// 영역 이탈
			if ( defendMaxRangeSquared > 0 )
			{
				// Leash check on the horizontal plane against the squared limit: a limit of 10 is
				// stored as 100, and a target 6 and 9 away on x and z gives 36 + 81 = 117, over
				// 100, so it is lost. Targets without UT_LIFE skip this and the range test and
				// always count as in range.
				Vector3 diff = curChar_target.transform.position - defendLocation;
                diff.y = 0;

                if ( diff.sqrMagnitude > defendMaxRangeSquared )
				{
					controller.SendEvent(EEventType.EVT_TARGET_LOST);
					return false;
				}
			}

			// 타겟과의 거리 체크
			Vector3 diff2 = transform.position - curChar_target.transform.position;
            diff2.y = 0;
            // Edge-to-edge horizontal distance, compared with currentActRange rather than
            // curAttackRange.
            float range = diff2.magnitude - unitRadius - curChar_target.unitRadius;

			targetRange = range.ToString();

			if ( range > currentActRange )
			{
				//영웅을 발견
				if ( curChar_target.unitType == EUnitType.UT_CHAMP )
				{
					// For an out-of-range champion the unit looks for any attackable enemy; if one
					// exists, EVT_TARGET_LOST carries it as the suggested new target, otherwise a
					// plain EVT_TARGET_OUT_OF_RANGE is sent.
					Charactor attackChamp = game.FindAttackableEnemyUnit ( this, ( EUnitType.UT_CHAMP | EUnitType.UT_MINION | EUnitType.UT_MINION_RANGE | EUnitType.UT_TURRET | EUnitType.UT_NEXUS ) );
					if ( attackChamp != null )
					{
						AttackEventArgs args = new AttackEventArgs( attackChamp );
						controller.SendEvent(EEventType.EVT_TARGET_LOST, args );
					}
					else
					{
						controller.SendEvent(EEventType.EVT_TARGET_OUT_OF_RANGE);
					}
				}
				else
				{
					// For other targets the out-of-range event carries the target itself.
					AttackEventArgs args = new AttackEventArgs( curChar_target );
					controller.SendEvent(EEventType.EVT_TARGET_OUT_OF_RANGE, args);
				}

				return false;
			}
		}

		return true;
	}

	protected virtual void CheckSight()
	{
		// 적군이 가까이 있는지 체크
		if ( teamType == ETeamType.TT_BLUE )
		{
			// Sends EVT_SEE_TARGET with the enemy the game finds for this unit, on every call
			// while one is found; both team branches make the same query.
			Charactor target2 = game.FindAttackableEnemyUnit ( this, ( EUnitType.UT_LIFE | EUnitType.UT_MINION | EUnitType.UT_MINION_RANGE | EUnitType.UT_TURRET | EUnitType.UT_NEXUS ) );
			if ( target2 )
			{
				AttackEventArgs args = new AttackEventArgs( target2 );
				controller.SendEvent(EEventType.EVT_SEE_TARGET, args );
			}
		}
		else
		{
			Charactor target2 = game.FindAttackableEnemyUnit ( this, ( EUnitType.UT_LIFE | EUnitType.UT_MINION | EUnitType.UT_MINION_RANGE | EUnitType.UT_TURRET | EUnitType.UT_NEXUS ) );
			if ( target2 )
			{
				AttackEventArgs args = new AttackEventArgs ( target2 );
				controller.SendEvent(EEventType.EVT_SEE_TARGET, args );
			}
		}
	}

	public virtual void OnProjectileCollision ( Charactor unit, ClProjectile projectile, float damageDealt )
	{

	}

	public EGameObjectLayer GetProjectileLayer()
	{
		// The projectile layer follows the team; neutral or other teams use the default layer.
		if ( teamType == ETeamType.TT_BLUE )
			return EGameObjectLayer.GOL_BlueProjectile;
		else if ( teamType == ETeamType.TT_RED )
			return EGameObjectLayer.GOL_RedProjectile;
		else
			return EGameObjectLayer.GOL_Default;
	}

	/////////////////////////////////////////////
	// 물리 데미지
	/////////////////////////////////////////////

	public virtual float TakePhysicalDamage(float AD, Charactor attacker, bool isBaseAttack)
	{
		// 방어 처리
		if ( unitState == EUnitState.US_DEAD || unitState == EUnitState.US_DONT) {

			// Dead or US_DONT units take no damage and trigger nothing.
			return 0f;
		}			

		physicalDamage = true;

		float attackerArmorPen = 0;
		float attackerArmorPenRatio = 0;

		if ( attacker != null )
		{
			// 레드진영 포탑이 블루 진영 미니언을 칠경우 블루 진영 미니언 죽음 처리
			if ( attacker.unitType == EUnitType.UT_TURRET && teamType == game.currentControlUnit.teamType )
			{
				// A turret hitting a minion on the team of game.currentControlUnit kills it
				// outright and reports zero damage; the same rule appears in the magical and true
				// damage paths.
				if ( unitType == EUnitType.UT_MINION || unitType == EUnitType.UT_MINION_RANGE )
				{
					OnDeath ( attacker );
					return 0f;
				}
			}

			if ( attacker.piercingDamage > 0 && isBaseAttack)
			{
				// Piercing is added to the attacker's live curArmorPenRatio before it is read
				// below, so piercing 0.1 on a 0.2 ratio makes this hit use 0.3.
				attacker.curArmorPenRatio += attacker.piercingDamage;
			}

			attackerArmorPen = attacker.curArmorPen;
			attackerArmorPenRatio = attacker.curArmorPenRatio;
		}

		// The dodge check comes after piercing was applied to the attacker, so a dodged base
		// attack still raises the attacker's ratio.
		if ( dodgeStandardAttacks && isBaseAttack )
		{
			game.CreateInGameText ( gameObject, UITEXTTYPE.DODGE );
			return 0f;
		}

		// Hit feedback: damage to a blue turret flashes the screen and damage to a champion starts
		// the hero effect with _heroeffectdeltatime at 0.1; both vibrate when the option is on.
		if ( unitType == EUnitType.UT_TURRET && teamType == ETeamType.TT_BLUE )
		{
			if (OptionManager.instance.bVibrate) Handheld.Vibrate ();
			game.DrawRedScreen();
		} else if ( unitType == EUnitType.UT_CHAMP )
		{
			if (OptionManager.instance.bVibrate) Handheld.Vibrate ();

			game.DrawDamageEffect_Hero();
			game._heroeffect = true;
			game._heroeffectdeltatime = 0.1f;
		}				

		// 실제 방어도 
		float multipel_resultValue = 1f;
		// Effective armor is (armor - flat pen) * (1 - pen ratio). Armor 50, pen 10 and ratio 0.2
		// give 32, and 100 / 132 leaves about 76 percent of the damage.
		float final_armor = ( curArmor - attackerArmorPen ) * ( 1f - attackerArmorPenRatio );
        // Negative armor uses 2 - 100 / (100 - armor): -25 gives 1.2, so 20 percent more damage;
        // both formulas give 1 at zero, so the curve has no jump.
        if ( final_armor > 0 )
			multipel_resultValue = 100f / ( 100f + final_armor );
		else
			multipel_resultValue = 2f - 100f / ( 100f - final_armor );

        // 데미지 수정
		float dmg = this.ModifyIncomingDamage ( AD * multipel_resultValue, attacker, EBaseAttackType.BAT_PHYSICAL );

        // 체력을 달닳..ㅋ
		this.ReduceHP ( dmg, attacker );

		// OnDealDamage and life steal run after ReduceHP with the final damage: 76 damage with
		// lifeSteal 0.1 heals the attacker 7.6. Life steal applies only in this physical path.
		if ( attacker != null )
		{
			attacker.OnDealDamage ( this, dmg, EBaseAttackType.BAT_PHYSICAL  );
			if ( attacker.lifeSteal > 0f )
			{
				attacker.RecoverHp ( dmg * attacker.lifeSteal, false );
				ParticleHelper.StartParticleEffect ( attacker.transform, "effect/etc/life steal", new Vector3 ( 0f, attacker.unitHeight * 0.5f, 0f ) );
			}
		}

		return dmg;
	}

	/////////////////////////////////////////////
	// 마법 데미지
	/////////////////////////////////////////////
	public virtual float TakeMagicalDamage(float MD, Charactor attacker, bool isBaseAttack) 
	{
		// 방어 처리
		if ( unitState == EUnitState.US_DEAD || unitState == EUnitState.US_DONT )
			return 0f;

		magicalDamage = true;

		float attackerMRPen = 0;
		float attackerMRPenRatio = 0;

		if ( attacker != null )
		{
			if ( attacker.unitType == EUnitType.UT_TURRET && teamType == game.currentControlUnit.teamType )
			{
				if ( unitType == EUnitType.UT_MINION || unitType == EUnitType.UT_MINION_RANGE )
				{
					OnDeath ( attacker );
					return 0f;
				}
			}

			// Magic penetration works like armor penetration; there is no piercing bonus in this
			// path.
			attackerMRPen = attacker.curMRPen;
			attackerMRPenRatio = attacker.curMRPenRatio;

			//create bonus damage from Attacker's Vengeance buff.
			if ( attacker != null && attacker.vengeanceDamage > 0f )
			{
				// Vengeance is spent on the first magical hit that gets past the dead check and
				// turret rule: MD 80 with 30 stored becomes 110 and the store is zeroed, even if a
				// dodge then cancels the hit.
				MD += attacker.vengeanceDamage;
				attacker.vengeanceDamage = 0f;
			}
		}

		if ( dodgeStandardAttacks && isBaseAttack )
		{
			game.CreateInGameText ( gameObject, UITEXTTYPE.DODGE );
			return 0f;
		}


		if ( unitType == EUnitType.UT_TURRET && teamType == ETeamType.TT_BLUE )
		{
			if (OptionManager.instance.bVibrate) Handheld.Vibrate ();
			game.DrawRedScreen();
		}
		else if(unitType == EUnitType.UT_CHAMP)
		{
			if (OptionManager.instance.bVibrate) Handheld.Vibrate ();

			game.DrawDamageEffect_Hero();
			game._heroeffect = true;
			game._heroeffectdeltatime = 0.1f;
		}

		// 실제 방어도 
		float multipel_resultValue = 1f;
		// Same curve as armor: MR 40 with no penetration gives 100 / 140, about 71 percent of the
		// damage.
		float final_mr = ( curMR - attackerMRPen ) * ( 1f - attackerMRPenRatio );
		if ( final_mr > 0 )	multipel_resultValue = 100f / ( 100f + final_mr );
		else				multipel_resultValue = 2f - 100f / ( 100f - final_mr );

		// 데미지 수정
		float dmg = this.ModifyIncomingDamage ( MD * multipel_resultValue, attacker, EBaseAttackType.BAT_MAGICAL );

		// 체력을 달닳..ㅋ
		this.ReduceHP ( dmg, attacker );

		// 최종 셋팅 데이터 교체
		if ( attacker != null )
		{
			// No life steal on magical damage; only OnDealDamage runs.
			attacker.OnDealDamage ( this, dmg, EBaseAttackType.BAT_MAGICAL );
		}

		return dmg;
	}

	/////////////////////////////////////////////
	// 고정 데미지
	/////////////////////////////////////////////
	public virtual void TakeTrueDamage(float fDmg, Charactor attacker, bool isBaseAttack)
	{
		// 방어 처리
		if ( unitState == EUnitState.US_DEAD )
			return;

		// 레드라이트 연출 효과
		if ( unitType == EUnitType.UT_TURRET && teamType == ETeamType.TT_BLUE )
		{
			if (OptionManager.instance.bVibrate) Handheld.Vibrate ();
			game.DrawRedScreen();
		}
		else if(unitType == EUnitType.UT_CHAMP)
		{
			if (OptionManager.instance.bVibrate) Handheld.Vibrate ();

			game.DrawDamageEffect_Hero();
			game._heroeffect = true;
			game._heroeffectdeltatime = 0.1f;
		}

		// True damage ignores armor, dodge and ModifyIncomingDamage, checks only for US_DEAD
		// rather than US_DONT, and does not call OnDealDamage on the attacker.
		if ( attacker != null && attacker.unitType == EUnitType.UT_TURRET && teamType == game.currentControlUnit.teamType )
		{
			if ( unitType == EUnitType.UT_MINION || unitType == EUnitType.UT_MINION_RANGE )
			{
				OnDeath ( attacker );
				return;
			}
		}

		// 체력을 달닳..ㅋ
		this.ReduceHP ( fDmg, attacker );
	}
	

	public virtual float ModifyIncomingDamage ( float damage, Charactor attacker, EBaseAttackType damageType )
	{
		// Override point for reducing or amplifying damage; it receives damage after armor or MR
		// and before ReduceHP. The base version returns it unchanged.
		return damage;
	}
	
	// next 맞춤
	protected virtual void OnDealDamage ( Charactor target, float damage, EBaseAttackType damageType  )
	{
		
	}
	
	/////////////////////////////////////////////
	// 일반 HP 감소
	/////////////////////////////////////////////
    public virtual void ReduceHP( float damage, Charactor attacker )
    {
		ClChamp champ = this as ClChamp;

        // HP can go below zero here; the bar update just after gets that raw percentage.
        HP -= (float) damage;

        float percent = HP / HPMax;

		if ( unitHpBarManager )	
		{	
			unitHpBarManager.UpdateHpBar(percent, true);
		}

		// Champion hits are recorded as the kill candidate with the current time before any death
		// handling, so that data is already set when OnDeath runs.
		if ( attacker && attacker.unitType == EUnitType.UT_CHAMP )
		{
			lastAttackedTimeByPlayerHero = Time.time;
			candidateKillerUnit = attacker;
			candidateSetTime = Time.time;
		}

        // 포탑은 체력 0이어도 죽지 않음
		if ( HP <= 0f && unitType != EUnitType.UT_TURRET )
        {
			// Overkill is cut from the reported damage: HP 30 taking 50 leaves HP -20, so damage
			// becomes 30 and HP is clamped to 0. Turrets keep negative HP and do not die here.
			damage += HP;
            HP = 0.0f;

			// Guards against a second OnDeath when ReduceHP is called on a unit already dead.
			if ( unitState != EUnitState.US_DEAD )
				OnDeath( attacker );
        }

		if ( damage > 0 )
		{
			// EVT_ATTACKED is sent for any positive damage, after a possible death.
			controller.SendEvent(EEventType.EVT_ATTACKED, new AttackEventArgs(attacker));
		}

        lastAttacker = attacker;
		// The cast truncates: 12.9 damage is stored as 12.
		lastHitPoint = ( int ) damage;
	}

	/////////////////////////////////////////////
	// 체력 수정. 치료는 이걸로!!
	/////////////////////////////////////////////
	public void RecoverHp(float hpAdd, bool forceUiUpdate)
	{
		// Healing a unit at full HP does nothing, not even a bar update.
		if ( HP == HPMax )
			return;

		HP += hpAdd;

		// Overheal is clamped: HP 90 of 100 healed by 15 ends at 100 and sends EVT_HEALED; healing
		// that stays below the maximum sends nothing.
		if ( HP >= HPMax )
		{
			HP = HPMax;
			controller.SendEvent(EEventType.EVT_HEALED);
		}

		if ( !unitHpBarManager )
			return;

		recoverHpDeltaTime += Time.deltaTime;
		if ( recoverHpDeltaTime > recoverUpdateTime || forceUiUpdate )
		{
			recoverHpDeltaTime = 0;
		}

		// The bar is refreshed with the non-reducing flag on every call that gets this far.
		unitHpBarManager.UpdateHpBar ( HP / HPMax, false );
	}

	public void UpdateHpBar ( float percent, bool reduce )
	{
		unitHpBarManager.UpdateHpBar ( percent, reduce );
	}

	public void UpdateHpBarImmediate ( float percent )
	{
		unitHpBarManager.UpdateHpBarImmediate ( percent );
	}

	public void InitHpBar ( ETeamType teamType, Transform hpUiPanel ) // 생성할 때..
	{
		// An existing bar is destroyed first, so calling this again replaces the bar rather than
		// adding a second one.
		if ( unitHpBarManager != null )
			Destroy ( unitHpBarManager.gameObject );

		string prefabName = hpBarPrefabBaseName;
		// The prefab name is hpBarPrefabBaseName plus Blue for the blue team and Red for every
		// other team, chosen from the teamType argument rather than the field and loaded from
		// Resources.
		if ( teamType == ETeamType.TT_BLUE )
			prefabName += "Blue";
		else
			prefabName += "Red";

		GameObject hpBarGameObject = NGUITools.AddChild( hpUiPanel.gameObject, Resources.Load ( prefabName ) as GameObject );
		Transform hpBarTransform = hpBarGameObject.transform;
		hpBarTransform.localScale = Vector3.one;

		// If the bar is made before Start ran, Start is called here to find game, which also runs
		// the rest of Start's setup.
		if ( game == null )
			Start ();

		game.SetScaleByResolution ( hpBarTransform, 2.6f, 1.3f, 1f, 1f, 1f );

		// 초기화
		if ( unitType == EUnitType.UT_CHAMP )
		{
			// Champions get the hero bar, which also shows level, attack, attack speed, armor and
			// HP; the cast requires the champion to be a ClChamp.
			unitHpBarManager = hpBarGameObject.GetComponent<HeroHpBarManager> ();
			unitHpBarManager.Init ();
			unitHpBarManager.InitHpBarManager ( this );
			HeroHpBarManager heroHpBarManager = unitHpBarManager as HeroHpBarManager;
			heroHpBarManager.UpdateLevelText ( ( this as ClChamp ).lev, curAD, curAttackSpeedRatio, curArmor, HP, HPMax );
		}
		else
		{
			unitHpBarManager = hpBarGameObject.GetComponent<MiniHpBarManager> ();
			unitHpBarManager.Init ();
			MiniHpBarManager miniHpBarManager = unitHpBarManager as MiniHpBarManager;
			
			// 넥서스, 포탑은 크기 조정 없음
			if ( unitType != EUnitType.UT_NEXUS && unitType != EUnitType.UT_TURRET )
			{
				// Minion bars are scaled by max HP and bound to this unit; nexus and turret bars
				// skip both steps.
				miniHpBarManager.UpdateMiniBarScaleByHpMax( HPMax );

				unitHpBarManager.InitHpBarManager ( this );
			}
		}
	}	

	public void SetInsightState ( bool unitInSight )
	{
		// All mesh renderers follow the visibility flag; turrets return before the HP bar part, so
		// their bar is not shown or hidden here.
		for ( int i = skinnedMeshRenderer.Length, j = 0; j < i; ++j )
			skinnedMeshRenderer[ j ].enabled = unitInSight;
		for ( int i = meshRenderers.Length, j = 0; j < i; ++j )
			meshRenderers[ j ].enabled = unitInSight;
		
		if ( unitType == EUnitType.UT_TURRET ) // 포탑은 보여야 함
			return;

		if ( unitHpBarManager )
		{
			if ( unitInSight )
				unitHpBarManager.ShowAndCalcCurrentPositionUi();
			else
				unitHpBarManager.HideUi();
		}
	}

	public bool IsDead()
	{
		return unitState == EUnitState.US_DEAD;
	}

	// Invoked by name every second by ClAIBehaviorFollow: an idle follower walks to its unit again.
	public void CheckFollowDistance()
	{
		if ( unitState == EUnitState.US_IDLE && defendUnit != null )
			controller.SendEvent(EEventType.EVT_TARGET_OUT_OF_RANGE, EventArgs.none);
	}
	
	public virtual void SetMinionAIAtNextFrame ( Transform _transform )
	{
	}

	public void InitTrail ()
	{
		// Appends every TrailMaker found under this unit to trails.
		TrailMaker[] curTrails = GetComponentsInChildren<TrailMaker>();
		foreach ( TrailMaker curTrail in curTrails )
		{
			trails.Add ( curTrail );
		}
	}

	public void CrossFadeAnim(string anim)
	{

		// Turrets never change animation through this method.
		if(unitType != EUnitType.UT_TURRET)
		{
			if(unitType == EUnitType.UT_CHAMP)
			{
				// A champion on attack cooldown ignores requests to play the attack clip.
				if(!canAttack && anim == "attack") return;

				if(anim != "attack")
				{
					if(prevanim == "attack")
					{
						// Leaving an attack clip: its time is wrapped into one clip length by
						// repeated subtraction and compared with the first base-attack event. With
						// a 1.0 s clip at time 2.3 the position is 0.3; if the hit event is at 0.4
						// the hit never happened and canAttack becomes true, and if it is at 0.2
						// the remaining 0.7 s becomes delta_attackDelay.
						attack_cancletime = animation[prevanim].time;

						while(attack_cancletime > animation[prevanim].length)
						{
							attack_cancletime -= animation[prevanim].length;
						}
					
						var info = ClGlobal.GetUnitInfo(unitID);
						if(attack_cancletime < info.animEventBaseAttacks[0].time)
						{
							canAttack = true;
						}
						else
						{
							delta_attackDelay = (animation[prevanim].length-attack_cancletime);
							canAttack = false;
						}
					}
				}

				prevanim = anim;
				// The attack clip is rewound on every champion call, so the next attack always
				// starts from its first frame.
				animation.Rewind("attack");
			}
			else if(anim == "attack")
			{
				// Other units rewind only when asked for the attack clip.
				animation.Rewind(anim);
			}
			// effect 이벤트를 여기서 리셋함.


			AnimEventReset(anim);

			// Clips that do not exist are skipped; otherwise the game's shared blend time is used.
			if (animation[anim] != null)
				animation.CrossFade(anim, game.animBlendTime );
		}
	}

	public virtual void CrossFadeAttackAnim()
	{
		if ( unitType != EUnitType.UT_TURRET )
		{
			CrossFadeAnim("attack");
		}
	}

	// 유닛의 상태 바꾸기
	public virtual void ChangeUnitState(EUnitState eState, bool force)
	{
		// A forced move command makes every move request forced, so it can cut an attack short.
		if ( unitCommandState == EUnitCommandState.UCS_MOVE_FORCE && eState == EUnitState.US_MOVE )
			force = true;
		
		// An unforced idle or move during a base attack is stored and replayed by
		// AnimEventAnimEnd, so the attack clip finishes first.
		if ( !force && unitState == EUnitState.US_BASE_ATTACK )
		{
			if ( eState == EUnitState.US_IDLE || eState == EUnitState.US_MOVE )
			{
				queuedStateChange = eState;
				return;
			}
		}

		// 사람이 조종하는 유닛이 아닌 경우, 공격자세의 아이들 / 이동 명령을 큐에 넣어둔다.
		if ( !IsControllable() )
		{
			// Units without a controller also store move and attack requests instead of applying
			// them.
			if ( eState == EUnitState.US_MOVE || eState == EUnitState.US_BASE_ATTACK )
			{
				queuedStateChange = eState;
				return;
			}
		}

		bool go = true;

		// 원래 상태와 같다면, 애니메이션 변경은 안 일어나게 할 것!
		if ( unitState == eState )
		{
			// Re-entering the same state still runs the branch below but does not restart the
			// animation.
			go = false;
		}

		// 상황 변경
		unitState = eState;

		// 큐에 넣어둔 상태변화 처리 초기화
		queuedStateChange = EUnitState.US_INVALID;

		// 기본 대기 상태
		if ( eState == EUnitState.US_IDLE || eState == EUnitState.US_DONT )
		{
			// Idle and US_DONT drop any attack attempt, allow the next action and clear the
			// command.
			tryAttack = false;

			if ( go )
				CrossFadeAnim("idle");

			isAbleNextAction = true;
			isAbleRunAction = true;

			unitCommandState = EUnitCommandState.UCS_NONE;
		}
		// 이동 상태
		else if ( eState == EUnitState.US_MOVE )
		{
			// The run clip and tryAttack reset happen only when running is allowed; entering
			// US_DEAD clears isAbleRunAction.
			if ( isAbleRunAction )
			{
				tryAttack = false;
				
				if ( go )
					CrossFadeAnim("run");
			}

			isAbleNextAction = true;
			isAbleRunAction = true;
		}
		// 기본 공격 상태
		else if ( eState == EUnitState.US_BASE_ATTACK )
		{
			// The attack clip starts only if isAbleNextAction allows it; entering US_BASE_ATTACK
			// does not change that flag.
			if ( isAbleNextAction )
			{
				tryAttack = true;

				if ( go )
					CrossFadeAttackAnim();
			}
		}
		else if ( eState == EUnitState.US_DEAD )
		{
			tryAttack = false;

			isAbleRunAction = false;

			// Death plays the dead clip even when already dead, zeroes HP, restarts unitStateTime
			// for the corpse timer and clears both target references.
			CrossFadeAnim ( "dead" );

			// 무조건 다 죽이기!
			HP = 0f;

			unitStateTime = 0f;

			targetUnit = null;
			target = null;
		}
	}

	#region event_anim_interface
	//==========================================================
	// event_anim_interface
	//==========================================================
	// 에니메이션으로부터 이벤트성으로 받는 함수들
	public virtual void AnimEventBaseAttack(int param)
	{
		// Hit event from the attack clip: does nothing unless isAttackTarget is set, and resolves
		// the target from targetID.
		if ( isAttackTarget == false )
			return;

		Charactor target = null;
        game.dicUnits.TryGetValue(targetID, out target );
		if ( target )
		{
			float attackValue = 1f;
			// Critical check: Random.value lies in [0, 1], so curCriticalRatio 0.25 doubles about
			// a quarter of hits and shows critical text.
			if ( curCriticalRatio > UnityEngine.Random.value )
			{
				attackValue = 2f;
				game.CreateInGameText(target.gameObject, UITEXTTYPE.CRITICAL);
			}

			// An event parameter of 100 or more marks the second attack: OnAttack2Pre runs and the
			// hit is passed as not a base attack, so dodge and piercing do not apply.
			var param2 = param >= 100;

			if(param2)
			{
				OnAttack2Pre(target);
			}

			// 공식
			// 1) 물리 + AP * 0.5 (to Turrets & Nexus)
			// 2) 물리 + AP * 0.2 (to Monsters)
			// 3) 물리 ( + bonus damage from, create hidden buff )
			float bonus = 0f;

			// Half of curAP is added for a champion hitting a turret or any unit hitting a nexus:
			// curAD 60 and curAP 40 give 80, or 160 on a critical. Magical base attacks use curAP
			// alone.
			if ( ( unitType == EUnitType.UT_CHAMP && target.unitType == EUnitType.UT_TURRET ) || target.unitType == EUnitType.UT_NEXUS )
			{
				bonus = 0.5f * curAP;
			}

			if ( baseAttackType == EBaseAttackType.BAT_PHYSICAL )
				target.TakePhysicalDamage ( ( curAD + bonus ) * attackValue, this, !param2 );
			else if ( baseAttackType == EBaseAttackType.BAT_MAGICAL )
				target.TakeMagicalDamage( ( curAP ) * attackValue, this, !param2 );
		}
	}
	
	public virtual void AnimEventSkill(int param)
	{
	}
	
	public virtual void AnimEventAnimEnd(int param)
	{
		// 공격->이동 변경 queue처리
		if ( queuedStateChange != EUnitState.US_INVALID )
		{
			// A stored state change wins over chaining attacks and is applied with force so it is
			// not stored again.
			ChangeUnitState( queuedStateChange, true );

			return;
		}

		// 타겟이 아직 공격 범위
		if ( unitState == EUnitState.US_BASE_ATTACK )
		{
			// 타겟 유닛이 이미 없나?
			bool bCallNextAttack = true;
			Charactor targetUnit = null;
			game.dicUnits.TryGetValue ( targetID, out targetUnit );

			// A missing target sends EVT_TARGET_LOST, a dead or US_DONT one EVT_TARGET_DIED, and
			// either stops the attack chain.
			if ( targetUnit == null )
			{
				controller.SendEvent(EEventType.EVT_TARGET_LOST, EventArgs.none);
				bCallNextAttack = false;
			}
			else if ( targetUnit.unitState == EUnitState.US_DEAD || targetUnit.unitState == EUnitState.US_DONT )
			{
				controller.SendEvent(EEventType.EVT_TARGET_DIED, EventArgs.none);
				bCallNextAttack = false;
			}
			else if ( this is ClMinionRange ) // 원거리 미니언이면 지형에 막혔는지 판단함 (마지막 체크)
			{
				// Ranged minions also stop when a wall or door lies on the straight line to the
				// target's tile; other blocking kinds, such as units, do not count.
				if ( IsStraightLineToTileBlockedByWallOrDoor ( transform.position.x, transform.position.z, targetUnit.smallTileIndexX, targetUnit.smallTileIndexZ ) )
				{
					controller.SendEvent(EEventType.EVT_TARGET_OUT_OF_RANGE, EventArgs.none);
					bCallNextAttack = false;
				}
			}

			if ( bCallNextAttack )
			{
				// Range here is the 3D edge-to-edge distance against curAttackRange.
				if ( ( transform.position - targetUnit.transform.position ).magnitude - unitRadius - targetUnit.unitRadius > curAttackRange )
				{
					controller.SendEvent(EEventType.EVT_TARGET_OUT_OF_RANGE, EventArgs.none);
					bCallNextAttack = false;
				}
			}

			if ( bCallNextAttack )
			{
				// The target is still valid, so the attack clip is started again for the next
				// swing.
				CrossFadeAttackAnim();
			}
			// 큐에 넣어둔 상태변화 처리
			else if ( queuedStateChange != EUnitState.US_INVALID )
			{
				ChangeUnitState(queuedStateChange, true);
			}
		}
	}

	public virtual void AnimEventSound(int EventID)
	{
		// The effect sound option sets the unit's AudioSource volume to 0 or 1 before playing;
		// without an OptionManager the volume is left as it is.
		if ( OptionManager.instance != null )
			if ( OptionManager.instance.bEffectSound == false )
			{
				audio.volume = 0;
			}
			else
			{
				audio.volume = 1;
			}

		UnitInfo curUnitInfo = ClGlobal.GetUnitInfo(unitID);
		UNIT_TYPE curType = ClHelper.GetUnitType(unitID);

		// Event IDs beyond the unit's sound list are ignored. Turret sounds use the minion volume
		// scale and play regardless of the effect flags; minion and hero sounds play only when
		// their settings allow.
		if ( EventID < curUnitInfo.animEventSounds.Count )
		{
			
			if ( curType == UNIT_TYPE.TURRET )
			{
				SoundEventInfo evt = curUnitInfo.animEventSounds[ EventID ];
				
				audio.PlayOneShot (evt.clip, SettingsMan.Instance.fMinionVolumeScale);
			} else if ( curType == UNIT_TYPE.MINION )
			{
				if ( SettingsMan.Instance.bPlayMinionEffects )
				{
					SoundEventInfo evt = curUnitInfo.animEventSounds[ EventID ];
					
					audio.PlayOneShot (evt.clip, SettingsMan.Instance.fMinionVolumeScale);
				}
			} else if ( curType == UNIT_TYPE.HERO )
			{
				if ( SettingsMan.Instance.bPlayHeroEffects )
				{
					SoundEventInfo evt = curUnitInfo.animEventSounds[ EventID ];
					
					audio.PlayOneShot (evt.clip, SettingsMan.Instance.fHeroVolumeScale);
				}
			}
		}
	}

	public virtual void AnimEventParticle(int EventID)
	{
		UnitInfo curUnitInfo = ClGlobal.GetUnitInfo(unitID);

		// Out-of-range event IDs are ignored.
		if ( EventID >= curUnitInfo.animEventParticles.Count )
			return;

		ParticleEventInfo evt = curUnitInfo.animEventParticles [ EventID ];

		if ( evt.spawnType == EPSpawnType.ParentOnce ||
			evt.spawnType == EPSpawnType.WorldOnce ||
			evt.spawnType == EPSpawnType.GroundOnce ||
			evt.spawnType == EPSpawnType.ParentOnce_Destroy )
		{
			// One-shot events spawn once: bEnable is cleared on first use, and AnimEventReset sets
			// it again when CrossFadeAnim plays that animation.
			if ( evt.bEnable )
				evt.bEnable = false;
			else
				return;
		}

		Transform parent = null;
		// An empty node name attaches to the unit root; otherwise a child with that name is
		// searched, and if none is found nothing spawns.
		if ( evt.node == string.Empty )
		{
			parent = transform;
		}
		else
		{
			parent = ClGlobal.FindChild(transform, evt.node );
		}
		
		if ( parent != null )
		{
			var eventOj = Resources.Load ( evt.obj );

			// A missing resource spawns nothing.
			if ( !eventOj ) {
				return;
			}

			GameObject particleGameObject = Instantiate ( eventOj ) as GameObject;
			particleGameObject.name = evt.obj;


			if ( evt.spawnType == EPSpawnType.Parent || evt.spawnType == EPSpawnType.ParentOnce )
			{
				// Parent types become children of the node, with the event's local offset and
				// rotation.
				particleGameObject.transform.parent =	parent;	// 파티클을 parent에 붙임
				particleGameObject.transform.localPosition = evt.pos;
				particleGameObject.transform.localRotation = Quaternion.Euler ( evt.rot );
			}
			else if ( evt.spawnType == EPSpawnType.World || evt.spawnType == EPSpawnType.WorldOnce )
			{
				Matrix4x4 rotMat = new Matrix4x4();
				// World types are placed unparented: the offset is rotated by the node's rotation
				// combined with the event rotation and added to the node's position. The matrix
				// has zero translation and unit scale, so it only rotates.
				rotMat.SetTRS ( new Vector3 ( 0, 0, 0), parent.rotation * Quaternion.Euler( evt.rot ), new Vector3 ( 1, 1, 1 ) );
				Vector3 rotatedPos = rotMat.MultiplyPoint3x4 ( evt.pos );

				particleGameObject.transform.position = parent.position + rotatedPos;
				particleGameObject.transform.rotation = parent.rotation * Quaternion.Euler ( evt.rot );
			}
			else if ( evt.spawnType == EPSpawnType.Ground || evt.spawnType == EPSpawnType.GroundOnce )
			{
				// Ground types get only a rotation; the position stays where Instantiate put it.
				particleGameObject.transform.rotation = Quaternion.Euler ( evt.rot );
			}
			else if ( evt.spawnType == EPSpawnType.ParentOnce_Destroy )
			{
				particleGameObject.transform.parent =	parent;	// 파티클을 parent에 붙임
				particleGameObject.transform.localPosition = evt.pos;
				particleGameObject.transform.localRotation = Quaternion.Euler ( evt.rot );
				curUnitInfo.Remove_ParticleEvt ( evt.ani );
			}

			ParticleEmitter[] particleEmitter = particleGameObject.GetComponentsInChildren<ParticleEmitter>();
			foreach ( ParticleEmitter curEmitter in particleEmitter )
			{
				// Each legacy ParticleEmitter is advanced by evt.advance seconds so the effect
				// starts part way through.
				curEmitter.Simulate(evt.advance);
			}
		}
	}

	public void AnimEventReset(string anim_name)
	{
		// Re-arms every one-shot particle event tied to the given animation; CrossFadeAnim calls
		// this before each cross-fade.
		var info = ClGlobal.GetUnitInfo(unitID);

		foreach(ParticleEventInfo e in info.animEventParticles)
		{
			if(e.ani == anim_name)
			{
				e.bEnable = true;
			}
		}
	}

	//==========================================================
	// HERO ATTACK2, SKILL1
	//==========================================================

	protected void OnAttack2AnimBegin()
	{
	}

	protected bool OnAttack2Pre(Charactor target)
	{
		// Resets the counter before a second-attack hit and always returns true.
		_increaseADCount = 0;

		return true;
	}

	protected void OnAttack2Post(Charactor target, ClProjectile projectile, float damageDealt)
	{
	}

	protected void OnAttack2Projectile(ClProjectile projectile)
	{
		MinionID curValue = ( MinionID ) ( unitID );
	}

	#endregion event_anim_interface

	//==========================================================
	// 길찾기 코드
	//==========================================================

	/////////////////////////////////////////////
	// 길찾기 노드 테이블 초기화
	/////////////////////////////////////////////
	public void InitPathFinderData()
	{
		// One node per small tile, indexed [z, x] like smallTileInfo; each unit owns a full table
		// sized from game's tile counts.
		nodeTable = new ClNode[game.smallTileHeightNum, game.smallTileWidthNum];

		for ( int linez = 0; linez < game.smallTileHeightNum; ++linez )
		{
			for ( int linex = 0; linex < game.smallTileWidthNum; ++linex )
			{
				nodeTable [ linez, linex ] = new ClNode ( linex, linez );
			}
		}
	}

	private void ReleasePathCalcLists()
	{
		// Nodes live in nodeTable and keep their search state between searches, so open and closed
		// flags, costs and parents are cleared before each new search and on death.
		foreach ( ClNode node in queueOpen )
		{
			node.onOpen = false;
			node.total = 0f;
			node.cost = 0f;
			node.parent = null;
		}

		foreach ( ClNode node in listClose )
		{
			node.onClosed = false;
			node.total = 0f;
			node.cost = 0f;
			node.parent = null;
		}

		queueOpen.Clear();
		listClose.Clear();
	}

	/////////////////////////////////////////////
	// 목표 지점으로의 경로 계산 요청
	/////////////////////////////////////////////
	public REQUEST_PATH_RESULT RequestPathToPosition ( Vector3 dest )
	{
		// A destroyed unit cannot search; only champions log it.
		if ( transform == null )
		{
			// 영웅만 로그를 띄운다
			if( unitType == EUnitType.UT_CHAMP )
				Debug.Log ( "transform is null -> REQUEST_PATH_RESULT.RPR_FAILED" );

			return REQUEST_PATH_RESULT.RPR_FAILED;
		}

		// 이전 Closed, Open 리스트 초기화
		ReleasePathCalcLists();

		// 목표지점 Blocked 체크를 할 것인지 결정
		bCheckGoalBlock = ( unitCommandState == EUnitCommandState.UCS_MOVE_FORCE ) ? true : false;

		// 목표, 출발 노드 설정!
		moveEnd = dest;
		// Goal tile indices come from the destination's x and z.
		moveEndX = game.GetSmallTileXIndex ( dest.x );
		moveEndZ = game.GetSmallTileZIndex ( dest.z );

		// Only a forced move fails on a blocked goal tile; other requests may aim at a blocked
		// tile, such as one a target stands on.
		if ( bCheckGoalBlock )
		{
			if ( game.IsTileBlocked ( moveEndX, moveEndZ, EPathType.PT_BLOCK_ALL_MASK ) )
			{
				return REQUEST_PATH_RESULT.RPR_FAILED;
			}
		}

		// 목표 지점에 이미 도착해 있으면 리턴
		if ( smallTileIndexX == moveEndX && smallTileIndexZ == moveEndZ )
		{
			// Already on the goal tile, so no search is needed.
			return REQUEST_PATH_RESULT.RPR_AT_DESTINATION;
		}

		//==========================================================
		// 바로 목표 지점으로 가는 path가 clear한지 체크
		//==========================================================
		bool isStraightPathBlocked = IsStraightLineToTileBlocked ( transform.position.x, transform.position.z, moveEndX, moveEndZ, bCheckGoalBlock );

		// 직진 경로가 (블럭되지 않고) 클리어
		if ( !isStraightPathBlocked )
		{
			// 바로 목표 지점으로 가는 path가 clear하므로 OpenQueue에 넣지 않고 바로 경로 계산 완료 처리
			return REQUEST_PATH_RESULT.RPR_STRAIGHT_PATH_IS_CLEAR;
		}

		//==========================================================
		// time-slicing 길찾기 등록.
		//==========================================================
		// 출발지 노드
		ClNode CurrentNode = nodeTable [ smallTileIndexZ, smallTileIndexX ];
		// Start node: cost 0 and total equal to the game's heuristic from the current tile to the
		// goal.
		CurrentNode.onOpen = true;
		CurrentNode.onClosed = false;
		CurrentNode.parent = null;
		CurrentNode.cost = 0f;
		CurrentNode.total = game.GoalDistanceEstimate ( smallTileIndexX, smallTileIndexZ, moveEndX, moveEndZ );

		// open queue에 출발지 노드를 넣어줌
		PushOpenQueue ( CurrentNode );

		// path search 대기 큐에 등록!
		game.RegisterPathSearch ( this );

		// Registered: the search now continues through SearchPathCycleOnce calls.
		return REQUEST_PATH_RESULT.RPR_REGISTERED;
	}

	/////////////////////////////////////////////
	// 경로 계산 위한 오픈큐에 삽입
	/////////////////////////////////////////////
	public void PushOpenQueue ( ClNode node )
	{
		// Linear insertion keeps the queue sorted by total, lowest first. Equal totals go after
		// existing ones because the scan stops only at a strictly larger total: inserting 5 into
		// 3, 5, 5, 7 places it just before 7.
		LinkedListNode<ClNode>	cur	= queueOpen.First;
		for ( ; cur != null; cur = cur.Next )
		{
			if ( cur.Value.total > node.total )
				break;
		}

		if ( cur == null )
		{
			queueOpen.AddLast ( node );
		}
		else
		{
			queueOpen.AddBefore ( cur, node );
		}
	}

	/////////////////////////////////////////////
	// 경로 계산 위한 오픈큐에서 꺼냄
	/////////////////////////////////////////////
	public ClNode PopOpenQueue()
	{
		// Takes the node with the lowest total; the queue must not be empty, which
		// SearchPathCycleOnce checks before calling.
		ClNode node = queueOpen.First.Value;
		queueOpen.RemoveFirst();
		return node;
	}

	/////////////////////////////////////////////
	// float 좌표로부터 int 타일 좌표까지의 경로가 막혔는지
	/////////////////////////////////////////////
	public bool IsStraightLineToTileBlocked ( float sx, float sz, int ex, int ez, bool checkGoal )
	{
		// 타겟 타일이 막혀 있는지 부터 확인
		if ( checkGoal || ex != moveEndX || ez != moveEndZ )
		{
			// The end tile is tested first unless it is the goal tile and checkGoal is false, so a
			// path may end on a blocked goal.
			if ( game.IsTileBlocked ( ex, ez, EPathType.PT_BLOCK_ALL_MASK ) )
				return true;
		}

		// World coordinates become fractional tile coordinates; the int cast gives the start tile.
		float fromFx = sx / game.smallTileSize;
		float fromFz = sz / game.smallTileSize;

		int oldX = ( int ) fromFx;
		int oldZ = ( int ) fromFz;

		// same tile
		if ( oldX == ex && oldZ == ez )
		{
			return false;
		}
		// vertical line
		else if ( oldX == ex )
		{
			// Straight vertical line: only tiles strictly between start and end are tested, since
			// the end tile was handled above. From z 2 to 6 that is 3, 4 and 5; multiplying by the
			// step sign in the loop condition also covers going downward.
			int moveZUnit = ( ez < oldZ ) ? -1 : 1;

			for ( int z = oldZ + moveZUnit; z * moveZUnit < ez * moveZUnit; z = z + moveZUnit )
			{
				if ( game.IsTileBlocked ( oldX, z, EPathType.PT_BLOCK_ALL_MASK ) )
					return true;
			}

			return false;
		}
		// horizontal line
		else if ( oldZ == ez )
		{
			int moveXUnit = ( ex < oldX ) ? -1 : 1;

			for ( int x = oldX + moveXUnit; x * moveXUnit < ex * moveXUnit; x = x + moveXUnit )
			{
				// The horizontal case uses the IsTileBlocked overload that also takes this unit.
				if ( game.IsTileBlocked ( x, oldZ, this, EPathType.PT_BLOCK_ALL_MASK ) )
					return true;
			}

			return false;
		}
		// Tile.x + 0.5f, Tile.z + 0.5f 월드 좌표까지의 경로가 blocked 인지 검사 (본인 유닛 타일은 무시)
		// algorithm "A Fast Voxel Traversal Algorithm for Ray Tracing" by John Amanatides, Andrew Woo 참조
		else
		{
			// 이동하고자 하는 지점 까지의 경로..

			float toFx = ( float ) ex + 0.5f;
			float toFz = ( float ) ez + 0.5f;

			float dx = toFx - fromFx;
			float dz = toFz - fromFz;

			// dx and dz are nonzero here for non-negative coordinates, because ex + 0.5 cannot
			// fall inside the start tile when the indices differ.
			float posXPerDiffX = 1f / dx;
			float posZPerDiffZ = 1f / dz;

			int moveXUnit = ( dx > 0 ) ? 1 : -1;
			int moveZUnit = ( dz > 0 ) ? 1 : -1;

			int curX = oldX;
			int curZ = oldZ;

			float curFx = fromFx;
			float curFz = fromFz;
			float nextFx;
			float nextFz;
			int nextX;
			int nextZ;

			while ( curX != ex || curZ != ez )
			{
				nextX = curX + moveXUnit;
				nextZ = curZ + moveZUnit;

				// Next grid line on each axis: moving up it is the far edge at nextX, moving down
				// it is the near edge of the current tile, so from tile 3 going down the line is x
				// = 3.
				nextFx = ( float ) ( nextX + ( 1 - moveXUnit ) / 2 );
				nextFz = ( float ) ( nextZ + ( 1 - moveZUnit ) / 2 );

				// Fraction of the whole line needed to reach each grid line; the smaller is
				// crossed first, and equal fractions mean the line passes a corner, so both
				// indices change.
				float posXtoFx = ( nextFx - curFx ) * posXPerDiffX;
				float posZtoFz = ( nextFz - curFz ) * posZPerDiffZ;

				if ( posXtoFx == posZtoFz )
				{
					curX = nextX;
					curZ = nextZ;
					curFx = nextFx;
					curFz = nextFz;
				}
				else if ( posXtoFx < posZtoFz )
				{
					curX = nextX;
					curFx = nextFx;
					// From (0.5, 0.5) toward tile (3, 1), dx = 3 and dz = 1: the fractions are
					// 0.167 and 0.5, so x steps first and z advances by 0.167 to 0.667.
					curFz += posXtoFx * dz;
				}
				else
				{
					curZ = nextZ;
					curFz = nextFz;
					curFx += posZtoFz * dx;
				}

				// 타겟 타일은 블럭 체크 할지..
				if ( checkGoal || curX != moveEndX || curZ != moveEndZ )
				{
					if ( game.IsTileBlocked ( curX, curZ, EPathType.PT_BLOCK_ALL_MASK ) )
						return true;
				}
			}

			return false;
		}
	}

	public bool IsStraightLineToTileBlockedByWallOrDoor ( float sx, float sz, int ex, int ez )
	{
		// Same traversal, but only door and structure bits count, units never block, and the end
		// tile itself is never tested, so a target standing on a blocked tile can still be reached
		// by line of sight.
		float fromFx = sx / game.smallTileSize;
		float fromFz = sz / game.smallTileSize;

		int oldX = ( int ) fromFx;
		int oldZ = ( int ) fromFz;

		// same tile
		if ( oldX == ex && oldZ == ez )
		{
			return false;
		}
		// vertical line
		else if ( oldX == ex )
		{
			int moveZUnit = ( ez < oldZ ) ? -1 : 1;

			for ( int z = oldZ + moveZUnit; z * moveZUnit < ez * moveZUnit; z = z + moveZUnit )
			{
				if ( ( game.smallTileInfo [ z, oldX ].pathType & ( EPathType.PT_BLOCK_DOOR | EPathType.PT_BLOCK_STRUCTURE ) ) > 0 )
					return true;
			}

			return false;
		}
		// horizontal line
		else if ( oldZ == ez )
		{
			int moveXUnit = ( ex < oldX ) ? -1 : 1;

			for ( int x = oldX + moveXUnit; x * moveXUnit < ex * moveXUnit; x = x + moveXUnit )
			{
				if ( ( game.smallTileInfo [ oldZ, x ].pathType & ( EPathType.PT_BLOCK_DOOR | EPathType.PT_BLOCK_STRUCTURE ) ) > 0 )
					return true;
			}

			return false;
		}
		// Tile.x + 0.5f, Tile.z + 0.5f 월드 좌표까지의 경로가 blocked 인지 검사 (본인 유닛 타일은 무시)
		// algorithm "A Fast Voxel Traversal Algorithm for Ray Tracing" by John Amanatides, Andrew Woo 참조
		else
		{
			// 이동하고자 하는 지점 까지의 경로..

			float toFx = ( float ) ex + 0.5f;
			float toFz = ( float ) ez + 0.5f;

			float dx = toFx - fromFx;
			float dz = toFz - fromFz;

			float posXPerDiffX = 1f / dx;
			float posZPerDiffZ = 1f / dz;

			int moveXUnit = ( dx > 0 ) ? 1 : -1;
			int moveZUnit = ( dz > 0 ) ? 1 : -1;

			int curX = oldX;
			int curZ = oldZ;

			float curFx = fromFx;
			float curFz = fromFz;
			float nextFx;
			float nextFz;
			int nextX;
			int nextZ;

			while ( curX != ex || curZ != ez )
			{
				nextX = curX + moveXUnit;
				nextZ = curZ + moveZUnit;

				nextFx = ( float ) ( nextX + ( 1 - moveXUnit ) / 2 );
				nextFz = ( float ) ( nextZ + ( 1 - moveZUnit ) / 2 );

				float posXtoFx = ( nextFx - curFx ) * posXPerDiffX;
				float posZtoFz = ( nextFz - curFz ) * posZPerDiffZ;

				if ( posXtoFx == posZtoFz )
				{
					curX = nextX;
					curZ = nextZ;
					curFx = nextFx;
					curFz = nextFz;
				}
				else if ( posXtoFx < posZtoFz )
				{
					curX = nextX;
					curFx = nextFx;
					curFz += posXtoFx * dz;
				}
				else
				{
					curZ = nextZ;
					curFz = nextFz;
					curFx += posZtoFz * dx;
				}

				// 타겟 타일은 블럭 체크 할지..
				if ( curX != ex || curZ != ez )
				{
					if ( ( game.smallTileInfo [ curZ, curX ].pathType & ( EPathType.PT_BLOCK_DOOR | EPathType.PT_BLOCK_STRUCTURE ) ) > 0 )
						return true;
				}
			}

			return false;
		}
	}

	/////////////////////////////////////////////
	// A* 1회 실행
	/////////////////////////////////////////////
	public SEARCH_PATH_RESULT SearchPathCycleOnce ()
	{
		// An empty open queue means every reachable node was examined without success.
		if ( queueOpen.Count == 0 )
		{
			return SEARCH_PATH_RESULT.SPR_TARGET_NOT_FOUND;
		}

		// 2칸 내의 후보지 좌표
		int[,] offset =
		{
			{   0, -1 },
			{   1, -2 },
			{   1, -1 },
			{   2, -1 },
			{   1,  0 },
			{   2,  1 },
			{   1,  1 },
			{   1,  2 },
			{   0,  1 },
			{  -1,  2 },
			{  -1,  1 },
			{  -2,  1 },
			{  -1,  0 },
			{  -2, -1 },
			{  -1, -1 },
			{  -1, -2 },
		};

		// 각 후보지에 대한 이동 비용
		float[] movecost =
		{
			1.000f,
			2.236f,
			1.400f,
			2.236f,
			1.000f,
			2.236f,
			1.400f,
			2.236f,
			1.000f,
			2.236f,
			1.400f,
			2.236f,
			1.000f,
			2.236f,
			1.400f,
			2.236f,
		};

		// 공격 이동이면 현재 타겟을 가져옴
		float curUnitTargetRange = 0f;

		// The search becomes an attack move whenever targetID resolves to a living unit; success
		// then means reaching an attack position rather than the goal tile.
		bool isAttackMove = false;

		Charactor target = null;
		game.dicUnits.TryGetValue ( targetID, out target );

		if ( target && target.unitState != EUnitState.US_DEAD && target.unitState != EUnitState.US_DONT )
		{
			isAttackMove = true;
			curUnitTargetRange = currentActRange;
		}

		// Open 큐의 head로 현재 노드 설정
		bestNode = PopOpenQueue();
		// bestNode holds the node being expanded; when the search ends it is the node
		// GetCalcedPath walks back from.
		bestNode.onOpen = false;

		int curX = bestNode.x;
		int curZ = bestNode.z;

		bool bFound = false;

		if ( isAttackMove )
		{
			// 특정 유닛을 기다리면서 막는 건물인 경우 건물 주위 칸만 되면 OK
			if ( target.unitType == EUnitType.UT_NEXUS )
			{
				// Nexus target: a node within 3 tiles of the nexus tile on both axes is accepted
				// when one of its four orthogonal neighbours carries PT_BLOCK_STRUCTURE.
				if ( System.Math.Abs ( bestNode.x - target.smallTileIndexX ) < 4 && System.Math.Abs ( bestNode.z - target.smallTileIndexZ ) < 4 )
				{
					// A node next to a structure tile is accepted.
					if ( ( game.smallTileInfo [ bestNode.z, bestNode.x + 1 ].pathType & EPathType.PT_BLOCK_STRUCTURE ) != 0 ||
						( game.smallTileInfo [ bestNode.z, bestNode.x - 1 ].pathType & EPathType.PT_BLOCK_STRUCTURE ) != 0 ||
						( game.smallTileInfo [ bestNode.z + 1, bestNode.x ].pathType & EPathType.PT_BLOCK_STRUCTURE ) != 0 ||
						( game.smallTileInfo [ bestNode.z - 1, bestNode.x ].pathType & EPathType.PT_BLOCK_STRUCTURE ) != 0 )
					{
						bFound = true;
					}
				}
			}
			else
			{
				// Other targets: a node is accepted when its tile centre, after subtracting both
				// radii and adding one tile size, is at most 1 from the target and no wall or door
				// is in between. With a tile size of 0.5, a centre 1.5 away and radii of 0.5 each
				// give 1.5 - 1 + 0.5 = 1.
				curUnitTargetRange = 1f;
				Vector2 pos = new Vector2 ( game.GetWorldNodeX ( bestNode ) + game.halfSmallTileSize, game.GetWorldNodeZ ( bestNode ) + game.halfSmallTileSize );
				Vector2 diff = pos - new Vector2 ( target.transform.position.x, target.transform.position.z );
				float distance = diff.magnitude - unitRadius - target.unitRadius + game.smallTileSize;

				if ( distance <= curUnitTargetRange )
				{
					if ( !IsStraightLineToTileBlockedByWallOrDoor ( pos.x, pos.y, target.smallTileIndexX, target.smallTileIndexZ ) )
					{
						bFound = true;
					}
				}
			}
		}
		// 지형 이동
		else
		{
			// 최적 경로의 현재 node가 목표 지점이다
			if ( bestNode.x == moveEndX && bestNode.z == moveEndZ )
			{
				// Plain moves finish only on the exact goal tile.
				bFound = true;
			}
		}

		if ( bFound )
		{
			// bestNode is left pointing at the found node.
			return SEARCH_PATH_RESULT.SPR_TARGET_FOUND;
		}

		bool bNotFoundAndNoNeighbors = true;

		// 16방향 노드를 체크
		for ( int i = 0; i < 16; ++i )
		{
			// The 16 offsets are the 8 adjacent tiles plus 8 knight-move tiles; movecost holds
			// their approximate lengths, 1, 1.4 and 2.236, about the square root of 5. Each
			// candidate must first pass a straight-line block test.
			bool isBlocked = false;

			// From the start tile the line is cast from the unit's real position, from other nodes
			// from the tile centre.
			if ( curX == smallTileIndexX && curZ == smallTileIndexZ )
			{
				isBlocked = IsStraightLineToTileBlocked ( transform.position.x, transform.position.z, curX + offset [ i, 0 ], curZ + offset [ i, 1 ], bCheckGoalBlock );
			}
			else
			{
				isBlocked = IsStraightLineToTileBlocked ( curX * game.smallTileSize + game.halfSmallTileSize, curZ * game.smallTileSize + game.halfSmallTileSize, curX + offset [ i, 0 ], curZ + offset [ i, 1 ], bCheckGoalBlock );
			}

			if ( isBlocked )
			{
				continue;
			}

			// Any unblocked direction clears this flag, even one then dropped by the bounds or
			// parent checks.
			bNotFoundAndNoNeighbors = false;

			int checkX = curX + offset [ i, 0 ];
			int checkZ = curZ + offset [ i, 1 ];

			// 타일의 범위를 넘어선 경우 무시
			if ( checkX < 0 || checkX >= game.smallTileWidthNum )
				continue;

			if ( checkZ < 0 || checkZ >= game.smallTileHeightNum )
				continue;

			// 직전 칸으로 갈 필요는 없음 (back-track은 막는다)
			if ( bestNode.parent != null && bestNode.parent.x == checkX && bestNode.parent.z == checkZ )
				continue;

			//==========================================================
			// 16방향 노드 후보들에 대해 cost와 total을 설정
			//==========================================================
			float cost = bestNode.cost + movecost[i];

			// open queue에 있고.. cost가 낮게 나오면 더 볼 필요 없음
			ClNode checkNode = nodeTable [ checkZ, checkX ];

			// A neighbour already open at equal or lower cost is left alone.
			if ( checkNode.onOpen && checkNode.cost <= cost )
				continue;

			// closed list에 있고.. cost가 낮거나 비슷한 비용이 나오면 더 볼 필요 없음
			if ( checkNode.onClosed )
			{
				// A closed neighbour reached more cheaply is taken off the closed list and queued
				// again.
				if ( checkNode.cost <= cost )
					continue;

				listClose.Remove ( checkNode );
				checkNode.onClosed = false;
			}

			//==========================================================
			// 좋은 후보로 최종 넣기!
			//==========================================================
			ClNode parentNode = bestNode;
			// total is the cost so far plus the heuristic to the goal tile; move_dir records the
			// offset index as a TILE_MOVE_DIR, and GetCalcedPath starts a new waypoint wherever it
			// changes.
			float total = cost + game.GoalDistanceEstimate ( checkX, checkZ, moveEndX, moveEndZ );
			checkNode.parent = parentNode;
			checkNode.cost = cost;
			checkNode.total = total;
			checkNode.move_dir = ( TILE_MOVE_DIR ) i;

			// open queue에 후보로 넣기!
			if ( !checkNode.onOpen )
			{
				PushOpenQueue ( checkNode );
				checkNode.onOpen = true;
			}
		}


		// 가까운지점에서 막혔을 경우
		if ( queueOpen.Count == 0 && bNotFoundAndNoNeighbors )
		{
			// Dead end: nothing unblocked around and nothing left to open, so one tile along the
			// axis with the larger distance to the goal is queued anyway at cost + 1. At (10, 10)
			// with the goal at (15, 12), x differs by 5 and z by 2, so (11, 10) is queued with
			// TILE_MOVE_90.
			int offsetX = 0;
			int offsetZ = 0;

			if ( System.Math.Abs ( moveEndX - curX ) > System.Math.Abs ( moveEndZ - curZ ) )
			{
				// 막힌 타일이 타겟 방향의 가로줄인 경우
				offsetX = ( moveEndX > curX ) ? 1 : -1;
			}
			else
			{
				// 막힌 타일이 타겟 방향의 세로줄인 경우 
				offsetZ = ( moveEndZ > curZ ) ? 1 : -1;
			}

			int checkX = curX + offsetX;
			int checkZ = curZ + offsetZ;

			ClNode checkNode = nodeTable [ checkZ, checkX ];

			if ( checkNode.onClosed )
			{
				listClose.Remove ( checkNode );
				checkNode.onClosed = false;
			}

			float cost = bestNode.cost + 1f;

			ClNode parentNode = bestNode;
			float total = cost + game.GoalDistanceEstimate ( checkX, checkZ, moveEndX, moveEndZ );
			checkNode.parent = parentNode;
			checkNode.cost = cost;
			checkNode.total = total;
			if ( offsetX == 1 )
				checkNode.move_dir = TILE_MOVE_DIR.TILE_MOVE_90;
			else if ( offsetZ == 1 )
				checkNode.move_dir = TILE_MOVE_DIR.TILE_MOVE_180;
			else if ( offsetX == -1 )
				checkNode.move_dir = TILE_MOVE_DIR.TILE_MOVE_270;
			else
				checkNode.move_dir = TILE_MOVE_DIR.TILE_MOVE_0;

			PushOpenQueue ( checkNode );
			checkNode.onOpen = true;
		}

		// 현재 노드를 closed queue에 넣음!
		bestNode.onClosed = true;
		// The expanded node is closed last, after its neighbours were queued.
		listClose.Add ( bestNode );

		return SEARCH_PATH_RESULT.SPR_INCOMPLETE;
	}

	/////////////////////////////////////////////
	// 계산된 길의 블럭 리스트 리턴
	/////////////////////////////////////////////
	public List<ClPathNode> GetCalcedPath()
	{
		// Walks the parent chain from bestNode back to the start and cuts it into straight
		// segments, one per run of equal move_dir; bestNode must have been set by a search step.
		List<ClPathNode> nodePath = new List<ClPathNode>();

		ClNode curNode = bestNode;
		ClPathNode lastPathNode = null;

		float x = 0f;
		float y = 0f;
		float z = 0f;

		while ( curNode != null )
		{
			x = game.GetWorldNodeX ( curNode ) + game.halfSmallTileSize;
			z = game.GetWorldNodeZ ( curNode ) + game.halfSmallTileSize;

			// The end node opens the last segment; each direction change ends the current segment
			// at that node and starts a new one inserted at the front, so the list runs from the
			// start toward the goal.
			if ( lastPathNode == null )
			{
				y = game.GetTerrainHeight ( x, z );

				lastPathNode = new ClPathNode();
				lastPathNode.moveTarget = new Vector3 ( x, y, z );
				lastPathNode.moveDir = curNode.move_dir;

				nodePath.Add ( lastPathNode );
			}
			else if ( curNode.move_dir != lastPathNode.moveDir )
			{
				y = game.GetTerrainHeight ( x, z );

				lastPathNode.moveStart = new Vector3 ( x, y, z );

				lastPathNode = new ClPathNode();
				lastPathNode.moveTarget = new Vector3 ( x, y, z );
				lastPathNode.moveDir = curNode.move_dir;

				nodePath.Insert ( 0, lastPathNode );
			}

			curNode = curNode.parent;
		}

		// After the loop x and z hold the start node's tile centre, which becomes the first
		// segment's start.
		y = game.GetTerrainHeight ( x, z );
		lastPathNode.moveStart = new Vector3 ( x, y, z );

		if ( transform == null || transform == null )
		{
			nodePath.Clear();
			return nodePath;
		}

		// steering으로 경로를 단순화 시키기!

		int exceptFirstIdx = 1;

		// Steering: from the second waypoint on, if the straight line from the unit's position to
		// a waypoint's tile is clear, every waypoint before it is dropped and the scan restarts.
		// For A, B, C, D with B clear, C blocked and D clear, the list becomes B, C, D and then D.
		while ( exceptFirstIdx < nodePath.Count )
		{
			lastPathNode = nodePath [ exceptFirstIdx ];

			int tileIdxX = game.GetSmallTileXIndex ( lastPathNode.moveTarget.x );
			int tileIdxZ = game.GetSmallTileZIndex ( lastPathNode.moveTarget.z );

			if ( !IsStraightLineToTileBlocked ( transform.position.x, transform.position.z, tileIdxX, tileIdxZ, bCheckGoalBlock ) )
			{
				nodePath.RemoveRange ( 0, exceptFirstIdx );
				exceptFirstIdx = 1;
			}
			else
			{
				++exceptFirstIdx;
			}
		}

		return nodePath;
	}
}
