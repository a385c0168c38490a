/*
 * Persistent music player that picks a looping track for each scene by build index. Menu scenes 0
 * to 2 and story scenes 3 to 59 use a per-scene clip, while scenes 60, 63 and 66 step through
 * playlists using counters that ResetIndex clears. Clips for some ranges come from AudioManager
 * when one exists. UpdateMusic switches tracks within the later ranges on request, GetMusic
 * replays a scene's track with a fallback to earlier scenes, and Update mirrors DataManager's
 * audioOff flag onto the AudioSource.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour {
	public AudioClip[] mainBackgroundMusic;
	public AudioClip[] story_music_1;
	public AudioClip[] story_music_2;
	public AudioClip[] story_music_3;
    public AudioClip[] story_music_4;

    private GameObject sfxAudio;
    private AudioSource sfxAudioSource;
    public AudioClip[] soundEffect_3;

	public int sfx_index;
	public static MusicManager instance; 
	private AudioSource audioSource;
	int lvl;
	int index_3 = 0;
	int index_2 = 0;
    int index_4 = 0;//for exor pack

    // Use this for initialization
    private void Awake () {
		if (instance != null) {  
			Destroy (this.gameObject);
		} else {  
			instance = this;  
			DontDestroyOnLoad (this.gameObject);  
		}
		audioSource = this.gameObject.GetComponent<AudioSource>();
	}
		
	void Start () {
	}

	/// <summary>
	/// Unity calls this after each scene load with the scene's build index. Scenes outside the
	/// listed ranges keep the current track playing.
	/// </summary>
	void OnLevelWasLoaded(int level)
	{
		lvl = level;
		// mainBackgroundMusic needs at least three entries, and story_music_1 needs more entries
		// than the highest story index used, or these lookups throw.
		if (level <= 2) {
			AudioClip audioclip = mainBackgroundMusic[level];
			if (audioclip) {
				PlayAudio (audioclip);
				ResetIndex ();
			}
		}
		else if (level >= 3 && level <= 59) {
            if(AudioManager.instance != null)
			    story_music_1 [level] = AudioManager.instance.audioClip [0];
			AudioClip audioclip = story_music_1 [level];
			// The slot is cleared after it is read, so a later visit to this scene finds it empty
			// unless AudioManager refills it.
			story_music_1 [level] = null; 
			if (audioclip) {
				PlayAudio (audioclip);
				ResetIndex ();
			}
		}
		else if (level.Equals(60)) {
			if(AudioManager.instance != null) {
				// Takes AudioManager's whole clip list and clears it there, so the list is used
				// once. story_music_3 is then dropped after one clip plays.
				story_music_3 = AudioManager.instance.audioClip;
				AudioManager.instance.audioClip = null;
			}
			AudioClip audioclip = story_music_3 != null ? story_music_3 [index_3] : null;
			if (audioclip) {
				index_3++;
				PlayAudio (audioclip);
				story_music_3 = null;
			}
		}		
		else if (level.Equals(63)) {
			if(AudioManager.instance != null){
				story_music_2 = AudioManager.instance.audioClip;
				Debug.Log ("level" + index_3);
			}
            // Finishing the current story restarts all playlists from their first clip.
            if (PlayerPrefsManager.IsStoryComplete (DataManager.Instance.story_key))
                ResetIndex();
			AudioClip audioclip = story_music_2 [index_2];
			if (audioclip) {
				index_2++;
				PlayAudio (audioclip);
			}
		}
        else if (level.Equals(66))
        {
            // story_music_4 is never refilled here and index_4 only advances, so each visit plays
            // the next clip until ResetIndex runs.
            AudioClip audioclip = story_music_4[index_4];
            if (audioclip)
            {
                index_4++;
                PlayAudio(audioclip);
            }
        }
	}
	void PlayAudio(AudioClip audioclip){
		audioSource.clip = audioclip;
		audioSource.loop = true;
		audioSource.Play();
	}

	// Update is called once per frame
	void Update () {
		if (DataManager.Instance != null) {
			// The mute is set every frame from the shared flag, which is why OffAudio and OnAudio
			// also write audioOff. Changing only the mute would be undone on the next frame.
			if (DataManager.Instance.audioOff == true) {
				audioSource.mute = true;
			}
			else
				audioSource.mute = false;
		}
	}

	public void UpdateMusic(int index)
	{
		if (lvl >= 60 && lvl <= 62) {
			index++;
			// The index is shifted by one for the resource name: index 0 loads Exor_Audio/1.
			AudioClip audioclip = Resources.Load("Exor_Audio/" + index) as AudioClip;
			audioSource.clip = audioclip;
			audioSource.loop = true;
			audioSource.Play ();
		}

		if (lvl >= 63 && lvl <= 71) {
			audioSource.clip = story_music_4 [index];
			audioSource.loop = true;
			audioSource.Play ();
		}
	}

	public void OffAudio()
	{
		audioSource.mute = true;
		DataManager.Instance.audioOff = true;
		Debug.Log (" " + audioSource.mute);
	}

	public void OnAudio()
	{
		audioSource.mute = false;
		DataManager.Instance.audioOff = false;
	}

	void ResetIndex()
	{
		index_3 = 0;
		index_2 = 0;
		index_4 = 0;
	}

	public void GetMusic(int level)
	{
		AudioClip music = null;

		if (level <= 2) {
			music = mainBackgroundMusic [level];
			// Walks back to the nearest earlier scene with a clip. For example, if slots 5 and 4
			// are empty and slot 3 has a clip, level 5 plays slot 3.
			while (music == null && level > 0) {
				level--;
				music = mainBackgroundMusic[level];
          }
      }
		else if (level >= 3 && level <= 58) {
			if(AudioManager.instance != null)
				story_music_1 [level] = AudioManager.instance.audioClip [0];
			music = story_music_1 [level];
			while (music == null && level > 0) {
				level--;
				music = story_music_1 [level];
			}
		}
		PlayAudio (music);
	}

}
