/*
 * Checks how saved checkpoints steer loading when a story is continued, restarted, wiped or runs
 * out of life, and that this progress stays in PlayerPrefs across Host.Reset(keepPrefs: true).
 * Each step opens a fresh start scene through GameTest, calls one LevelManager or DataManager
 * method, lets a frame pass so the requested load happens, then checks the active scene and the
 * saved values.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CheckpointTests : GameTest
{
	[Fact]
	public void J04_CheckpointsContinue()
	{
		PlayerPrefsManager.SetCheckpoint(1, 7);
		Host.Reset(keepPrefs: true);
		// Every "Level n" here sits at build index n, so the saved checkpoint 7 and the expected
		// "Level 7" agree by name and by index alike.
		Host.buildList = new[] { "Start", "Main", "Story1_Main", "Story2_Main", "Level 4", "Level 5", "Level 6", "Level 7", "Chapter_1_RM" };
		LevelManager levels = null;
		Text nav = null;
		Open("Start", () =>
		{
			nav = Add<Text>("Canvas/Nav");
			nav.text = "START";
			Add<NavModal>("Canvas/Nav");
			levels = Add<LevelManager>("LevelManager");
			Add<Canvas>("Canvas/WarningCanvas");
			Add<Animator>("Canvas/WarningCanvas");
		}, story: 1);
		Assert.Equal("CONTINUE", nav.text);

		Animator warning = GameObject.Find("Canvas/WarningCanvas").GetComponent<Animator>();
		levels.ShowWarningCanvas("Story1_Main");
		Assert.True(warning.GetBool("clicked"));
		// The warning's clicked flag is cleared within 5.1 seconds, and only the second
		// ShowWarningCanvas goes on to load.
		Host.Run(5.1f);
		Assert.False(warning.GetBool("clicked"));
		levels.ShowWarningCanvas("Story1_Main");
		Host.Frame();
		Assert.Equal("Level 7", Scene);

		// Other stories load the given level, which resumes at the saved line.
		PlayerPrefsManager.SetCheckpoint(2, 2);
		// Chapter_1_RM is story 2's restart scene, so both scenes get the same reader; with
		// "Title/one/two/three", checkpoint 2 lands on "two" and the restart shows "Title".
		Host.scenes["Story2_Main"] = Host.scenes["Chapter_1_RM"] = () => { Story("Title/one/two/three"); levels = Add<LevelManager>("LevelManager"); };
		levels = Levels();
		DataManager.Instance.story_key = 2;
		levels.LoadCheckpoint("Story2_Main");
		Host.Run(1);
		Assert.Equal("Story2_Main", Scene);
		Assert.Equal("two", TextController.instance.text_placeholder.text);

		// A restart after it starts again at the title.
		levels.RestartStory(2);
		Host.Run(1);
		Assert.Equal("Title", TextController.instance.title.text);
	}

	[Fact]
	public void J04_RestartAndLife()
	{
		string[] restarts = { null, "1EscapeScene_01", "Chapter_1_RM", "Chapter_1_Exor", "Chapter_2_RM" };
		for (int story = 1; story <= 4; story++)
		{
			Levels().RestartStory(story);
			Host.Frame();
			Assert.Equal(restarts[story], Scene);
		}

		PlayerPrefsManager.SetCheckpoint(1, 9);
		LevelManager levels = Levels();
		DataManager.Instance.story_key = 1;
		levels.RestartDeleteStory(1);
		Host.Frame();
		Assert.Equal("Story1_Main", Scene);
		Assert.Equal(0, PlayerPrefsManager.GetCheckpoint(1));

		DataManager data = DataManager.Instance;
		data.OutOfLife(1);
		Host.Frame();
		Assert.Equal("Career Mode Levels Lobby", Scene);
		Assert.True(PlayerPrefsManager.IsLevellocked(1));
		PlayerPrefsManager.SetCheckpoint(2, 9);
		data.OutOfLife(2);
		Host.Frame();
		// Story 2 at checkpoint 9 leaves for build index 9, which is Chapter_1_Exor in the default
		// list.
		Assert.Equal(Host.buildList[9], Scene);

		data.curHealth = 2;
		data.AddLife(1);
		Assert.Equal(3, data.curHealth);
		data.AddLife(1);
		Assert.Equal(3, data.curHealth);
		data.IncMistakes();
		Assert.Equal(1, data.finMistakes);

		// Progress survives a restart of the game.
		Host.Reset(keepPrefs: true);
		Assert.True(PlayerPrefsManager.IsLevellocked(2));
		Assert.Equal(9, PlayerPrefsManager.GetCheckpoint(2));
	}
}
