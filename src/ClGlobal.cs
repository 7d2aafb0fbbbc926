/*
 * Holds process-wide game data: a lazily filled table of per-unit settings keyed by EUnitID,
 * per-level and cumulative experience thresholds, the current stage and an optional debug log
 * writer. Start fills everything once: it allocates fresh containers and then runs the Init
 * methods. Each Init method writes through GetUnitInfo, so a unit's entry is created on first
 * mention and later calls add to the same UnitInfo. The event info classes are plain records
 * pairing an animation name and time with the data each event needs.
 */
using System.Collections.Generic;
using System.IO;

using UnityEngine;

public static class ClGlobal
{
	/// <summary>
	/// Guards Start so the tables are built only once per process; later calls return without
	/// touching them.
	/// </summary>
	public static bool initGameData = false;

	public static Dictionary<EUnitID,UnitInfo> unitDB = new Dictionary<EUnitID,UnitInfo>();
	
	// level
	public static int[] levelEXPNeedTable = new int[15];
	/// <summary>
	/// One longer than levelEXPNeedTable, because index 0 holds zero and index i+1 holds the sum of
	/// the first i+1 per-level costs.
	/// </summary>
	public static int[] levelEXPAccumTable = new int[16];

	// game mode
	public static StageInfo currentStageInfo = null;

	// log
	public static bool logGoalInfo = false;
	public static TextWriter logTextWriter = null;
	
	public static void Start()
    {
        if (!initGameData)
        {
			initGameData = true;
			
			levelEXPNeedTable = new int[15];
			levelEXPAccumTable = new int[16];
			currentStageInfo = null;
			logGoalInfo = false;
			logTextWriter = null;
			// The containers are replaced before the Init methods run, so nothing registered
			// earlier through GetUnitInfo is carried into the filled tables.
			unitDB = new Dictionary<EUnitID,UnitInfo>();		
			
			InitGamePreference();			
			InitPrefabName();
			InitPrefabStructureName();
			InitAnimEventBaseAttack();
			InitAnimEventAnimEnd();
			InitAnimEventSkill();
			InitAnimEventParticle();
			InitSoundEvent();
		}
	}
	
	/// <summary>
	/// Get-or-create: a missing id gets a new default UnitInfo stored in unitDB. The result is
	/// never null, and repeated calls for the same id return the same object.
	/// </summary>
	public static UnitInfo GetUnitInfo(EUnitID uid)
	{
		UnitInfo unitInfo;
		unitDB.TryGetValue(uid, out unitInfo);
		
		if(unitInfo==null)
		{
			unitInfo = new UnitInfo();
			unitDB.Add(uid, unitInfo);
		}
		
		return unitInfo;
	}

	/// <summary>
	/// Depth-first search by exact name. Each child is compared before its own subtree is searched,
	/// and the first match in child order wins. Returns null when nothing under parent matches;
	/// parent itself is never compared.
	/// </summary>
	public static Transform FindChild(Transform parent, string name)
	{
		for (int i = 0; i<parent.GetChildCount(); i++)
		{
			var child = parent.GetChild(i);
			if (child.name == name)
			{
				return child;
			}
			
			var grandChild = FindChild(child, name);
			if (grandChild == null)
			{
				continue;
			}
			
			return grandChild;
		}
		
		return null;
	}

    /// <summary>
    /// Opens, in append mode, a text file named after the loaded level plus "debug.txt" in the
    /// "scene file/RawData" folder under Application.dataPath; FileMode.Append creates the file if
    /// it is absent. Must run before LogWrite or LogWriteLine, since their writer is otherwise
    /// null.
    /// </summary>
    public static void LogStart()
	{
		var currentLevelName = Application.loadedLevelName;
		var datapath = Application.dataPath;
		logTextWriter = new StreamWriter(new FileStream(datapath + "/scene file/RawData/" + currentLevelName + "debug.txt", FileMode.Append));
	}
	
	public static void LogWriteLine(string str)
	{
		logTextWriter.WriteLine(str);
	}
	
	public static void LogWrite(string str)
	{
		logTextWriter.Write(str);
	}
	
	/// <summary>
	/// Closing the StreamWriter flushes pending text and closes the underlying file stream.
	/// </summary>
	public static void LogEnd()
	{
		logTextWriter.Close();
	}
		
