/*
 * Checks the start scene's defaults and singletons, LevelManager's ways of changing scene, and the
 * locks on the story level buttons. Each test builds its scenes with Host.scenes or GameTest's
 * Open, then advances frames or time before reading the active scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StartAndLevelTests : GameTest
{
	[Fact]
	public void J01_Start()
	{
		PlayerPrefsManager.SetLife(2);
		Host.scenes["Start"] = () =>
		{
			GameObject managers = new GameObject("Managers");
			managers.AddComponent<DefaultValuesManager>();
			Managers(managers);
			managers.AddComponent<StartupManager>();
		};
		Host.Start();
		Host.Frame();
		Assert.Equal("Start", Scene);
		Host.Frame();
		Assert.Equal("Main", Scene);
		// With no saved answers or hints the defaults are 1 and 3, while health comes from the
		// saved life of 2.
		Assert.Equal(1, PlayerPrefsManager.GetAnswersAvail());
		Assert.Equal(3, PlayerPrefsManager.GetHint());
		Assert.Equal(2, DataManager.Instance.curHealth);
		DataManager.Instance.curHints = 5;
		// The change to curHints reaches PlayerPrefs after one frame.
		Host.Frame();
		Assert.Equal(5, PlayerPrefsManager.GetHint());

		// The first scene again: its copies destroy themselves, so its StartupManager never runs.
		DataManager data = DataManager.Instance;
		Answers answers = Answers.Instance;
		MusicManager music = MusicManager.instance;
		SceneManager.LoadScene("Start");
		// Five frames would give StartupManager time to leave, yet the scene stays Start.
		Host.Frame(5);
		Assert.Equal("Start", Scene);
		Assert.Same(data, DataManager.Instance);
		Assert.Same(answers, Answers.Instance);
		Assert.Same(music, MusicManager.instance);
	}

	[Fact]
	public void J02_SceneNavigation()
	{
		LevelManager levels = null;
		Open("Start", () =>
		{
			levels = Add<LevelManager>("LevelManager");
			levels.autoLoadNextLevelAfter = 1;
			levels.loadingText = Add<Text>("Canvas/Loading");
			levels.loadingText.enabled = false;
		});
		// With autoLoadNextLevelAfter set to 1, Start still shows at 0.9 seconds and Main by 1.1,
		// with the loading text shown at less than full alpha.
		Host.Run(0.9f);
		Assert.Equal("Start", Scene);
		Host.Run(0.2f);
		Assert.Equal("Main", Scene);
		Assert.True(levels.loadingText.enabled);
		Assert.NotEqual(1f, levels.loadingText.color.a);

		levels = Levels();
		// A jump of 3 from build index 0, Start, loads index 3, Story Lobby.
		levels.autoLoadBuildJump = 3;
		levels.LoadNextLevel();
		Host.Frame();
		Assert.Equal("Story Lobby", Scene);

		levels = Levels();
		levels.LoadLobby("Story Lobby");
		Host.Frame();
		Assert.Equal("Story Lobby", Scene);
		// Loading a lobby also switches the music to mainBackgroundMusic[2].
		Assert.Same(MusicManager.instance.mainBackgroundMusic[2], MusicManager.instance.GetComponent<AudioSource>().clip);

		Levels().LoadLevel("Board");
		Host.Frame();
		Assert.Equal("Board", Scene);
		Levels().LoadLevelAsync("KeyLock");
		Host.Frame();
		Assert.Equal("KeyLock", Scene);
		levels = Levels();
		levels.loadingText = Add<Text>("Canvas/Loading");
		levels.LoadStart("library");
		// LoadStart needs two frames before library is active.
		Host.Frame(2);
		Assert.Equal("library", Scene);

		levels.GoToWebsite();
		levels.QuitRequest();
		Assert.Contains("OpenURL fb://page/000000000000000", Host.log);
		Assert.Contains("Application.Quit", Host.log);
	}

	[Fact]
	public void J03_StoryLevelsAndLocks()
	{
		PlayerPrefsManager.SetStoryComplete(1);
		LevelManager levels = null;
		// Indexed by level number, so slot 0 stays unused.
		LevelModal[] modals = new LevelModal[4];
		Sprite locked = new Sprite(), complete = new Sprite();
		Open("Start", () =>
		{
			levels = Add<LevelManager>("LevelManager");
			levels.warning_placeholder = Add<Canvas>("Canvas/Warning");
			levels.warning_placeholder.enabled = false;
			for (int level = 1; level <= 3; level++)
			{
				modals[level] = Add<LevelModal>("Canvas/Level" + level);
				Add<Button>("Canvas/Level" + level);
				Add<Image>("Canvas/Level" + level);
				modals[level].placeholder = Add<Image>("Canvas/Level" + level + "/Lock");
				modals[level].Level = level;
				modals[level].lockSprite = locked;
				modals[level].compSprite = complete;
			}
		});
		Host.Frame();
		// Story 1 is complete: it shows so, and unlocks level 3; level 2 stays locked.
		Assert.Same(complete, modals[1].GetComponent<Image>().sprite);
		Assert.True(modals[3].GetComponent<Button>().interactable);
		Assert.False(modals[3].placeholder.enabled);
		Assert.False(modals[2].GetComponent<Button>().interactable);
		Assert.Same(locked, modals[2].placeholder.sprite);

		// The locked level's button can't be pressed, and loading it shows the warning instead.
		Host.Click(modals[2].gameObject, () => levels.LoadStoryLevel(3));
		// This call comes straight from code rather than through the button, so only the lock
		// check stops it.
		levels.LoadStoryLevel(2);
		Host.Frame();
		Assert.Equal("Start", Scene);
		Assert.True(levels.warning_placeholder.enabled);
		Host.Run(3.1f);
		Assert.False(levels.warning_placeholder.enabled);

		// Level 3, unlocked by the completed story 1, loads Story3_Main.
		Host.Click(modals[3].gameObject, () => levels.LoadStoryLevel(3));
		Host.Frame();
		Assert.Equal("Story3_Main", Scene);
	}
}
