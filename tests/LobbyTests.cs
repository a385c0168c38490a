/*
 * Drives UIManager's lobby, panel, multiple-choice, name and keypad screens. Lobby builds a story
 * scene through GameTest.Game, marks the UIManager as a lobby and adds the Continue and Restart
 * buttons plus two chapter toggles, each with the animator, background and label that UIManager
 * reads. Host.Click stands in for a press on an object and runs the given handler; Host.Frame or
 * Host.Run then lets any requested load or timed change happen before the scene and PlayerPrefs
 * are checked.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LobbyTests : GameTest
{
	static UIManager Lobby(string scene = "Story Lobby", int story = 1)
	{
		UIManager ui = null;
		Open(scene, () =>
		{
			Game(story);
			ui = Add<UIManager>("UIManager");
			ui.lobby = true;
			ui.cont = Add<Button>("Canvas/Continue");
			ui.restart = Add<Button>("Canvas/Restart");
			foreach (string chapter in new[] { "Canvas/Chapter1", "Canvas/Chapter2" })
			{
				Add<Toggle>(chapter);
				Add<Animator>(chapter);
				Add<Image>(chapter + "/Background");
				Add<Text>(chapter + "/Label");
			}
			Add<Canvas>("Canvas/ReleaseCanvas");
			Add<Animator>("Canvas/ReleaseCanvas");
		}, story);
		return ui;
	}

	static T Get<T>(string path) => GameObject.Find(path).GetComponent<T>();

	[Fact]
	public void J15_StoryLobby()
	{
		UIManager ui = Lobby();
		Assert.True(Get<Toggle>("Canvas/Chapter1").interactable);
		Assert.False(Get<Toggle>("Canvas/Chapter2").interactable);
		Assert.False(ui.cont.interactable || ui.restart.interactable);

		GameObject chapter = GameObject.Find("Canvas/Chapter1");
		Host.Click(chapter, () => ui.ChapterPressed("Chapter_1_RM"));
		Host.Frame();
		Assert.True(ui.cont.interactable && ui.restart.interactable);
		Assert.True(Get<Animator>("Canvas/Chapter1").GetBool("chap1done"));
		Assert.Equal(Color.gray, Get<Image>("Canvas/Chapter1/Background").color);
		// Pressing the same chapter again unselects it, which takes Continue away; a third press
		// below selects it again, so BeginStory has a chapter to load.
		Host.Click(chapter, () => ui.ChapterPressed("Chapter_1_RM"));
		Host.Frame();
		Assert.False(ui.cont.interactable);
		Host.Click(chapter, () => ui.ChapterPressed("Chapter_1_RM"));
		ui.BeginStory();
		Host.Frame();
		Assert.Equal("Chapter_1_RM", Scene);

		ui = Lobby();
		// The handler names Chapter_2_RM although the press is on the Chapter1 toggle;
		// RestartStory loads the scene that the handler gave.
		Host.Click(GameObject.Find("Canvas/Chapter1"), () => ui.ChapterPressed("Chapter_2_RM"));
		ui.RestartStory();
		Host.Frame();
		Assert.Equal("Chapter_2_RM", Scene);

		// NextChapter marks story 1 complete at once and loads story 2 from its first index.
		Lobby().NextChapter();
		Assert.True(PlayerPrefsManager.IsStoryComplete(1));
		Host.Frame();
		Assert.Equal("Story2_Main", Scene);
		Assert.Equal(0, DataManager.Instance.story_index);
	}

	[Fact]
	public void J15_CompleteStoryAndBook()
	{
		PlayerPrefsManager.SetStoryComplete(1);
		Lobby();
		Assert.False(Get<Toggle>("Canvas/Chapter1").interactable);
		Assert.True(Get<Animator>("Canvas/Chapter2").GetBool("chap1done"));

		// A complete book: chapter 1 opens again, and in the lobby level 3 unlocks with its release.
		for (int story = 2; story <= 4; story++) PlayerPrefsManager.SetStoryComplete(story);
		PlayerPrefsManager.LockLevel(3);
		Lobby();
		Assert.True(Get<Toggle>("Canvas/Chapter1").interactable);
		Assert.False(PlayerPrefsManager.IsLevellocked(3));
		Assert.True(Get<Animator>("Canvas/ReleaseCanvas").GetBool("clicked"));
		Host.Run(10.1f);
		Assert.False(Get<Animator>("Canvas/ReleaseCanvas").GetBool("clicked"));

		PlayerPrefsManager.LockLevel(3);
		// The same lock opened under the scene name Story1_Main stays in place, although the
		// helper still sets lobby, so the unlock follows the scene name.
		Lobby("Story1_Main");
		Assert.True(PlayerPrefsManager.IsLevellocked(3));
	}

	[Fact]
	public void J16_StoryPanels()
	{
		UIManager ui = Lobby();
		Image[] panels = new Image[10];
		for (int n = 1; n <= 9; n++)
		{
			panels[n] = Add<Image>("Canvas/Panels/Panel" + n);
			Add<Animator>("Canvas/Panels/Panel" + n);
			// panel_1 to panel_9 and OpenPanel1 to OpenPanel9 are public, so reflection reaches
			// each of them by its number.
			typeof(UIManager).GetField("panel_" + n).SetValue(ui, panels[n]);
		}
		for (int n = 1; n <= 9; n++)
		{
			typeof(UIManager).GetMethod("OpenPanel" + n).Invoke(ui, null);
			Assert.True(panels[n].GetComponent<Animator>().GetBool("clicked"));
			// Sibling index 8 is the last among the nine panels, so the opened panel is drawn
			// above the rest.
			Assert.Equal(8, panels[n].transform.GetSiblingIndex());
		}
		// ClosePanel closes only the most recently opened panel: 9 closes and 8 stays open.
		ui.ClosePanel();
		Assert.False(panels[9].GetComponent<Animator>().GetBool("clicked"));
		Assert.True(panels[8].GetComponent<Animator>().GetBool("clicked"));

		// The general OpenPanel acts on the clicked object, here panel 2, and ClosePanel then
		// closes that one.
		Host.Click(panels[2].gameObject, ui.OpenPanel);
		Assert.Equal(8, panels[2].transform.GetSiblingIndex());
		ui.ClosePanel();
		Assert.False(panels[2].GetComponent<Animator>().GetBool("clicked"));
	}

	[Fact]
	public void J17_MultipleChoice()
	{
		UIManager ui = null;
		Open("Story1_Main", () => { Game(2); Story("Title/one/two"); ui = Add<UIManager>("UIManager"); }, 2);
		GameObject[] choices = new GameObject[2];
		string[] labels = { "Mary Anne", "Elizabeth Magdalene Rothschild" };
		for (int n = 0; n < 2; n++)
		{
			choices[n] = Add<Toggle>("Canvas/Choices/" + n).gameObject;
			Add<Image>("Canvas/Choices/" + n + "/Box");
			Add<Text>("Canvas/Choices/" + n + "/Label").text = labels[n];
		}
		Text tag = Get<Text>("Canvas/Tag");
		tag.enabled = false;
		// Mary Anne is the wrong pick: the tag shows, the toggle is cleared, an ad runs and the
		// scene stays.
		Host.Click(choices[0], ui.ResolveAnswer);
		Assert.True(tag.enabled);
		Assert.False(choices[0].GetComponent<Toggle>().isOn);
		Assert.Contains("Ad shown: Finished", Host.log);
		Host.Frame();
		Assert.Equal("Story1_Main", Scene);

		// The other name advances story 2 to index 1, saves checkpoint 1 and loads Chapter_1_Exor.
		Host.Click(choices[1], ui.ResolveAnswer);
		Assert.Equal(1, DataManager.Instance.story_index);
		Assert.Equal(1, PlayerPrefsManager.GetCheckpoint(2));
		Host.Frame();
		Assert.Equal("Chapter_1_Exor", Scene);
	}

	[Fact]
	public void J18_NameSubmission()
	{
		UIManager ui = Lobby("Story1_Main", 2);
		Add<Animator>("Canvas/Background");
		foreach (string result in new[] { "Canvas/Confirm", "Canvas/Invalid" })
		{
			Add<Canvas>(result).enabled = false;
			Add<Image>(result + "/Frame");
			Add<Image>(result + "/Card");
			Add<Text>(result + "/Card/Name");
		}
		Add<Text>("Canvas/Cover/Name").text = "Mary";
		GameObject submit = Add<Button>("Canvas/Cover/Submit").gameObject;
		// A short name gives the invalid card holding the typed name; the long one below gives the
		// confirm card and starts the background animation.
		Host.Click(submit, ui.Submit);
		Assert.True(Get<Canvas>("Canvas/Invalid").enabled);
		Assert.Equal("Mary", Get<Text>("Canvas/Invalid/Card/Name").text);
		ui.closeInvalidPanel();
		Assert.False(Get<Canvas>("Canvas/Invalid").enabled);
		ui.toggleInvalidPanel();
		Assert.True(Get<Canvas>("Canvas/Invalid").enabled);

		Get<Text>("Canvas/Cover/Name").text = "Elizabeth Magdalene Rothschild";
		Host.Click(submit, ui.Submit);
		Assert.True(Get<Canvas>("Canvas/Confirm").enabled);
		Assert.Equal("Elizabeth Magdalene Rothschild", Get<Text>("Canvas/Confirm/Card/Name").text);
		Assert.True(Get<Animator>("Canvas/Background").GetBool("clicked"));
	}

	[Fact]
	public void J19_Keypad()
	{
		for (int story = 1; story <= 3; story++) PlayerPrefsManager.SetStoryComplete(story);
		Keypad();
		UIManager ui = UIManager.instance;
		Text screen = Get<Text>("Canvas/Screen/Panel/Text");
		// Six keys fill the screen; about a second later a wrong entry shows Invalid, and a second
		// after that the screen clears.
		foreach (char key in "123456") ui.getKey(key.ToString());
		Assert.Equal("123456", screen.text);
		Host.Run(1.1f);
		Assert.Equal("Invalid", screen.text);
		Host.Run(1.1f);
		Assert.Equal("", screen.text);

		// Seven keys are pressed but six are shown, because the seventh is dropped; this entry is
		// accepted, which completes story 4 and returns to the lobby.
		foreach (char key in "2466067") ui.getKey(key.ToString());
		Assert.Equal("246606", screen.text);
		Host.Run(1.1f);
		Assert.True(PlayerPrefsManager.IsStoryComplete(4));
		Assert.Equal("Story Lobby", Scene);

		// With the book complete, a scene without chapter toggles still takes keys.
		Keypad();
		UIManager.instance.getKey("2");
		Assert.Equal("2", Get<Text>("Canvas/Screen/Panel/Text").text);
	}
}
