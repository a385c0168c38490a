using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoryTests : GameTest
{
	static bool NextShown => GameObject.Find("Canvas/Next").GetComponent<Image>().enabled;

	[Fact]
	public void J05_ReadingAStory()
	{
		TextController story = null;
		// Lines are split on "/". The first entry is the title, and the title alone leaves the
		// text empty.
		Open("Story1_Main", () => story = Story("The Title/First line/Second line"));
		Image blink = GameObject.Find("Canvas/Blink").GetComponent<Image>();
		story.SkipTyping();
		Host.Run(1);
		Assert.Equal("The Title", story.title.text);
		Assert.Equal("", story.text_placeholder.text);

		story.Next();
		// Two frames in, typing has reached at least "Fi". Next stays hidden and inactive while
		// text types.
		Host.Frame(2);
		Assert.Equal("", story.title.text);
		Assert.StartsWith("Fi", story.text_placeholder.text);
		Assert.True(story.TextTyping());
		Assert.True(blink.enabled);
		Assert.False(NextShown);
		Assert.False(story.next.interactable);
		Host.Run(1);
		Assert.Equal("First line", story.text_placeholder.text);
		Assert.False(blink.enabled);
		Assert.True(NextShown);
		Assert.Equal("Next", story.next.GetComponentInChildren<Text>().text);

		Host.Click(story.next.gameObject, story.Next);
		Host.Frame();
		// SkipTyping after a click completes the line within two frames.
		story.SkipTyping();
		Host.Frame(2);
		Assert.Equal("Second line", story.text_placeholder.text);
		Assert.True(NextShown);
	}

	[Fact]
	public void J06_StoryKeywords()
	{
		// A keyword and everything after it are removed from the text, leaving the words before it
		// and one trailing space.
		Assert.Equal("Music ", Read("Music BGM 2 ON").text_placeholder.text);
		Assert.False(DataManager.Instance.audioOff);
		Assert.Equal("Quiet ", Read("Quiet BGM NO").text_placeholder.text);
		Assert.True(DataManager.Instance.audioOff);

		Assert.Equal("Ad ", Read("Ad ADS").text_placeholder.text);
		Assert.Contains("Ad shown: Finished", Host.log);

		TextController story = Read("Locked LOCK");
		Assert.Equal("Locked ", story.text_placeholder.text);
		Assert.True(story.lockCanvas.enabled);
		story.OpenBuyCanvas();
		Assert.False(story.lockCanvas.enabled);
		Assert.True(story.buyCanvas.enabled);

		story = Read("Bang SFX 2");
		Assert.Equal("Bang ", story.text_placeholder.text);
		// SFX numbers count from 1, so SFX 2 plays entry 1 of soundEffect_3.
		Assert.Same(MusicManager.instance.soundEffect_3[1], story.sfxAudioSource.clip);
		Assert.True(story.sfxAudioSource.isPlaying);
		Assert.Null(Read("Hush STOP_SF").sfxAudioSource.clip);

		Assert.Equal("Saved ", Read("Saved CHECKPOINT").text_placeholder.text);
		Assert.Equal(1, PlayerPrefsManager.GetCheckpoint(1));

		Read("Careful Warning");
		Assert.Equal("Following scenes maybe disturbing, lowered volume is adviced.", GameObject.Find("Canvas/WarningCanvas/Panel/Content").GetComponent<Text>().text);
		Assert.True(GameObject.Find("Canvas/WarningCanvas").GetComponent<Animator>().GetBool("clicked"));

		Read("Look BOARD");
		Assert.Equal("Board", Scene);
		Read("Open KEY");
		Assert.Equal("KeyLock", Scene);
		// ANSWER_ switches scene only in story 3. In other stories it is just removed from the
		// text.
		Read("Answer ANSWER_", story: 3);
		Assert.Equal("Answer_Scene", Scene);
		Read("The end END", story: 2);
		Assert.Equal("Story Lobby", Scene);
		// END completes the story, returns to the lobby and resets story_index to 0.
		Assert.True(PlayerPrefsManager.IsStoryComplete(2));
		Assert.Equal(0, DataManager.Instance.story_index);
	}

	[Fact]
	public void J06_OwnedStoryPackShowsNoAdOrLock()
	{
		PlayerPrefsManager.SetChapterStoryPack();
		// With the chapter story pack owned, LOCK and ADS have no effect.
		Assert.False(Read("Locked LOCK ADS").lockCanvas.enabled);
		Assert.DoesNotContain("Ad shown: Finished", Host.log);
		// Other stories than 3 only lose the keyword.
		Read("Answer ANSWER_", story: 1);
		Assert.Equal("Story1_Main", Scene);
	}

	[Fact]
	public void J07_Decisions()
	{
		TextController story = Read("Which way DECISION 1");
		// A decision line hides Next until a choice is made. Each choice loads its own named scene
		// and resets story_index to 0.
		Assert.True(story.decScene);
		Assert.True(GameObject.Find("Canvas/Decision Canvas").GetComponent<Canvas>().enabled);
		Assert.False(NextShown);
		Host.Click(GameObject.Find("Canvas/Decision Canvas/Panel/Dec1"));
		Host.Frame();
		Assert.Equal("library", Scene);
		Assert.Equal(0, DataManager.Instance.story_index);

		Read("Which way DECISION 1");
		Host.Click(GameObject.Find("Canvas/Decision Canvas/Panel/Dec2"));
		Host.Frame();
		Assert.Equal("there", Scene);
		Read("Closer DECISION 2");
		Host.Click(GameObject.Find("Canvas/Decision Canvas/Panel/Dec1"));
		Host.Frame();
		Assert.Equal("pull closer", Scene);
		Read("Closer DECISION 2");
		Host.Click(GameObject.Find("Canvas/Decision Canvas/Panel/Dec2"));
		Host.Frame();
		Assert.Equal("smell her neck", Scene);
	}

	[Fact]
	public void J08_StoryMedia()
	{
		TextController story = null;
		Open("Story1_Main", () => story = Story("Title/A door IMAGE 2/VIDEO 1/Plain words"));
		TextureManager textures = TextureManager.instance;
		Host.Run(1);
		story.Next();
		Host.Run(1);
		// IMAGE numbers count from 1, so IMAGE 2 shows sprites[1].
		Assert.Same(textures.sprites[1], textures.spriteImage.sprite);
		Assert.True(textures.spriteImage.enabled);

		// A line with only a video: Next stays hidden while it is prepared and while it plays.
		story.Next();
		Assert.Null(textures.spriteImage.sprite);
		Host.Frame();
		Assert.False(NextShown);
		Host.Frame();
		// The video image appears on the second frame, after preparation.
		Assert.True(textures.videoImage.enabled);
		Host.Run(0.5f);
		Assert.True(textures.VideoPlaying());
		Assert.False(NextShown);
		Assert.Equal("film", textures.videoImage.texture.name);
		Assert.Equal(Color.white, textures.videoImage.color);
		Assert.True(textures.GetComponentInChildren<AudioSource>().isPlaying);
		Host.Run(0.6f);
		// The clip plays at 0.5 seconds and has ended by 1.1 seconds, and only then does Next
		// appear.
		Assert.False(textures.VideoPlaying());
		Assert.True(NextShown);

		story.Next();
		// Moving on from a video hides its image and clears its texture.
		Assert.False(textures.videoImage.enabled);
		Assert.Null(textures.videoImage.texture);
		Host.Frame();
		Assert.False(textures.VideoPlaying());
		Assert.True(textures.CheckPrepared());
	}
}