	#region ----
	/// <summary>
	/// Per-level costs: index i is the experience needed to go from level i+1 to level i+2.
	/// </summary>
	private static void InitGamePreference()
	{
		levelEXPNeedTable[0] = 150;
		levelEXPNeedTable[1] = 200;
		levelEXPNeedTable[2] = 250;
		levelEXPNeedTable[3] = 300;
		levelEXPNeedTable[4] = 350;
		levelEXPNeedTable[5] = 400;
		levelEXPNeedTable[6] = 450;
		levelEXPNeedTable[7] = 500;
		levelEXPNeedTable[8] = 550;
		levelEXPNeedTable[9] = 600;
		levelEXPNeedTable[10] = 700;
		levelEXPNeedTable[11] = 750;
		levelEXPNeedTable[12] = 800;
		levelEXPNeedTable[13] = 850;
		levelEXPNeedTable[14] = 900;
		
		// Prefix sums: accum[0]=0, accum[1]=150, accum[2]=350, accum[3]=600, up to accum[15]=7750.
		// ClChamp.GetEXP compares total experience with accum[lev] and stops at level 15, so the
		// last entry it reads is accum[14]=6850.
		int accum = 0;
		levelEXPAccumTable[0] = 0;

		for(int i=0;i<15;++i)
		{
			accum += levelEXPNeedTable[i];
			levelEXPAccumTable[i+1] = accum;
		}
	}

    private static void InitPrefabName()
    {
        GetUnitInfo(EUnitID.UIDC_DragonKnight).prefabName = "character/hero/dragon knight";
        GetUnitInfo(EUnitID.UIDM_Nemesis_2).prefabName = "character/minion/aura enchanter";
        GetUnitInfo(EUnitID.UIDM_Taara_1).prefabName = "character/minion/paladin";
        GetUnitInfo(EUnitID.UIDC_Melee).prefabName = "character/hero/warrior";
		GetUnitInfo(EUnitID.UIDC_Range).prefabName = "character/hero/archer";
        GetUnitInfo(EUnitID.UIDM_Blue_1).prefabName = "character/minion/knight minion B";
        GetUnitInfo(EUnitID.UIDM_Red_1).prefabName = "character/minion/knight minion P";
        GetUnitInfo(EUnitID.UIDM_Blue_2).prefabName = "character/minion/wizard minion B";
        GetUnitInfo(EUnitID.UIDM_Red_2).prefabName = "character/minion/wizard minion P";
        GetUnitInfo(EUnitID.UIDM_Blue_3).prefabName = "character/minion/cannon minion  B";
		GetUnitInfo(EUnitID.UIDM_Red_3).prefabName = "character/minion/cannon minion P";
    }

    private static void InitPrefabStructureName()
    {
        GetUnitInfo(EUnitID.UIDT_StandardTurret_Blue).prefabName = "environment/turret/StandardTurretBlue";
        GetUnitInfo(EUnitID.UIDT_StandardTurret_Red).prefabName = "environment/turret/StandardTurretRed";
    }
	
