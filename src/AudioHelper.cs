/*
 * Plays one clip, or one picked at random from an array, once at full volume on the given source,
 * ignoring null input.
 */
using UnityEngine;

public static class AudioHelper {

	public static void playSound(AudioClip clip, AudioSource audioSource){

		if (clip != null) {
			audioSource.PlayOneShot (clip, 1F);
		}
		
	}

	public static void playRandomSound(AudioClip[] clips, AudioSource audioSource){

		if (clips != null){
			int i = UnityEngine.Random.Range (0, clips.Length);
			playSound (clips [i], audioSource);
		}
		

	}

}
