/*
 * Runs one scene's match. Awake builds the tile grid, registers both turrets and spawns the hero;
 * Update then drives everything else each frame. Update counts down the start delay, runs each
 * team unit's OnUpdate and spends a fixed budget of path-search steps on a queue of units. It then
 * refreshes effects and the HP bar and spawns a wave per team on a timer. Units share the
 * smallTileInfo grid through flag bits and a standingUnit link, which registration, respawn and
 * destruction must keep in step. ProcessDeath and RespawnChamp work as a pair: the first decides
 * whether the hero may come back, the second either puts it back at its spawn or ends the stage.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game manager of the "last hit" scene (object "ClGame", tag "GameManager"): the small-tile map,
/// the unit registry, spawning, the time-sliced path searches, the game flow (start delay, waves,
/// deaths, stage end) and the in-game effects. Units have no Update of their own; this one runs
/// their OnUpdate.
/// </summary>
public class ClGame : MonoBehaviour
{
	public enum EDITOR_MODE { NONE, ETC }

	/// <summary>
	/// A world rectangle (x and z) whose tiles start blocked as structure.
	/// </summary>
	[System.Serializable]
	public class BlockArea
	{
		/// <summary>
		/// World coordinates. A tile is blocked when its center lies inside this rectangle, bounds
		/// included.
		/// </summary>
		public float minX, minZ, maxX, maxZ;
	}

	//==========================================================
	// Scene settings
	//==========================================================
	// map: tile (x, z) covers [x*size, (x+1)*size) x [z*size, (z+1)*size) from the world origin
	public int smallTileWidthNum = 64;
	public int smallTileHeightNum = 64;
	public float smallTileSize = 1f;
	/// <summary>
	/// InitTileMap recomputes this from smallTileSize, so the 0.5 here holds only until Awake.
	/// </summary>
	[System.NonSerialized] public float halfSmallTileSize = 0.5f;
	public BlockArea[] blockAreas = new BlockArea[0];

	// flow
	public Transform SpawnBlue_Pos;
	public Transform SpawnRed_Pos;
	public ClTurret myside_turret;
	public ClTurret otherside_turret;
	/// <summary>
	/// Seconds between Awake and BeginGame, counted down in Update.
	/// </summary>
	public float startDelay = 3f;
	/// <summary>
	/// Seconds between waves. The first wave comes in the same frame as BeginGame, because
	/// BeginGame resets the countdown to zero.
	/// </summary>
	public float waveInterval = 30f;
	/// <summary>
	/// World distance between neighbours in the three-wide wave formation, both across the lane and
	/// behind.
	/// </summary>
	public float waveSpacing = 1.5f;
	public EUnitID[] blueWave = { EUnitID.UIDM_Blue_1, EUnitID.UIDM_Blue_1, EUnitID.UIDM_Blue_1, EUnitID.UIDM_Blue_2, EUnitID.UIDM_Blue_2, EUnitID.UIDM_Blue_3 };
	public EUnitID[] redWave = { EUnitID.UIDM_Red_1, EUnitID.UIDM_Red_1, EUnitID.UIDM_Red_1, EUnitID.UIDM_Red_2, EUnitID.UIDM_Red_2, EUnitID.UIDM_Red_3 };
	public int limitMinute = 3;
	public int limitSecond = 0;
	/// <summary>
	/// Search steps shared by all queued units in one frame. The next field caps one unit's search,
	/// so with 200 and 2000 one search can hold the head of the queue for about ten frames.
	/// </summary>
	public int pathSearchCyclesPerFrame = 200;
	public int maxPathSearchCycles = 2000;
	public float animBlendTime = 0.1f;

	// UI
	public Transform hpUiPanel;
	public Transform inGameTextPanel;		// in UI pixels, as the texts' scales and rise are
	public LimitTimer limitTimer;
	public EXPManager expManager;
	public HeroHpBarProcess heroHpBarProcess;
	public GameObject redScreen;
	public float redScreenTime = 0.3f;
	public Transform inGameUiResultPanelTransform;
	public Camera optionCamera;
	public EquipmentDB equipmentDb;
	public MinimapPivot minimapPivot;
	public string inGameTextPrefabName = "UI/InGameText";
	public string minimapIconPrefabName = "UI/MinimapIcon";

	// editor mode
	public bool isEditorMode;
	public EDITOR_MODE editorTBMode = EDITOR_MODE.NONE;
	public UNIT_TYPE editorTBUnitType = UNIT_TYPE.NONE;
	public bool editorEditBlock;

	//==========================================================
	// State
	//==========================================================
	[System.NonSerialized] public ClSmallTileInfo[,] smallTileInfo;
	/// <summary>
	/// Keyed by the ID RegisterUnit hands out. Update treats a unit missing from here as gone, even
	/// if a copy of a team list still holds it.
	/// </summary>
	[System.NonSerialized] public Dictionary<int, Charactor> dicUnits = new Dictionary<int, Charactor>();
	[System.NonSerialized] public List<Charactor> listUnitTeamBlue = new List<Charactor>();
	[System.NonSerialized] public List<Charactor> listUnitTeamRed = new List<Charactor>();
	/// <summary>
	/// Index 0 is blue and 1 is red; UpdateTeamClosestUnits refreshes both every frame.
	/// </summary>
	[System.NonSerialized] public Charactor[] teamClosestUnit = new Charactor[2];
	[System.NonSerialized] public Charactor currentControlUnit;
	/// <summary>
	/// First-in, first-out queue of units with a pending path search; only the head is stepped.
	/// </summary>
	[System.NonSerialized] public List<Charactor> listSearchRequestUnits = new List<Charactor>();
	[System.NonSerialized] public List<ClTerrainPatch> listInSightTerrainPatch = new List<ClTerrainPatch>();

	/// <summary>
	/// True both before the start delay runs out and after the stage ends, which stops playTime and
	/// waves in either case.
	/// </summary>
	public bool isWaitForStart = true;
	[System.NonSerialized] public bool isStageClear;
	[System.NonSerialized] public float playTime;
	[System.NonSerialized] public bool _heroeffect;
	[System.NonSerialized] public float _heroeffectdeltatime;

	private float startDelayTime;
	private float waveDeltaTime;
	private float redScreenDeltaTime;
	/// <summary>
	/// Last HP fraction shown on the HUD bar. A negative value means nothing has been shown yet, so
	/// the first sample is applied without animation.
	/// </summary>
	private float heroHpPercent = -1f;
	/// <summary>
	/// Incremented before use, so IDs start at 1 and 0 never names a unit; targetID 0 is used for
	/// no target.
	/// </summary>
	private int lastUnitID;
	/// <summary>
	/// Steps spent on the current head of the path-search queue; reset whenever the head leaves.
	/// </summary>
	private int searchCycles;

	private static ClGame instance = null;
	public static ClGame Instance()
	{
		return instance;
	}

	//==========================================================
	// Flow
	//==========================================================
	void Awake()
	{
		instance = this;
		if (equipmentDb == null)
			equipmentDb = GetComponent<EquipmentDB>();

		// Comes before any spawn, since SpawnUnit and AddUnitAnimEvents read ClGlobal.GetUnitInfo.
		ClGlobal.Start();
		InitTileMap();

		isWaitForStart = true;
		isStageClear = false;
		startDelayTime = startDelay;

		// turrets and hero are ready before the other scripts' Start reads them
		RegisterTurret(myside_turret, EUnitID.UIDT_StandardTurret_Blue, ETeamType.TT_BLUE);
		RegisterTurret(otherside_turret, EUnitID.UIDT_StandardTurret_Red, ETeamType.TT_RED);

		// Falls back to UIDC_Melee when there is no player data or no hero was picked. Here the
		// hero is only registered; it gets its controlled behaviour in BeginGame.
		EUnitID heroID = PlayerData.instance != null ? PlayerData.instance.selecthero : EUnitID.UIDC_NONE;
		if (heroID == EUnitID.UIDC_NONE)
			heroID = EUnitID.UIDC_Melee;
		if (SpawnBlue_Pos != null)
			currentControlUnit = SpawnUnit(heroID, ETeamType.TT_BLUE, SpawnBlue_Pos.position, FacingRotation(SpawnBlue_Pos, SpawnRed_Pos));
	}

	void Start()
	{
		if (heroHpBarProcess != null)
			heroHpBarProcess.Init();
		if (redScreen != null)
			redScreen.SetActiveRecursively(false);
		if (inGameUiResultPanelTransform != null)
			inGameUiResultPanelTransform.gameObject.SetActiveRecursively(false);
	}

	void Update()
	{
		float dt = Time.deltaTime;

		if (!isStageClear)
		{
			if (isWaitForStart)
			{
				// With startDelay 3 and 60 frames a second, play begins on about the 180th frame.
				startDelayTime -= dt;
				if (startDelayTime <= 0f)
					BeginGame();
			}
			// the frame that begins the game counts, as it does for the limit timer
			if (!isWaitForStart)
			{
				playTime += dt;
			}
		}

		UpdateTeamClosestUnits();

		// Iterates over a copy, so units spawned or destroyed inside an OnUpdate don't break the
		// loop. The dicUnits check skips a unit destroyed earlier in the same pass.
		List<Charactor> units = new List<Charactor>(listUnitTeamBlue);
		units.AddRange(listUnitTeamRed);
		foreach (Charactor unit in units)
		{
			if (unit != null && dicUnits.ContainsKey(unit.ID))
				unit.OnUpdate(dt);
		}

		// Path steps run after OnUpdate, so a search that a unit queues this frame can start in
		// this same frame.
		ProcessPathSearch();
		UpdateEffects(dt);

		// waves spawn last, so their Start runs before their first OnUpdate
		if (!isWaitForStart && !isStageClear)
		{
			waveDeltaTime -= dt;
			if (waveDeltaTime <= 0f)
			{
				// Adding rather than resetting keeps the overshoot: -0.02 becomes 29.98 with the
				// default interval, so waves don't drift later over time.
				waveDeltaTime += waveInterval;
				SpawnWave();
			}
		}
	}

	void BeginGame()
	{
		// Setting waveDeltaTime to 0 makes Update spawn the first wave at the end of this same
		// frame.
		isWaitForStart = false;
		playTime = 0f;
		waveDeltaTime = 0f;

		if (currentControlUnit != null)
			currentControlUnit.controller.SetBehavior(new ClAIBehaviorControlled(currentControlUnit));

		if (limitTimer != null)
		{
			limitTimer.SetTime(limitMinute, limitSecond);
			limitTimer.TimerStart();
		}
	}

	public void SpawnWave()
	{
		// Each team faces the other team's spawn. A missing spawn transform skips that team, and a
		// missing enemy spawn leaves the rotation at identity.
		SpawnWaveOfTeam(blueWave, ETeamType.TT_BLUE, SpawnBlue_Pos, SpawnRed_Pos);
		SpawnWaveOfTeam(redWave, ETeamType.TT_RED, SpawnRed_Pos, SpawnBlue_Pos);
	}

	void SpawnWaveOfTeam(EUnitID[] wave, ETeamType team, Transform spawn, Transform enemySpawn)
	{
		if (spawn == null || wave == null)
			return;

		Quaternion rot = FacingRotation(spawn, enemySpawn);
		Vector3 forward = rot * new Vector3(0f, 0f, 1f);
		// Horizontal perpendicular to forward, on its right: forward (0,0,1) gives right (1,0,0).
		Vector3 right = new Vector3(forward.z, 0f, -forward.x);

		for (int i = 0; i < wave.Length; ++i)
		{
			// rows of three across the lane, each row behind the one before
			Vector3 pos = spawn.position + right * (((i % 3) - 1) * waveSpacing) - forward * ((i / 3) * waveSpacing);
			// With spacing 1.5, i=0 sits 1.5 left on the spawn line, i=1 at the spawn and i=2 1.5
			// right, while i=4 sits at the center 1.5 behind. A failed spawn leaves a gap and the
			// rest still spawn.
			Charactor unit = SpawnUnit(wave[i], team, pos, rot);
			if (unit != null)
				unit.SetMinionAIAtNextFrame(spawn);
		}
	}

	Quaternion FacingRotation(Transform from, Transform to)
	{
		if (from == null || to == null)
			return Quaternion.identity;

		Vector3 dir = to.position - from.position;
		dir.y = 0f;
		// Spawns at nearly the same spot give no usable direction, so identity is returned instead
		// of a look rotation built from a near-zero vector.
		if (dir.sqrMagnitude < 1e-6f)
			return Quaternion.identity;

		return Quaternion.LookRotation(dir);
	}

	//==========================================================
	// Units
	//==========================================================
	public Charactor SpawnUnit(EUnitID id, ETeamType team, Vector3 pos, Quaternion rot)
	{
		UnitInfo info = ClGlobal.GetUnitInfo(id);
		// Returns null, registering nothing, when the id has no prefab name, the prefab doesn't
		// load, or it has no Charactor; in the last case the instance is destroyed.
		GameObject prefab = string.IsNullOrEmpty(info.prefabName) ? null : Resources.Load(info.prefabName) as GameObject;
		if (prefab == null)
		{
			Debug.Log("ClGame: no prefab for " + id);
			return null;
		}

		GameObject go = Instantiate(prefab, pos, rot) as GameObject;
		Charactor unit = go.GetComponent<Charactor>();
		if (unit == null)
		{
			Destroy(go);
			return null;
		}

		// Id and team are set before RegisterUnit, which files the unit under its team and builds
		// its HP bar with that team.
		unit.unitID = id;
		unit.teamType = team;
		AddUnitAnimEvents(id, unit.animation);
		RegisterUnit(unit);
		return unit;
	}

	void RegisterTurret(ClTurret turret, EUnitID id, ETeamType team)
	{
		if (turret == null)
			return;

		// A turret keeps an id already set in the scene; only EUnitID.None is replaced with the
		// default.
		if (turret.unitID == EUnitID.None)
			turret.unitID = id;
		turret.teamType = team;
		RegisterUnit(turret);
	}

	void RegisterUnit(Charactor unit)
	{
		unit.game = this;
		// ClMinionRange is tested before ClMinion below, so a unit matching both gets the ranged
		// type.
		unit.ID = ++lastUnitID;

		// the type each class sets in its Start, known before the HP bar is made
		if (unit is ClChamp)
			unit.unitType = EUnitType.UT_CHAMP;
		else if (unit is ClMinionRange)
			unit.unitType = EUnitType.UT_MINION_RANGE;
		else if (unit is ClMinion)
			unit.unitType = EUnitType.UT_MINION;
		else if (unit is ClTurret)
			unit.unitType = EUnitType.UT_TURRET;

		unit.InitData();

		// A unit of neither team still goes into dicUnits and onto the grid, but into no team
		// list, so Update never runs its OnUpdate.
		dicUnits[unit.ID] = unit;
		if (unit.teamType == ETeamType.TT_BLUE)
			listUnitTeamBlue.Add(unit);
		else if (unit.teamType == ETeamType.TT_RED)
			listUnitTeamRed.Add(unit);

		// its tile
		int x = GetSmallTileXIndex(unit.transform.position.x);
		int z = GetSmallTileZIndex(unit.transform.position.z);
		unit.smallTileIndexX = x;
		unit.smallTileIndexZ = z;
		// Turrets block their tile as structure with no standingUnit, so ClearTile never unblocks
		// it. Other units block it as a unit and are linked there so that ClearTile can find them.
		if (unit.unitType == EUnitType.UT_TURRET)
		{
			smallTileInfo[z, x].pathType |= EPathType.PT_BLOCK_STRUCTURE;
		}
		else
		{
			smallTileInfo[z, x].pathType |= EPathType.PT_BLOCK_UNIT;
			smallTileInfo[z, x].standingUnit = unit;
		}

		// The HP bar needs both a panel and a prefab base name; a unit lacking either gets none.
		if (hpUiPanel != null && !string.IsNullOrEmpty(unit.hpBarPrefabBaseName))
			unit.InitHpBar(unit.teamType, hpUiPanel);
		unit.InitTrail();
		AddMinimapIcon(unit);
	}

	/// <summary>
	/// Adds the unit id's animation events to the clips of the new instance, once per id (the clips
	/// are shared by every instance of the prefab), with the offset StartGame uses for its heroes.
	/// </summary>
	void AddUnitAnimEvents(EUnitID id, Animation anim)
	{
		// The flag lives on the UnitInfo from ClGlobal, shared by every unit of this id, not on
		// the instance.
		UnitInfo info = ClGlobal.GetUnitInfo(id);
		if (info.animEventInserted)
			return;

		info.animEventInserted = true;

		if (anim == null)
			return;

		for (int i = 0; i < info.animEventBaseAttacks.Count; ++i)
			AddAnimEvent(anim, info.animEventBaseAttacks[i], "AnimEventBaseAttack", info.animEventBaseAttacks[i].param);
		for (int i = 0; i < info.animEventAnimEnds.Count; ++i)
			AddAnimEvent(anim, info.animEventAnimEnds[i], "AnimEventAnimEnd", info.animEventAnimEnds[i].param);
		for (int i = 0; i < info.animEventSkills.Count; ++i)
			AddAnimEvent(anim, info.animEventSkills[i], "AnimEventSkill", info.animEventSkills[i].param);
		// Sound and particle events pass their list index as the parameter, while the other kinds
		// pass the entry's own param.
		for (int i = 0; i < info.animEventSounds.Count; ++i)
			AddAnimEvent(anim, info.animEventSounds[i], "AnimEventSound", i);
		for (int i = 0; i < info.animEventParticles.Count; ++i)
			AddAnimEvent(anim, info.animEventParticles[i], "AnimEventParticle", i);
	}

	void AddAnimEvent(Animation anim, AnimEventInfo e, string functionName, int intParameter)
	{
		// Every state whose clip has the entry's animation name gets the event.
		foreach (AnimationState state in anim)
		{
			if (state.clip.name == e.ani)
			{
				AnimationEvent evt = new AnimationEvent();
				// The event fires 0.05 s before its listed time, clamped to the start of the clip:
				// 0.30 becomes 0.25 and 0.02 becomes 0.
				evt.time = e.time - 0.05f;
				if (evt.time < 0.0f)
					evt.time = 0.0f;
				evt.functionName = functionName;
				evt.intParameter = intParameter;
				state.clip.AddEvent(evt);
			}
		}
	}

	void AddMinimapIcon(Charactor unit)
	{
		if (minimapPivot == null || MinimapImgPosition.Instance() == null)
			return;

		GameObject prefab = Resources.Load(minimapIconPrefabName) as GameObject;
		if (prefab == null)
			return;

		GameObject icon = NGUITools.AddChild(minimapPivot.gameObject, prefab);
		UISprite sprite = icon.GetComponent<UISprite>();
		// The color marks the team: blue for TT_BLUE and red for any other team, neutrals
		// included.
		if (sprite != null)
			sprite.color = unit.teamType == ETeamType.TT_BLUE ? new Color(0.2f, 0.4f, 1f, 1f) : new Color(1f, 0.2f, 0.2f, 1f);

		PositionToMinimapPos pos = icon.GetComponent<PositionToMinimapPos>();
		// The map extents passed are the tile grid's world width and height.
		if (pos != null)
			pos.Init(unit, unit.transform, GetWorldMapWidth(), smallTileHeightNum * smallTileSize, 0.1f, 1f);
	}

	/// <summary>
	/// Per team (index team - 1), the live non-turret unit nearest the other team's spawn.
	/// </summary>
	void UpdateTeamClosestUnits()
	{
		teamClosestUnit[0] = ClosestToEnemySide(listUnitTeamBlue, SpawnRed_Pos);
		teamClosestUnit[1] = ClosestToEnemySide(listUnitTeamRed, SpawnBlue_Pos);
	}

	Charactor ClosestToEnemySide(List<Charactor> units, Transform enemySpawn)
	{
		if (enemySpawn == null)
			return null;

		Charactor best = null;
		float bestDist = float.MaxValue;
		foreach (Charactor unit in units)
		{
			// Turrets, dead units and units in US_DONT can never be the front unit; a team with
			// none left gets null.
			if (unit == null || unit.unitType == EUnitType.UT_TURRET || unit.unitState == EUnitState.US_DEAD || unit.unitState == EUnitState.US_DONT)
				continue;

			Vector3 diff = unit.transform.position - enemySpawn.position;
			diff.y = 0f;
			// Squared distance on the ground plane is enough for comparing, so no square root is
			// taken.
			float dist = diff.sqrMagnitude;
			if (dist < bestDist)
			{
				bestDist = dist;
				best = unit;
			}
		}
		return best;
	}

	/// <summary>
	/// The nearest live unit of the other team whose type bits fall in the mask, within the
	/// unit's response range (edge to edge), or null.
	/// </summary>
	public Charactor FindAttackableEnemyUnit(Charactor unit, EUnitType mask)
	{
		Charactor best = null;
		float bestDist = float.MaxValue;
		// GetAreaUnit calls back with each unit found and its distance; the lambda keeps the
		// smallest distance and skips the unit itself.
		unit.GetAreaUnit(unit.transform.position, unit.unitRadius, unit.responseRange, mask, unit.OppositeTeamAndNeutral, (c, d) =>
		{
			if (c != unit && d < bestDist)
			{
				bestDist = d;
				best = c;
			}
		});
		return best;
	}

	//==========================================================
	// Deaths
	//==========================================================
	public void ProcessDeath(Charactor dead, Charactor attacker)
	{
		ClChamp hero = currentControlUnit as ClChamp;
		ClMinion minion = dead as ClMinion;

		// the reward: the controlled hero's killing blow on an enemy minion
		if (minion != null && hero != null && attacker == hero && minion.teamType != hero.teamType)
		{
			// The hero gains a last-hit, gold, experience and HP from the minion's values, and the
			// EXP bar is refreshed afterwards.
			hero.GetCS();
			hero.GetGold(minion.giveGold, minion);
			hero.GetEXP(minion.giveExp);
			hero.RecoverHp(minion.giveHP, true);
			UpdateCurrentPlayerInfo();
		}

		// Only the controlled hero is timed to come back: its dead clip length plus one second, so
		// a 1.2 s clip gives 2.2 and no such clip gives 3. RespawnChamp later reads noRespawnHero.
		if (dead == currentControlUnit && hero != null)
		{
			// back after the dead animation
			dead.unitStateEndTime = dead.animation != null && dead.animation["dead"] ? dead.animation["dead"].length + 1f : 3f;

			// A missing bar, a missing life counter or ReduceLife returning false all mean the
			// hero has no life left to spend.
			HeroHpBarManager bar = hero.unitHpBarManager as HeroHpBarManager;
			if (bar == null || bar.Life_Man == null || !bar.Life_Man.ReduceLife())
				hero.noRespawnHero = true;
		}
	}

	/// <summary>
	/// When the hero is out of lives, this ends the stage instead. Otherwise the unit leaves its
	/// old tile, moves to its team's spawn and takes that tile as standing unit before its data and
	/// state are reset.
	/// </summary>
	public void RespawnChamp(Charactor unit)
	{
		ClChamp champ = unit as ClChamp;
		if (champ != null && champ.noRespawnHero)
		{
			StageClearProcess();
			return;
		}

		// A red unit returns to the red spawn and any other team to the blue one. Without a spawn
		// transform the unit stays put but still takes its tile again.
		Transform spawn = unit.teamType == ETeamType.TT_RED ? SpawnRed_Pos : SpawnBlue_Pos;
		ClearTile(unit);
		if (spawn != null)
			unit.transform.position = spawn.position;
		unit.smallTileIndexX = GetSmallTileXIndex(unit.transform.position.x);
		unit.smallTileIndexZ = GetSmallTileZIndex(unit.transform.position.z);
		smallTileInfo[unit.smallTileIndexZ, unit.smallTileIndexX].pathType |= EPathType.PT_BLOCK_UNIT;
		smallTileInfo[unit.smallTileIndexZ, unit.smallTileIndexX].standingUnit = unit;

		unit.InitData();
		unit.canAttack = true;
		unit.targetID = 0;
		unit.SetTarget(null);
		unit.ChangeUnitState(EUnitState.US_IDLE, true);
		unit.moveTarget = unit.transform.position;

		if (unit == currentControlUnit)
			unit.controller.SetBehavior(new ClAIBehaviorControlled(unit));
	}

	public void DestroyUnit(Charactor unit)
	{
		if (unit == null)
			return;

		// Removed from every registry first, including the path queue and the closest-unit slots,
		// so none of this class's collections refer to it after Destroy.
		dicUnits.Remove(unit.ID);
		listUnitTeamBlue.Remove(unit);
		listUnitTeamRed.Remove(unit);
		UnRegisterPathSearch(unit);
		for (int i = 0; i < teamClosestUnit.Length; ++i)
		{
			if (teamClosestUnit[i] == unit)
				teamClosestUnit[i] = null;
		}
		if (currentControlUnit == unit)
			currentControlUnit = null;

		ClearTile(unit);
		Destroy(unit.gameObject);
	}

	void ClearTile(Charactor unit)
	{
		ClSmallTileInfo tile = smallTileInfo[unit.smallTileIndexZ, unit.smallTileIndexX];
		// Clears the tile only when this unit is the one linked there, so another unit standing on
		// that tile keeps it blocked; structure bits are left untouched.
		if (tile.standingUnit == unit)
		{
			tile.pathType &= ~EPathType.PT_BLOCK_UNIT;
			tile.standingUnit = null;
		}
	}

	//==========================================================
	// Stage end
	//==========================================================
	public void StageClearProcess()
	{
		// Repeated calls do nothing after the first.
		if (isStageClear)
			return;

		isStageClear = true;
		// With isWaitForStart true, Update stops counting playTime and spawning waves, but units
		// still get OnUpdate.
		isWaitForStart = true;

		// Live units are forced to idle; dead ones keep their state.
		foreach (Charactor unit in dicUnits.Values)
		{
			if (unit.unitState != EUnitState.US_DEAD)
				unit.ChangeUnitState(EUnitState.US_IDLE, true);
		}

		if (limitTimer != null)
			limitTimer.TimerPause();

		if (inGameUiResultPanelTransform == null)
			return;

		inGameUiResultPanelTransform.gameObject.SetActiveRecursively(true);
		RewardDialog dialog = inGameUiResultPanelTransform.GetComponentInChildren<RewardDialog>();
		ClChamp hero = currentControlUnit as ClChamp;
		if (dialog != null && hero != null)
		{
			// Whole seconds shown as m:ss: 125.7 s gives 125 and then "2:05".
			int seconds = (int)playTime;
			string time = string.Format("{0}:{1:00}", seconds / 60, seconds % 60);
			dialog.Update_Desc((int)hero.unitID, hero.cs, (int)hero.gold, time, seconds);
		}
	}

	//==========================================================
	// Path search (time-sliced)
	//==========================================================
	public void RegisterPathSearch(Charactor unit)
	{
		// A unit already queued keeps its place rather than being added twice.
		if (!listSearchRequestUnits.Contains(unit))
			listSearchRequestUnits.Add(unit);
	}

	public void UnRegisterPathSearch(Charactor unit)
	{
		int index = listSearchRequestUnits.IndexOf(unit);
		if (index < 0)
			return;

		listSearchRequestUnits.RemoveAt(index);
		// searchCycles counts the head's steps, so it is reset only when the removed unit was the
		// head.
		if (index == 0)
			searchCycles = 0;
	}

	/// <summary>
	/// Runs a bounded number of A* steps on the first unit of the queue; a search that is done or
	/// has run too long is taken off, and its unit walks what was found.
	/// </summary>
	void ProcessPathSearch()
	{
		// The budget is per frame and shared: a head that finishes after 50 of 200 steps leaves
		// 150 for the next unit in the queue.
		int budget = pathSearchCyclesPerFrame;
		while (budget > 0 && listSearchRequestUnits.Count > 0)
		{
			Charactor unit = listSearchRequestUnits[0];
			SEARCH_PATH_RESULT result = SEARCH_PATH_RESULT.SPR_FAIL;
			// A null head costs no budget and is dropped below, since SPR_FAIL counts as finished.
			if (unit != null)
			{
				result = unit.SearchPathCycleOnce();
				++searchCycles;
				--budget;
			}

			// The head is removed once a step returns anything but SPR_INCOMPLETE, or once it has
			// used maxPathSearchCycles steps in total across frames.
			if (result != SEARCH_PATH_RESULT.SPR_INCOMPLETE || searchCycles >= maxPathSearchCycles)
			{
				listSearchRequestUnits.RemoveAt(0);
				searchCycles = 0;
			}
		}
	}

	//==========================================================
	// Map
	//==========================================================
	void InitTileMap()
	{
		halfSmallTileSize = smallTileSize * 0.5f;
		// Indexed [z, x], row first, everywhere in this class.
		smallTileInfo = new ClSmallTileInfo[smallTileHeightNum, smallTileWidthNum];
		for (int z = 0; z < smallTileHeightNum; ++z)
		{
			for (int x = 0; x < smallTileWidthNum; ++x)
				smallTileInfo[z, x] = new ClSmallTileInfo();
		}

		if (blockAreas == null)
			return;

		// Each area scans the whole grid, so the cost is areas times tiles. With size 1, tile 3
		// has its center at 3.5, so an area starting at 3.5 blocks it and one starting at 3.6 does
		// not.
		foreach (BlockArea area in blockAreas)
		{
			for (int z = 0; z < smallTileHeightNum; ++z)
			{
				for (int x = 0; x < smallTileWidthNum; ++x)
				{
					float cx = x * smallTileSize + halfSmallTileSize;
					float cz = z * smallTileSize + halfSmallTileSize;
					if (cx >= area.minX && cx <= area.maxX && cz >= area.minZ && cz <= area.maxZ)
						smallTileInfo[z, x].pathType |= EPathType.PT_BLOCK_STRUCTURE;
				}
			}
		}
	}

	public int GetSmallTileXIndex(float x)
	{
		// Truncates toward zero, then clamps into the grid: with size 1 and 64 columns, 10.7 gives
		// 10, -3 gives 0 and 70 gives 63, so off-map points fall on edge tiles.
		return System.Math.Max(0, System.Math.Min((int)(x / smallTileSize), smallTileWidthNum - 1));
	}

	public int GetSmallTileZIndex(float z)
	{
		return System.Math.Max(0, System.Math.Min((int)(z / smallTileSize), smallTileHeightNum - 1));
	}

	public bool IsTileBlocked(int x, int z, EPathType mask)
	{
		// Off-grid coordinates count as blocked for every mask.
		if (x < 0 || x >= smallTileWidthNum || z < 0 || z >= smallTileHeightNum)
			return true;

		return (smallTileInfo[z, x].pathType & mask) != 0;
	}

	public bool IsTileBlocked(int x, int z, Charactor unit, EPathType mask)
	{
		// A tile the unit itself stands on is never blocked for that unit, whatever its bits;
		// off-grid coordinates still count as blocked.
		if (x >= 0 && x < smallTileWidthNum && z >= 0 && z < smallTileHeightNum && smallTileInfo[z, x].standingUnit == unit)
			return false;

		return IsTileBlocked(x, z, mask);
	}

	public float GoalDistanceEstimate(int x, int z, int goalX, int goalZ)
	{
		// Straight-line distance in tile units: from (0,0) to (3,4) it is 5.
		float dx = goalX - x;
		float dz = goalZ - z;
		return (float)System.Math.Sqrt(dx * dx + dz * dz);
	}

	public float GetWorldNodeX(ClNode node)
	{
		// The tile's lower corner in world space, not its center, since halfSmallTileSize isn't
		// added.
		return node.x * smallTileSize;
	}

	public float GetWorldNodeZ(ClNode node)
	{
		return node.z * smallTileSize;
	}

	public float GetWorldMapWidth()
	{
		return smallTileWidthNum * smallTileSize;
	}

	/// <summary>
	/// The height of the terrain (layer 20) under the point, or 0.
	/// </summary>
	public float GetTerrainHeight(float x, float z)
	{
		RaycastHit hit;
		// Casts straight down from height 1000 and hits only colliders on layer 20. When nothing
		// is hit, including ground above 1000, the result is 0.
		if (Physics.Raycast(new Ray(new Vector3(x, 1000f, z), new Vector3(0f, -1f, 0f)), out hit, Mathf.Infinity, 1 << 20))
			return hit.point.y;

		return 0f;
	}

	public bool IsBlockedAreaByObject(Vector3 point)
	{
		ClSmallTileInfo tile = smallTileInfo[GetSmallTileZIndex(point.z), GetSmallTileXIndex(point.x)];
		// Only structure and door bits count; a tile blocked merely by a standing unit isn't
		// reported.
		return (tile.pathType & (EPathType.PT_BLOCK_STRUCTURE | EPathType.PT_BLOCK_DOOR)) != 0;
	}

	public void OnClickTerrainPosition(Vector3 point)
	{
		// XOR toggles the structure bit, so clicking the same tile twice unblocks it again; the
		// point is clamped onto the grid first.
		smallTileInfo[GetSmallTileZIndex(point.z), GetSmallTileXIndex(point.x)].pathType ^= EPathType.PT_BLOCK_STRUCTURE;
	}

	//==========================================================
	// Effects and UI
	//==========================================================
	void UpdateEffects(float dt)
	{
		ClChamp hero = currentControlUnit as ClChamp;

		// _heroeffect and _heroeffectdeltatime are public and not set in this class. When their
		// countdown runs out, the hero's default material is put back.
		if (_heroeffect)
		{
			_heroeffectdeltatime -= dt;
			if (_heroeffectdeltatime <= 0f)
			{
				_heroeffect = false;
				if (hero != null)
					SetHeroMaterial(hero, hero._default_default);
			}
		}

		// DrawRedScreen restarts this countdown on every call, so repeated hits keep the overlay
		// up until redScreenTime after the last one.
		if (redScreenDeltaTime > 0f)
		{
			redScreenDeltaTime -= dt;
			if (redScreenDeltaTime <= 0f && redScreen != null)
				redScreen.SetActiveRecursively(false);
		}

		// the HUD bar follows the hero's HP
		if (hero != null && heroHpBarProcess != null && hero.HPMax > 0f)
		{
			// HP fraction clamped to [0,1]: 30 of 120 gives 0.25. A hero with HPMax 0 skips the
			// bar entirely.
			float percent = System.Math.Max(0f, System.Math.Min(hero.HP / hero.HPMax, 1f));
			// The first sample snaps the bar to its value. After that, a drop animates with the
			// hit flag and effect, a rise animates without them, and no change does nothing.
			if (heroHpPercent < 0f)
			{
				heroHpBarProcess.UpdateHpBarImmediate(percent);
			}
			else if (percent < heroHpPercent)
			{
				heroHpBarProcess.UpdateHpBar(percent, true);
				heroHpBarProcess.OnEffect();
			}
			else if (percent > heroHpPercent)
			{
				heroHpBarProcess.UpdateHpBar(percent, false);
			}
			heroHpPercent = percent;
		}
	}

	public void DrawDamageEffect_Hero()
	{
		// Only swaps the material. Putting it back is done by UpdateEffects through the
		// _heroeffect fields, which this method leaves alone.
		ClChamp hero = currentControlUnit as ClChamp;
		if (hero != null)
			SetHeroMaterial(hero, hero._default_damaged);
	}

	void SetHeroMaterial(ClChamp hero, Material material)
	{
		if (material == null || hero.skinnedMeshRenderer == null)
			return;

		foreach (SkinnedMeshRenderer r in hero.skinnedMeshRenderer)
			r.material = material;
	}

	public void DrawRedScreen()
	{
		if (redScreen == null)
			return;

		redScreen.SetActiveRecursively(true);
		redScreenDeltaTime = redScreenTime;
	}

	/// <summary>
	/// A rising text over the unit with the type's word (Critical, Miss, Dodge...).
	/// </summary>
	public void CreateInGameText(GameObject go, UITEXTTYPE type)
	{
		GameObject prefab = Resources.Load(inGameTextPrefabName) as GameObject;
		if (prefab == null || go == null)
			return;

		// Texts go under the text panel when one is set; otherwise they are plain instances at the
		// scene root.
		GameObject textObject = inGameTextPanel != null ? NGUITools.AddChild(inGameTextPanel.gameObject, prefab) : Instantiate(prefab) as GameObject;
		UiTextShowProcess text = textObject.GetComponent<UiTextShowProcess>();
		if (text == null)
			return;

		string word = type.ToString();
		text.uiTextType = type;
		text.Init(go);
		// The enum name keeps its first letter and the rest is lowercased: CRITICAL becomes
		// Critical.
		text.SetText(word.Substring(0, 1) + word.Substring(1).ToLower());
		text.ShowText(1);
	}

	/// <summary>
	/// The EXP bar shows the hero's share of its current level.
	/// </summary>
	public void UpdateCurrentPlayerInfo()
	{
		ClChamp hero = currentControlUnit as ClChamp;
		if (hero == null || expManager == null)
			return;

		float percent = 1f;
		// Levels below 15 index both tables with lev - 1, so lev starts at 1; from 15 on the bar
		// is full. If the accumulated entry is 100 and the needed entry 50, exp 125 gives 0.5.
		if (hero.lev < 15)
		{
			float levelStart = ClGlobal.levelEXPAccumTable[hero.lev - 1];
			percent = System.Math.Max(0f, System.Math.Min((hero.exp - levelStart) / ClGlobal.levelEXPNeedTable[hero.lev - 1], 1f));
		}

		expManager.currentchamp = hero;
		expManager.percent = percent;
		// The values are stored either way; Update_EXP runs only when the slider exists.
		if (expManager.exp_slider != null)
			expManager.Update_EXP();
	}

	public void SetScaleByResolution(Transform uiTransform, float veryBigRatio, float bigRatio, float normalRatio, float smallRatio, float _480Ratio)
	{
		ClHelper.SetScaleByResolution(uiTransform, veryBigRatio, bigRatio, normalRatio, smallRatio, _480Ratio);
	}

	//==========================================================
	// Projectiles
	//==========================================================
	public ClProjectile SpawnTargetProjectile(string name, Charactor owner, Vector3 pos, Charactor target, int layer, bool isBaseAttack)
	{
		ClProjectile projectile = SpawnProjectile(name, owner, pos, layer, isBaseAttack);
		if (projectile == null)
			return null;

		projectile.targetType = EProjectileTargetType.PTT_UNIT;
		// target must be non-null; its ID and its position at launch are recorded.
		projectile.targetID = target.ID;
		projectile.targetVec = target.transform.position;
		projectile.StartUnitTargetProjectileProcess();
		return projectile;
	}

	public ClProjectile SpawnDirectionProjectile(string name, Charactor owner, Vector3 pos, Vector3 dir, int layer, bool isBaseAttack)
	{
		ClProjectile projectile = SpawnProjectile(name, owner, pos, layer, isBaseAttack);
		if (projectile == null)
			return null;

		projectile.targetType = EProjectileTargetType.PTT_DIRECTION;
		projectile.targetID = 0;
		projectile.targetVec = dir;
		// A direction projectile flies at most the owner's current attack range.
		projectile.flyingMaxDistance = owner.curAttackRange;
		projectile.StartDirectionProjectileProcess();
		return projectile;
	}

	ClProjectile SpawnProjectile(string name, Charactor owner, Vector3 pos, int layer, bool isBaseAttack)
	{
		// Prefabs load from item/projectile under Resources. A missing prefab, or one without
		// ClProjectile, returns null, the latter after the instance is destroyed.
		GameObject prefab = Resources.Load("item/projectile/" + name) as GameObject;
		if (prefab == null)
			return null;

		GameObject go = Instantiate(prefab, pos, Quaternion.identity) as GameObject;
		ClProjectile projectile = go.GetComponent<ClProjectile>();
		if (projectile == null)
		{
			Destroy(go);
			return null;
		}

		// The layer is set on the whole hierarchy, children included, through the recursive
		// SetLayer.
		SetLayer(go.transform, layer);
		projectile.game = this;
		projectile.ownerID = owner.ID;
		projectile.isBaseAttack = isBaseAttack;
		return projectile;
	}

	void SetLayer(Transform t, int layer)
	{
		t.gameObject.layer = layer;
		foreach (Transform child in t)
			SetLayer(child, layer);
	}
}