	private static void InitAnimEventBaseAttack()
	{
		// Each base-attack event stores an animation name, a time value and an int param. Code
		// that splits on 100, as ClMinionRange.AnimEventBaseAttack does, sends the "attack2"
		// entries with param 1 down the normal path and the Nemesis and Taara ones with 100 down
		// the attack2 path.
		GetUnitInfo(EUnitID.UIDC_DragonKnight).BaseAttackEvt("attack", 0.67f, 0);
		GetUnitInfo(EUnitID.UIDC_Melee).BaseAttackEvt("attack", 0.42f, 0);
		GetUnitInfo(EUnitID.UIDC_Range).BaseAttackEvt("attack", 0.3f, 0);
			
		// minion
		GetUnitInfo(EUnitID.UIDM_Blue_1).BaseAttackEvt("attack", 0.4f, 0);
		GetUnitInfo(EUnitID.UIDM_Blue_1).BaseAttackEvt("attack2", 0.4f, 1);
		
		GetUnitInfo(EUnitID.UIDM_Red_1).BaseAttackEvt("attack", 0.4f, 0);
		GetUnitInfo(EUnitID.UIDM_Red_1).BaseAttackEvt("attack2", 0.4f, 1);
		
		GetUnitInfo(EUnitID.UIDM_Blue_2).BaseAttackEvt("attack", 0.5f, 0);
		GetUnitInfo(EUnitID.UIDM_Blue_2).BaseAttackEvt("attack2", 0.36f, 1);
		
		GetUnitInfo(EUnitID.UIDM_Red_2).BaseAttackEvt("attack", 0.5f, 0);
		GetUnitInfo(EUnitID.UIDM_Red_2).BaseAttackEvt("attack2", 0.36f, 1);
		
		GetUnitInfo(EUnitID.UIDM_Blue_3).BaseAttackEvt("attack", 0.1f, 0);
		
		GetUnitInfo(EUnitID.UIDM_Red_3).BaseAttackEvt("attack", 0.1f, 0);
			
        GetUnitInfo(EUnitID.UIDM_Nemesis_2).BaseAttackEvt("attack", 0.05f, 0);
        GetUnitInfo(EUnitID.UIDM_Nemesis_2).BaseAttackEvt("attack2", 0.05f, 100);
        
        GetUnitInfo(EUnitID.UIDM_Taara_1).BaseAttackEvt("attack", 0.38f, 0);
        GetUnitInfo(EUnitID.UIDM_Taara_1).BaseAttackEvt("attack2", 0.55f, 100);
	}

	private static void InitAnimEventAnimEnd()
	{
		// Anim-end params are 0 for the base attack and 100, 200, 300 and 400 for the
		// DragonKnight's other clips. Where InitAnimEventSkill registers the same clip, it uses
		// the same param.
		GetUnitInfo(EUnitID.UIDC_DragonKnight).AnimEndEvt("attack", 0.86f, 0);
		GetUnitInfo(EUnitID.UIDC_DragonKnight).AnimEndEvt("counter attack", 0.33f, 100);
		GetUnitInfo(EUnitID.UIDC_DragonKnight).AnimEndEvt("jump attack", 0.66f, 200);
		GetUnitInfo(EUnitID.UIDC_DragonKnight).AnimEndEvt("shield mastery", 0.33f, 300);
		GetUnitInfo(EUnitID.UIDC_DragonKnight).AnimEndEvt("dragon slash", 0.56f, 400);
		
		GetUnitInfo(EUnitID.UIDC_Melee).AnimEndEvt("attack", 1.0f, 0);
		
		GetUnitInfo(EUnitID.UIDC_Range).AnimEndEvt("attack", 1.0f, 0);
		
		GetUnitInfo(EUnitID.UIDM_Nemesis_2).AnimEndEvt("attack", 1.56f, 0);
		GetUnitInfo(EUnitID.UIDM_Nemesis_2).AnimEndEvt("attack2", 1.56f, 100);
		
		GetUnitInfo(EUnitID.UIDM_Taara_1).AnimEndEvt("attack", 1.13f, 0);
		GetUnitInfo(EUnitID.UIDM_Taara_1).AnimEndEvt("attack2", 1.0f, 100);
		
		GetUnitInfo(EUnitID.UIDM_Blue_1).AnimEndEvt("attack", 1.0f, 0);
		GetUnitInfo(EUnitID.UIDM_Blue_1).AnimEndEvt("attack2", 1.0f, 1);
		
		GetUnitInfo(EUnitID.UIDM_Blue_2).AnimEndEvt("attack", 1.0f, 0);
		GetUnitInfo(EUnitID.UIDM_Blue_2).AnimEndEvt("attack2", 1.0f, 1);
		
		GetUnitInfo(EUnitID.UIDM_Blue_3).AnimEndEvt("attack", 1.0f, 0);
		
		GetUnitInfo(EUnitID.UIDM_Red_1).AnimEndEvt("attack", 1.0f, 0);
		GetUnitInfo(EUnitID.UIDM_Red_1).AnimEndEvt("attack2", 1.0f, 1);
		
		GetUnitInfo(EUnitID.UIDM_Red_2).AnimEndEvt("attack", 1.0f, 0);
		GetUnitInfo(EUnitID.UIDM_Red_2).AnimEndEvt("attack2", 1.0f, 1);
		
		GetUnitInfo(EUnitID.UIDM_Red_3).AnimEndEvt("attack", 1.0f, 0);
	}
	
	
	private static void InitAnimEventSkill()
	{
		GetUnitInfo(EUnitID.UIDC_DragonKnight).SkillEvt("counter attack", 0.4f/3.0f, 100);
		GetUnitInfo(EUnitID.UIDC_DragonKnight).SkillEvt("jump attack", 0.05f, 200);
		// A second event on the same clip: jump attack fires at 0.05 with param 200 and again at
		// 0.4 with 201, so a handler can tell the two moments apart by param.
		GetUnitInfo(EUnitID.UIDC_DragonKnight).SkillEvt("jump attack", 0.4f, 201);
		GetUnitInfo(EUnitID.UIDC_DragonKnight).SkillEvt("dragon slash", 0.41f, 400);
	}
	
