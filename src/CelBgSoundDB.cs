/*
 * Looks up an audio clip by name in an inspector-filled list, returning the first match or null.
 */
using UnityEngine;
using System.Collections.Generic;

public class CelBgSoundDB : MonoBehaviour {
	
	public List<AudioClip> listAudioClip = new List<AudioClip>();
	
	public AudioClip GetAudioClip( string audioClipName )
	{
		foreach( AudioClip ac in listAudioClip )
		{
			if( ac.name == audioClipName )
			{
				return ac;	
			}
		}
		return null;
	}
}
