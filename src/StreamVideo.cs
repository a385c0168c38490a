using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// Plays one assigned clip through a VideoPlayer and AudioSource that it adds at runtime, shown on
/// the given RawImage.
/// </summary>
public class StreamVideo : MonoBehaviour
{
    public RawImage image;
    public VideoClip videoToPlay;

    private VideoPlayer videoPlayer;
    private VideoSource videoSource;

    private AudioSource audioSource;
    public static StreamVideo instance;
    void Start()
    {
        instance = this;
        // Keeps the player running while the app is in the background.
        Application.runInBackground = true;
        StartCoroutine(playVideo());
    }
    IEnumerator playVideo()
    {
        videoPlayer = gameObject.AddComponent<VideoPlayer>();
        audioSource = gameObject.AddComponent<AudioSource>();
        
         
        videoPlayer.playOnAwake = true;
        videoPlayer.isLooping = false;
        audioSource.playOnAwake = false;
        // The audio waits until the video is prepared, so sound and picture start on the same
        // frame.
        audioSource.Pause();
        
        //We want to play from video clip not from url
        videoPlayer.source = VideoSource.VideoClip;

        //Set Audio Output to AudioSource
        videoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;
        
        //Assign the Audio from Video to AudioSource to be played
		videoPlayer.EnableAudioTrack(0, true);
        // The audio track has to be enabled and routed before the clip is set, so the routing is
        // in place when preparation starts.
        videoPlayer.SetTargetAudioSource(0, audioSource);

        //Assign the Video Clip to an ImageSource
        videoPlayer.clip = videoToPlay;
        videoPlayer.Prepare();

        // The image stays black until the first frame is ready.
        while (!videoPlayer.isPrepared)
        {
            image.color = Color.black;
            yield return null;

            Debug.Log("Preparing video");
        }

        Debug.Log("Done Preparing Video");
        image.color = Color.white;

        //Assign the Texture from Video to RawImage to be displayed
        image.texture = videoPlayer.texture;
        // Play Video
        videoPlayer.Play();


        // Play Sound

        audioSource.Play();
        Debug.Log("Playing Video");

        while (videoPlayer.isPlaying)
        {
            Debug.LogWarning("Video Time: " + Mathf.FloorToInt((float)videoPlayer.time));
            yield return null;
        }

        Debug.Log("Done Playing Video");
    }

    void VideoPlayer_loopPointReached(VideoPlayer source)
    {
        

    }

	void Update(){
	}

}