	private static void InitAnimEventParticle()
	{
		// Each effect gets a resource path, an empty node name, a spawn type and an offset. The
		// jump-attack effect shares the 0.4 time of the skill event with param 201 on that clip.
		GetUnitInfo(EUnitID.UIDC_DragonKnight).ParticleEvt("jump attack", 0.4f, "effect/dragon knight/jump attack/jump attack", string.Empty, EPSpawnType.World, 0.0f, new Vector3(0.0f, 0.0f, 2.0f));		
		GetUnitInfo(EUnitID.UIDC_DragonKnight).ParticleEvt("idle2", 0.75f, "effect/dragon knight/idle2/dragon knight idle2", string.Empty, EPSpawnType.Parent, 0.0f, new Vector3(0.0f, 2.7f, -0.25f));		
		GetUnitInfo(EUnitID.UIDC_Melee).ParticleEvt("attack", 0.41f, "effect/warrior/warrior attack", string.Empty, EPSpawnType.World, 0.0f, new Vector3(0, 0, 0));		
		GetUnitInfo(EUnitID.UIDM_Blue_1).ParticleEvt("attack", 0.4f, "effect/melee minion/melee minion hit", string.Empty, EPSpawnType.Parent, 0.0f, new Vector3(0, 0, 0));		
		GetUnitInfo(EUnitID.UIDM_Blue_1).ParticleEvt("attack2", 0.4f, "effect/melee minion/melee minion hit", string.Empty, EPSpawnType.Parent, 0.0f, new Vector3(0, 0, 0));		
		GetUnitInfo(EUnitID.UIDM_Red_1).ParticleEvt("attack", 0.4f, "effect/melee minion/melee minion hit", string.Empty, EPSpawnType.Parent, 0.0f, new Vector3(0, 0, 0));		
		GetUnitInfo(EUnitID.UIDM_Red_1).ParticleEvt("attack2", 0.4f, "effect/melee minion/melee minion hit", string.Empty, EPSpawnType.Parent, 0.0f, new Vector3(0, 0, 0));
		GetUnitInfo(EUnitID.UIDM_Red_3).ParticleEvt("attack", 0.05f, "effect/cannon minion/cannon fire", string.Empty, EPSpawnType.Parent, 0.0f, new Vector3(0, 0, 0));
		GetUnitInfo(EUnitID.UIDM_Blue_3).ParticleEvt("attack", 0.05f, "effect/cannon minion/cannon fire", string.Empty, EPSpawnType.Parent, 0.0f, new Vector3(0, 0, 0));
	}
    
	
	private static void InitSoundEvent()
	{
		// Sound events tie a clip path to a time on an animation; "run" has two entries, so a
		// footstep sound is registered at both 0.41 and 0.89.
		GetUnitInfo(EUnitID.UIDC_Range).SoundEvt("run", 0.41f, "Sound/Foot_Leaves_BootLand2");
		GetUnitInfo(EUnitID.UIDC_Range).SoundEvt("run", 0.89f, "Sound/Foot_Leaves_BootLand2");
		GetUnitInfo(EUnitID.UIDC_Range).SoundEvt("select action", 1.35f, "Sound/Female_LS_E_AttackGrunt01");
		
		 GetUnitInfo(EUnitID.UIDC_Range).SoundEvt("attack", 0.24f, "Sound/Bow_String_Twang_Deep_Vibto 1");
		 
		 // melee 
		 
		 GetUnitInfo(EUnitID.UIDC_Melee).SoundEvt("select action", 0.40f, "Sound/Swing_LargeMace_Swipe");
		 GetUnitInfo(EUnitID.UIDC_Melee).SoundEvt("select action", 1.14f, "Sound/Hit_MetalJunk2");
		 GetUnitInfo(EUnitID.UIDC_Melee).SoundEvt("select action", 2.64f, "Sound/VB02_65_03_Hmm_Pensive2_M");
		 GetUnitInfo(EUnitID.UIDC_Melee).SoundEvt("run", 0.20f, "Sound/Foot_MRoof_BootRun18");
		 GetUnitInfo(EUnitID.UIDC_Melee).SoundEvt("run", 0.8f, "Sound/Foot_MRoof_BootRun18");
		 GetUnitInfo(EUnitID.UIDC_Melee).SoundEvt("attack", 0.37f, "Sound/Swing_LargeMace_Swipe");

	}
	#endregion
}

