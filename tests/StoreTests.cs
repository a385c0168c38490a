/*
 * Tests the in-game store: typed answers, hints, free answers, the answer pack, store menus and
 * rewarded ads, each through a GameController returned by Store. Every test opens "Story1_Main"
 * for a chosen story and answer key, usually after setting PlayerPrefs through PlayerPrefsManager.
 * Time moves on with Host.Frame and Host.Run, so timed UI can be checked both while shown and
 * after it hides. Counts and flags live in DataManager.Instance, PlayerPrefs and singletons such
 * as UIManager, IAPModal and AdManager, so the order of setup calls inside a test matters.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class StoreTests : GameTest
{
	/// <summary>
	/// GameObject.Find returns null for a missing or inactive object, so a wrong path throws here
	/// instead of failing an assert.
	/// </summary>
	static Text Find(string path) => GameObject.Find(path).GetComponent<Text>();

	/// <summary>
	/// The defaults, story 1 and answer key 0, give the question whose answer is "widow". game is
	/// set only inside the callback given to Open, so null comes back if Open has not run it before
	/// returning.
	/// </summary>
	static GameController Store(int story = 1, int answerKey = 0)
	{
		GameController game = null;
		Open("Story1_Main", () => game = Game(story, answerKey));
		return game;
	}

	[Fact]
	public void J09_TypedAnswer()
	{
		GameController game = Store();
		game.inputField.text = "widow";
		// "WiDoW" still solves the question, so the comparison ignores case, and the input field
		// is cleared.
		game.GetInput("WiDoW");
		Assert.Equal("", game.inputField.text);
		// The scene changes only after a frame, and solving story 1 stores checkpoint 5.
		Host.Frame();
		Assert.Equal("Story2_Main", Scene);
		Assert.Equal(5, PlayerPrefsManager.GetCheckpoint(1));

		// A fresh store reopens story 1 for a wrong try. It counts one finMistakes and shows a tag
		// that hides within 3.1 seconds while the scene stays put.
		game = Store();
		game.GetInput("window");
		Text tag = Find("Canvas/Tag");
		Assert.Equal("Answer Incorrect", tag.text);
		Assert.True(tag.enabled);
		Assert.Equal(1, DataManager.Instance.finMistakes);
		Host.Run(3.1f);
		Assert.False(tag.enabled);
		Assert.Equal("Story1_Main", Scene);
	}

	[Fact]
	public void J10_Hints()
	{
		// One stored hint, and key 1 has a sprite hint, so the image shows spriteHints[1].
		PlayerPrefsManager.SetHint(1);
		GameController game = Store(1, 1);
		Assert.Equal("1", Find("Canvas/Hint").text);
		game.ToggleHintCanvas();
		Assert.Equal("Use Hint", Find("Canvas/GetHint Canvas/Panel/UseHint/Text").text);
		Assert.True(game.getHintCanvas.enabled);

		// Spending the last hint drops curHints to 0. After a frame both hint buttons stop taking
		// clicks, and the menu button works again once the hint canvas hides within 7.1 seconds.
		game.UseHint();
		Assert.Equal(0, DataManager.Instance.curHints);
		Assert.True(game.hintCanvas.enabled);
		Assert.False(game.getHintCanvas.enabled);
		Assert.Same(Hints.Instance.spriteHints[1], game.hintCanvas.GetComponentInChildren<Image>().sprite);
		Host.Frame();
		Assert.False(GameObject.Find("Canvas/MenuCanvas/Menu/Hint Button").GetComponent<Button>().interactable);
		Assert.False(GameObject.Find("Canvas/Hint Button").GetComponent<Button>().interactable);
		Assert.Equal("0", Find("Canvas/Hint").text);
		Host.Run(7.1f);
		Assert.False(game.hintCanvas.enabled);
		Assert.True(GameObject.Find("Canvas/MenuCanvas/Menu/Hint Button").GetComponent<Button>().interactable);

		// None left: the offer of more hints.
		game.ToggleHintCanvas();
		Assert.Equal("Get More Hints", Find("Canvas/GetHint Canvas/Panel/UseHint/Text").text);
		game.UseHint();
		Assert.True(game.getMoreHintCanvas.enabled);
	}

	[Fact]
	public void J10_OneHintPerQuestionAndTextHints()
	{
		// Key 2 has a text hint. A second UseHint on the same question spends nothing, so curHints
		// stays at 2 of the 3.
		PlayerPrefsManager.SetHint(3);
		GameController game = Store(1, 2);
		game.UseHint();
		Assert.Equal("three numbers combining the age of dad and the age of son summing up to 66", game.hintCanvas.GetComponentInChildren<Text>().text);
		game.CloseHintPanel();
		Assert.False(game.hintCanvas.enabled);
		game.UseHint();
		Assert.Equal(2, DataManager.Instance.curHints);
		Assert.Equal("No more available hints for this question", Find("Canvas/Tag").text);

		// Story 4's one hint, after a key has moved the position on.
		game = Keypad();
		UIManager.instance.getKey("2");
		game.UseHint();
		Assert.StartsWith("Thomas have seen Elizabeth", game.hintCanvas.GetComponentInChildren<Text>().text);
	}

	[Fact]
	public void J11_FreeAnswers()
	{
		PlayerPrefsManager.SetAnswersAvail(1);
		GameController game = Store(1, 1);
		game.ToggleGetAnswerCanvas();
		Assert.Equal("Use Free Answer", Find("Canvas/GetAnswerCanvas/Panel/UseFree/Text").text);
		Assert.True(game.getAnsCanvas.enabled && game.answerPackCanvas.enabled);

		// Spending the single free answer shows "piano" and disables UseFree after a frame. The
		// placeholder hides within 3.1 seconds.
		game.UseAnswers();
		Assert.Equal(0, DataManager.Instance.curAnswers);
		Assert.True(game.answerPlaceHolder.enabled);
		Assert.Equal("piano", game.answerPlaceHolder.GetComponentInChildren<Text>().text);
		Assert.False(game.getAnsCanvas.enabled);
		Host.Frame();
		Assert.False(GameObject.Find("Canvas/GetAnswerCanvas/Panel/UseFree").GetComponent<Button>().interactable);
		Host.Run(3.1f);
		Assert.False(game.answerPlaceHolder.enabled);

		// None left: the offer of more answers.
		game.ToggleGetAnswerCanvas();
		Assert.Equal("Get Free Answer", Find("Canvas/GetAnswerCanvas/Panel/UseFree/Text").text);
		game.UseAnswers();
		Assert.True(game.getMoreAnswerCanvas.enabled);

		// The answer panel still opens with no answers left.
		game.OpenAnsPanel();
		Assert.True(game.ansCanvas.enabled);

		// Story 4 types the digit of the keypad's position and marks that position used.
		PlayerPrefsManager.SetAnswersAvail(3);
		// Worked trace: UseAnswers types "2" at position 0, key "4" fills position 1, and
		// UseAnswers types "6" at position 2, giving "246". Only positions 0 and 2 are marked
		// used.
		game = Keypad();
		game.UseAnswers();
		UIManager.instance.getKey("4");
		game.UseAnswers();
		Assert.Equal("246", Find("Canvas/Screen/Panel/Text").text);
		Assert.True(PlayerPrefsManager.GetUsedAnswer(4, 0) && PlayerPrefsManager.GetUsedAnswer(4, 2));
		Assert.False(PlayerPrefsManager.GetUsedAnswer(4, 1) || PlayerPrefsManager.GetUsedAnswer(4, 3));

		// After a wrong pin the keypad starts over at its first position.
		for (int i = 0; i < 3; i++) UIManager.instance.getKey("1");
		Host.Run(2.1f);
		game.UseAnswers();
		Assert.Equal("2", Find("Canvas/Screen/Panel/Text").text);
	}

	[Fact]
	public void J11_AnswerPackIsFree()
	{
		// With the pack, key 3 shows "doll" but spends no answer and marks nothing used.
		PlayerPrefsManager.SetAnswerPack();
		GameController game = Store(1, 3);
		game.UseAnswers();
		Assert.Equal("doll", game.answerPlaceHolder.GetComponentInChildren<Text>().text);
		Assert.Equal(0, DataManager.Instance.curAnswers);
		Assert.False(PlayerPrefsManager.GetUsedAnswer(1, 3));
	}

	[Fact]
	public void J12_StoreMenu()
	{
		GameController game = Store();
		// When story 1 is not complete, OpenStore shows only storeCanvas. ToggleMenu then closes
		// it and backToStore.
		game.OpenStore();
		Assert.False(game.menuCanvas.enabled);
		Assert.True(game.backToStore.enabled);
		Assert.True(game.storeCanvas.enabled);
		Assert.False(game.storyCompStore.enabled);
		game.ToggleMenu();
		Assert.False(game.storeCanvas.enabled);
		Assert.False(game.backToStore.enabled);
		// Forced on so that DisableStore is checked alone.
		game.storeCanvas.enabled = true;
		game.DisableStore();
		Assert.False(game.storeCanvas.enabled);
		game.ToggleStoryCompleteCanvas();
		Assert.True(game.storyCompStore.enabled && game.getEndingCanvas.enabled);

		// GetMore sets storeOpen, and its panel is still shown one frame later.
		IAPModal.instance.GetMore();
		Assert.True(IAPModal.instance.GetMorePanel.enabled && game.storeOpen);
		Host.Frame();
		Assert.True(IAPModal.instance.GetMorePanel.enabled);
	}

	[Fact]
	public void J12_StoreCases()
	{
		// Story complete, no answer pack: both store canvases, moved 50 apart.
		PlayerPrefsManager.SetStoryComplete(1);
		GameController game = Store();
		game.OpenStore();
		Assert.True(game.storeCanvas.enabled && game.storyCompStore.enabled);
		// The two canvases sit at x = -50 and x = 50.
		Assert.Equal(-50, game.storeCanvas.transform.position.x);
		Assert.Equal(50, game.storyCompStore.transform.position.x);

		// Once the pack is owned, only the story-complete store is left to show.
		PlayerPrefsManager.SetAnswerPack();
		game = Store();
		game.OpenStore();
		Assert.True(game.storyCompStore.enabled);
		Assert.False(game.storeCanvas.enabled);

		// The key is removed directly, so nothing is left to buy and the message hides within 3.1
		// seconds.
		PlayerPrefs.DeleteKey("story_complete1");
		game = Store();
		game.OpenStore();
		Text none = Find("Canvas/NoPurchaseAvail");
		Assert.Equal("No Purchases available", none.text);
		Assert.True(none.enabled);
		Assert.False(game.storeCanvas.enabled || game.storyCompStore.enabled);
		Host.Run(3.1f);
		Assert.False(none.enabled);
	}

	[Fact]
	public void J13_AdsAndRewards()
	{
		GameController game = Store();
		Assert.True(Advertisement.IsReady(null));
		// The answer flag routes a finished ad to one free answer. The flag is then cleared, and
		// IAPCanvas hides within 2.1 seconds.
		game.SetHandleAnswerAd();
		AdManager.instance.ShowAd();
		Assert.True(AdManager.instance.adFinished);
		Assert.Equal(1, DataManager.Instance.curAnswers);
		Assert.Equal("Great! You have 1 free answer", Find("Canvas/IAPCanvas/Panel/Text").text);
		Assert.True(game.IAPCanvas.enabled);
		Assert.False(game.GetHandleAnswerAd());
		Host.Run(2.1f);
		Assert.False(game.IAPCanvas.enabled);

		game.SetHandleHintAd();
		AdManager.instance.ShowAd();
		// A hint ad gives 2 hints.
		Assert.Equal(2, DataManager.Instance.curHints);
		Assert.Equal("Great! You have 2 free hints", Find("Canvas/IAPCanvas/Panel/Text").text);

		// Skipped or failed gives nothing and drops the pending reward; PlayAd gives nothing.
		game.SetHandleHintAd();
		Host.adResult = ShowResult.Skipped;
		AdManager.instance.ShowAd();
		Host.adResult = ShowResult.Failed;
		AdManager.instance.ShowAd();
		Host.adResult = ShowResult.Finished;
		AdManager.instance.PlayAd();
		// Still 2, and the flag is gone, so it must be set again before the finished ad raises
		// curHints from 2 to 4.
		Assert.Equal(2, DataManager.Instance.curHints);
		Assert.False(game.GetHandleHintAd());
		game.SetHandleHintAd();
		AdManager.instance.ShowAd();
		Assert.Equal(4, DataManager.Instance.curHints);

		// With no store in story 1, a finished ad goes on to the next scene.
		game.storeCanvas = null;
		AdManager.instance.ShowAd();
		Host.Frame();
		Assert.Equal("Story2_Main", Scene);
	}
}
