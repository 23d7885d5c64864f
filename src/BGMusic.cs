using UnityEngine;

/// <summary>
/// The background music player; it makes its own GameObject with an AudioSource when the scene
/// has none.
/// </summary>
public class BGMusic : MonoBehaviour {

	private static BGMusic instance;
	private float reducedVolume = 0.3f;

	public static BGMusic getInstance(){
		if(instance == null){
			GameObject music = new GameObject("BGMusic");
			music.AddComponent<AudioSource>();
			instance = music.AddComponent<BGMusic>();
		}
		return instance;
	}

	public void ReduceVolume(bool reduce){
		ReduceVolume(reduce, reducedVolume);
	}

	/// <summary>
	/// Lowers the music to the given volume, or brings it back to full volume.
	/// </summary>
	public void ReduceVolume(bool reduce, float volume){
		audio.volume = reduce ? volume : 1.0f;
	}

	// Plays unless the player turned the music off.
	public void PlayEventMusic(){
		if(!GameData.GetInstance().getBGMusicStatus()){
			audio.Play();
		}
	}

	public void StopEventMusic(){
		audio.Stop();
	}

	public void PlaySingleSoundFX(AudioClip clip){
		audio.PlayOneShot(clip);
	}
}