// animation event 
public class AnimEventInfo
{
	/// <summary>
	/// Base record for every event kind: the animation name and the time value at which the event
	/// belongs in that clip.
	/// </summary>
	public AnimEventInfo(string ani, float time)
	{
		this.ani = ani;
		this.time = time;	
	}
	
	public string ani;
	public float time;
}

public class SoundEventInfo : AnimEventInfo
{
	public SoundEventInfo(string ani, float time, string clip) : base(ani, time)
	{
	    // The clip is loaded from Resources when the record is built. Resources.Load returns null
	    // for a missing path, which leaves clip null; an asset of another type makes the cast
	    // throw.
	    this.clip = (AudioClip)Resources.Load(clip);		
	}
	
	public AudioClip clip;
}

public class BaseAttackEventInfo : AnimEventInfo
{
	/// <summary>
	/// param is a code that the consumer interprets, such as the split at 100 in ClMinionRange.
	/// </summary>
	public BaseAttackEventInfo(string ani, float time, int param) : base(ani, time)
	{
		this.param = param;
	}	
	
	public int param;
}

public class AnimEndEventInfo : AnimEventInfo
{
	public AnimEndEventInfo(string ani, float time, int param) : base(ani, time)
	{
		this.param = param;
	}
	
	public int param;
}

public class SkillEventInfo : AnimEventInfo
{
	public SkillEventInfo(string ani, float time, int param) : base(ani, time)
	{
		this.param = param;
	}
	
	public int param;
}

public class ParticleEventInfo : AnimEventInfo
{
	/// <summary>
	/// The three overloads differ only in what they default: pos and rot become Vector3.zero when
	/// not given.
	/// </summary>
	public ParticleEventInfo(string ani, float time, string obj, string node, float advance, EPSpawnType spawnType) : base(ani, time)
	{
		this.obj = obj;
		this.node = node;
		this.pos = Vector3.zero;
		this.rot = Vector3.zero;
		this.advance = advance;
		this.spawnType = spawnType;
	}
	
	public ParticleEventInfo(string ani, float time, string obj, string node, Vector3 pos, float advance, EPSpawnType spawnType) : base(ani, time)
	{
		this.obj = obj;
		this.node = node;
		this.pos = pos;
		this.rot = Vector3.zero;
		this.advance = advance;
		this.spawnType = spawnType;
	}

	public ParticleEventInfo(string ani, float time, string obj, string node, Vector3 pos, Vector3 rot, float advance, EPSpawnType spawnType) : base(ani, time)
	{
		this.obj = obj;
		this.node = node;
		this.pos = pos;
		this.rot = rot;
		this.advance = advance;
		this.spawnType = spawnType;
	}
	
	public string obj;
	public string node;
	public Vector3 pos;
	public Vector3 rot;
	public float advance;
	/// <summary>
	/// No constructor sets this field, so it starts false.
	/// </summary>
	public bool bEnable;
	public EPSpawnType spawnType;
}

public class AnimTrailEventInfo : AnimEventInfo
{
	public AnimTrailEventInfo(string ani, float time, ETrailEventType _evtType, float _trailTime, float _fadeTime, ETrailApplyFlag _applyFlag) : base(ani, time)
	{
		this.evtType = _evtType;
		this.trailTime = _trailTime;
		this.fadeTime = _fadeTime;
		this.applyFlag = _applyFlag;
	}

	public ETrailEventType evtType;
	public float trailTime;
	public float fadeTime;
	public ETrailApplyFlag applyFlag;
}
