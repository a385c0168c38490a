using UnityEngine;

/// <summary>
/// Holds this scene's music for MusicManager, which reads it once the scene has loaded. It is not
/// kept across loads.
/// </summary>
public class AudioManager : MonoBehaviour {
	public static AudioManager instance;
	public AudioClip[] audioClip;

	void Awake () {
		instance = this;
	}
}
