/*
 * Collects a unit's animation events by kind, each tied to an animation name and time. Each Evt
 * method appends one record to its list, and duplicates are kept.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitInfo
{
    public string              prefabName;

    public bool                 animEventInserted;

    public List<SoundEventInfo>     animEventSounds         = new List<SoundEventInfo>();
    public List<BaseAttackEventInfo>animEventBaseAttacks    = new List<BaseAttackEventInfo>();
    public List<SkillEventInfo>     animEventSkills         = new List<SkillEventInfo>();
    public List<AnimEndEventInfo>   animEventAnimEnds       = new List<AnimEndEventInfo>();
    public List<ParticleEventInfo>  animEventParticles      = new List<ParticleEventInfo>();

    public void SoundEvt(string anim, float time, string clip)
    {
        animEventSounds.Add(new SoundEventInfo(anim, time, clip));
    }

    public void BaseAttackEvt(string anim, float time, int param)
    {
        animEventBaseAttacks.Add(new BaseAttackEventInfo(anim, time, param));
    }

    public void SkillEvt(string anim, float time, int param)
    {
        animEventSkills.Add(new SkillEventInfo(anim, time, param));
    }

    public void AnimEndEvt(string anim, float time, int param)
    {
        animEventAnimEnds.Add(new AnimEndEventInfo(anim, time, param));
    }

    /// <summary>
    /// The event constructor takes advance before spawnType, so the arguments are reordered when
    /// forwarded; the overloads below add a position, and then a rotation.
    /// </summary>
    public void ParticleEvt(string anim, float time, string obj, string node, EPSpawnType spawnType, float advance)
    {
        animEventParticles.Add(new ParticleEventInfo(anim, time, obj, node, advance, spawnType));
    }

    public void ParticleEvt(string anim, float time, string obj, string node, EPSpawnType spawnType, float advance, Vector3 pos)
    {
        animEventParticles.Add(new ParticleEventInfo(anim, time, obj, node, pos, advance, spawnType));
    }

    public void ParticleEvt(string anim, float time, string obj, string node, EPSpawnType spawnType, float advance, Vector3 pos, Vector3 rot)
    {
        animEventParticles.Add(new ParticleEventInfo(anim, time, obj, node, pos, rot, advance, spawnType));
    }
    
    /// <summary>
    /// Removes only the first particle event whose animation name matches and leaves any later
    /// matches. The break right after Remove is required, because continuing a foreach over a list
    /// it has just changed throws InvalidOperationException. If nothing matches, the list is
    /// unchanged.
    /// </summary>
    public void Remove_ParticleEvt( string anim )
    {
        foreach( ParticleEventInfo evtInfo in animEventParticles )
        {
            if( evtInfo.ani == anim )
            {
                animEventParticles.Remove(evtInfo);
                break;
            }
        }            
    }
}
