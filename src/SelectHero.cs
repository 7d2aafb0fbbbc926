/*
 * Receives animation events: AnimSound plays the clip at the event's index in animEventSounds at
 * full volume and ignores indexes past the end.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectHero : MonoBehaviour {
	
	public List<SoundEventInfo> animEventSounds = new List<SoundEventInfo>();
	
	public void AnimSound( int EventID )
	{
		audio.volume = 1.0f;
		if( EventID < animEventSounds.Count )
		{
			SoundEventInfo snd = animEventSounds[EventID];
			audio.PlayOneShot(snd.clip, 1.0f);		
		}
	}
}
