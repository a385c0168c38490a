// Stand-in for UnityEngine.Video, the video renderer: a VideoPlayer prepares its clip a frame
// after Prepare is called, then, once played, plays for the clip's length as frames pass, with a
// texture to show.
namespace UnityEngine.Video
{
	public enum VideoSource { VideoClip }
	public enum VideoAudioOutputMode { None, AudioSource }

	public class VideoClip : Object
	{
		public double length;
	}

	public class VideoPlayer : Behaviour
	{
		VideoClip current;
		bool preparing;
		AudioSource audio;
		public bool playOnAwake = true, isLooping;
		public VideoSource source;
		public VideoAudioOutputMode audioOutputMode;
		public bool isPrepared { get; private set; }
		public bool isPlaying { get; private set; }
		public double time { get; private set; }
		public Texture texture { get; private set; }

		public VideoClip clip
		{
			get => current;
			set
			{
				current = value;
				isPrepared = isPlaying = preparing = false;
			}
		}

		public void Prepare() => preparing = true;

		public void Play()
		{
			if (!isPrepared) return;
			time = 0;
			isPlaying = true;
		}

		public void EnableAudioTrack(ushort trackIndex, bool enabled) { }

		// The sound of the video plays through this source, and ends with the video.
		public void SetTargetAudioSource(ushort trackIndex, AudioSource source) => audio = source;

		void Update()
		{
			if (preparing && current != null)
			{
				preparing = false;
				isPrepared = true;
				texture = new Texture { name = current.name };
			}
			else if (isPlaying)
			{
				time += Time.deltaTime;
				isPlaying = time < current.length || isLooping;
				if (!isPlaying && audio) audio.Pause();
			}
		}
	}
}
