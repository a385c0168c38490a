using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// Shows the story's videos and sprites for TextController, which picks them by index; Next takes
/// them off the screen before each new line. A video plays through StreamVideo on a child object.
/// </summary>
public class TextureManager : MonoBehaviour
{
    public static TextureManager instance;
    public VideoClip[] videos;
    public Sprite[] sprites;
    public RawImage videoImage;
    public Image spriteImage;
    public int vid_index;
    public int sprite_index;

    private GameObject screen;

    void Awake()
    {
        instance = this;
    }

    public void PlayVideo()
    {
        DestroyVid();
        screen = new GameObject("Video");
        screen.transform.SetParent(transform, false);
        StreamVideo video = screen.AddComponent<StreamVideo>();
        video.image = videoImage;
        video.videoToPlay = videos[vid_index];
        videoImage.enabled = true;
    }

    public void placeSprite()
    {
        spriteImage.sprite = sprites[sprite_index];
        spriteImage.enabled = true;
    }

    public void DestroyVid()
    {
        Destroy(screen);
        videoImage.texture = null;
        videoImage.enabled = false;
    }

    public void DestroySprite()
    {
        spriteImage.sprite = null;
        spriteImage.enabled = false;
    }

    public bool VideoPlaying()
    {
        VideoPlayer player = Player();
        return player != null && player.isPlaying;
    }

    // StreamVideo adds its VideoPlayer when it starts, so a video with no player yet is still
    // being prepared.
    public bool CheckPrepared()
    {
        VideoPlayer player = Player();
        return screen == null || (player != null && player.isPrepared);
    }

    VideoPlayer Player()
    {
        return screen != null ? screen.GetComponent<VideoPlayer>() : null;
    }
}
