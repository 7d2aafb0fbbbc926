// Stand-in for the Unity engine's audio (not Unity's code): nothing is heard; an AudioSource keeps the last clip it
// played and how many it played, so the player and tests can see the sounds.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;

		// Stand-in API for the player.
		public AudioClip(string name) => this.name = name;
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f;

		// Stand-in API: the last clip played (PlayOneShot) and the number of clips played.
		public AudioClip lastPlayed;
		public int playCount;

		public void PlayOneShot(AudioClip clip) => Record(clip);

		public void PlayOneShot(AudioClip clip, float volumeScale) => Record(clip);

		void Record(AudioClip c)
		{
			if (c == null)
				return;
			lastPlayed = c;
			playCount++;
		}
	}
}
