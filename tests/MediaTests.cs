/*
 * Covers music, the connection check and the typewriter text. J20 loads numbered scenes, where
 * "Level n" is build index n, and follows which clip MusicManager puts on its AudioSource: from a
 * scene's AudioManager, from mainBackgroundMusic for menus, or from story_music_4 in turn. J21
 * points NetworkManager at a local HTTP server that it starts and stops, and J22 times a
 * TW_MultiStrings_Regular and its Blink.
 */
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MediaTests : GameTest
{
	[Fact]
	public void J20_Music()
	{
		Open("Start", () => { }, story: 2);
		MusicManager music = MusicManager.instance;
		AudioSource source = music.GetComponent<AudioSource>();
		AudioClip[] clips = Clips(2);
		// Level 20's scene holds an AudioManager whose clips MusicManager takes over; GetMusic(20)
		// below goes back to the first of them.
		Host.scenes["Level 20"] = () => Add<AudioManager>("Audio").audioClip = clips;
		SceneManager.LoadScene(20);
		Host.Frame();
		Assert.Same(clips[0], source.clip);
		Assert.True(source.loop && source.isPlaying && !source.mute);
		DataManager.Instance.audioOff = true;
		Host.Frame();
		Assert.True(source.mute);
		DataManager.Instance.audioOff = false;
		music.GetMusic(2);
		Assert.Same(music.mainBackgroundMusic[2], source.clip);
		music.GetMusic(20);
		Assert.Same(clips[0], source.clip);

		SceneManager.LoadScene(1);
		Host.Frame();
		Assert.Same(music.mainBackgroundMusic[1], source.clip);

		// The sequence at 60: each load plays the next clip; BGM there plays a Resources track.
		Host.scenes["Level 60"] = () => { Add<AudioManager>("Audio").audioClip = clips; Story("Title/Tune BGM 1"); };
		SceneManager.LoadScene(60);
		Host.Frame();
		Assert.Same(clips[0], source.clip);
		// A second load of the same scene moves on to that scene's next clip.
		SceneManager.LoadScene(60);
		Host.Run(1);
		Assert.Same(clips[1], source.clip);
		TextController.instance.Next();
		Assert.Equal("1", source.clip.name);
		Assert.True(source.isPlaying);
		// Once more without the scene's AudioManager, after the taken clips were cleared.
		Host.scenes.Remove("Level 60");
		SceneManager.LoadScene(60);
		Host.Frame();
		Assert.Equal("1", source.clip.name);

		Host.scenes["Level 63"] = Host.scenes["Level 20"];
		SceneManager.LoadScene(63);
		Host.Frame();
		// Level 63 uses Level 20's builder, and its second load likewise plays clips[1].
		SceneManager.LoadScene(63);
		Host.Frame();
		Assert.Same(clips[1], source.clip);
		// Level 66 has no builder, so its music comes from story_music_4, starting with the first
		// clip on the first load.
		SceneManager.LoadScene(66);
		Host.Frame();
		Assert.Same(music.story_music_4[0], source.clip);
		// As many loads as clips, then a menu: the next load starts the sequence over.
		SceneManager.LoadScene(66);
		Host.Frame();
		SceneManager.LoadScene(66);
		Host.Frame();
		SceneManager.LoadScene(1);
		Host.Frame();
		SceneManager.LoadScene(66);
		Host.Frame();
		Assert.Same(music.story_music_4[0], source.clip);
		music.UpdateMusic(2);
		Assert.Same(music.story_music_4[2], source.clip);

		music.OffAudio();
		Host.Frame();
		Assert.True(source.mute);
		music.OnAudio();
		Host.Frame();
		Assert.False(source.mute);
	}

	static HttpListener Serve(string address)
	{
		HttpListener server = new HttpListener();
		server.Prefixes.Add(address);
		server.Start();
		// Answers every request with the same two-byte body until the listener stops.
		Task.Run(async () =>
		{
			while (server.IsListening)
			{
				HttpListenerContext context = await server.GetContextAsync();
				context.Response.OutputStream.Write(new byte[] { 79, 75 });
				context.Response.Close();
			}
		});
		return server;
	}

	[Fact]
	public void J21_ConnectionCheck()
	{
		// Port 0 makes the OS choose a free port; the probe is stopped so that HttpListener can
		// take that port.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		string address = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		HttpListener server = Serve(address);
		NetworkManager network = null;
		// Host.Set gives the NetworkManager the local address in its address field.
		Open("Main", () => { Add<Canvas>("Canvas"); network = Add<NetworkManager>("Network"); Host.Set(network, "address", address); });
		Host.realTime = true;
		Host.Run(2.5f);
		Assert.True(network.IsInternetAvailable());
		Assert.Null(GameObject.Find("Canvas/Warning Canvas"));

		server.Stop();
		Host.Run(3);
		Assert.False(network.IsInternetAvailable());
		// While offline, exactly one Text exists under Canvas, the warning; once back online it is
		// gone again.
		Text[] warnings = GameObject.Find("Canvas").GetComponentsInChildren<Text>();
		Assert.Equal("Please connect to the internet", Assert.Single(warnings).text);

		server = Serve(address);
		Host.Run(2.5f);
		server.Stop();
		Assert.True(network.IsInternetAvailable());
		Assert.Empty(GameObject.Find("Canvas").GetComponentsInChildren<Text>());
	}

	[Fact]
	public void J22_Typewriter()
	{
		TW_MultiStrings_Regular typewriter = null;
		Text text = null;
		Image blink = null;
		Open("Main", () =>
		{
			Game();
			text = Add<Text>("Canvas/Typed");
			text.text = "ab\ncd efgh";
			typewriter = Add<TW_MultiStrings_Regular>("Canvas/Typed");
			// With the first string empty, the first text typed is the Text's own starting
			// content.
			typewriter.MultiStrings = new[] { "", "next" };
			blink = Add<Image>("Canvas/Blink");
			Add<Blink>("Canvas/Blink");
		});
		Host.Frame(3);
		Assert.True(blink.enabled);
		Assert.StartsWith("a", text.text);
		// Part-way through, the typed text already holds the line break.
		Assert.Contains("\n", text.text);
		Assert.NotEqual("ab\ncd efgh", text.text);
		Host.Run(1);
		Assert.Equal("ab\ncd efgh", text.text);
		Assert.False(blink.enabled);

		typewriter.NextString();
		Host.Frame(3);
		Assert.True(blink.enabled);
		// Skip finishes the string in progress, and LastString called on the last string leaves it
		// as it is.
		GameController.Instance.Skip();
		Host.Frame(4);
		Assert.Equal("next", text.text);
		Assert.False(blink.enabled);
		typewriter.LastString();
		Host.Frame(4);
		Assert.Equal("next", text.text);
	}
}
