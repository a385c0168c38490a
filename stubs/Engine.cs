// Stand-in for the rest of UnityEngine that the game calls: values, time, logging, input,
// PlayerPrefs (kept in a file), Resources (the game's Resources folder), WWW (a real HTTP GET),
// assets, audio, Canvas and Animator. Written from the game's calls, not from Unity's source.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color black => new Color(0, 0, 0);
		public static Color white => new Color(1, 1, 1);
		public static Color gray => new Color(0.5f, 0.5f, 0.5f);
		public static Color red => new Color(1, 0, 0);
	}

	public enum TextAnchor { UpperLeft, MiddleCenter }
	public enum RenderMode { ScreenSpaceOverlay }

	public static class Mathf
	{
		public static float PingPong(float t, float length)
		{
			float r = t % (2 * length);
			return r <= length ? r : 2 * length - r;
		}
		public static int FloorToInt(float f) => (int)Math.Floor(f);
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
		public static float timeSinceLevelLoad => time - Host.levelLoadTime;
	}

	public static class Debug
	{
		public static void Log(object message) => Host.Write("", message);
		public static void LogWarning(object message) => Host.Write("Warning: ", message);
		public static void LogError(object message) => Host.Write("Error: ", message);
	}

	public static class Application
	{
		public static bool runInBackground;
		public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
		public static void Quit() => Debug.Log("Application.Quit");
	}

	public static class Input
	{
		internal static readonly HashSet<int> down = new HashSet<int>();
		public static bool GetMouseButtonDown(int button) => down.Contains(button);
	}

	public static class Resources
	{
		// The game's Resources folder, copied beside the build, holds its music tracks.
		public static Object Load(string path)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			return file == null ? null : new AudioClip { name = Path.GetFileName(path) };
		}

		public static Object GetBuiltinResource(Type type, string path)
		{
			Object resource = (Object)Activator.CreateInstance(type);
			resource.name = path;
			return resource;
		}
	}

	// Saved in a file beside the build, so that the next start of the game finds them.
	public static class PlayerPrefs
	{
		internal static string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		internal static Dictionary<string, string> values = Load();

		internal static Dictionary<string, string> Load() =>
			File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();

		static void Set(string key, string value)
		{
			if (values.TryGetValue(key, out string old) && old == value) return;
			values[key] = value;
			File.WriteAllLines(file, values.Select(p => p.Key + "\t" + p.Value));
		}

		public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
		public static int GetInt(string key) => values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : 0;
		public static void SetFloat(string key, float value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));
		public static float GetFloat(string key) => values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0f;

		public static void DeleteKey(string key)
		{
			if (values.Remove(key)) File.WriteAllLines(file, values.Select(p => p.Key + "\t" + p.Value));
		}

		public static void DeleteAll()
		{
			values.Clear();
			File.Delete(file);
		}
	}

	// A real HTTP GET of the address: done once the answer or the failure has come.
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
		readonly Task<byte[]> request;

		public WWW(string url)
		{
			request = Task.Run(async () => await (await client.GetAsync(url)).Content.ReadAsByteArrayAsync());
		}

		public bool isDone => request.IsCompleted;
		public int bytesDownloaded => request.IsCompletedSuccessfully ? request.Result.Length : 0;
	}

	public class AudioClip : Object { }
	public class Sprite : Object { }
	public class Texture : Object { }
	public class Font : Object { }

	public class TextAsset : Object
	{
		public string text { get; }
		public TextAsset(string text) { this.text = text; }
	}

	public class AudioSource : Behaviour
	{
		AudioClip current;
		public bool loop, mute, playOnAwake = true;
		public bool isPlaying { get; private set; }

		// A new clip stops the one that was playing.
		public AudioClip clip
		{
			get => current;
			set { current = value; isPlaying = false; }
		}

		public void Play() => isPlaying = true;
		public void Pause() => isPlaying = false;
	}

	public class Canvas : Behaviour
	{
		public RenderMode renderMode;
	}

	public class CanvasRenderer : Component { }

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
	}
}
