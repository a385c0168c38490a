/*
 * Checks the in-app purchases reached through IAPModal. Shop sets a price for each product, opens
 * a story scene with the store and a LocalizedPrices label, and waits a second. Whether a buy
 * succeeds depends on Host.storePays, which the unpaid test leaves unset.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PurchaseTests : GameTest
{
	static TextController Shop()
	{
		Host.storePrices[IAPManager.unliAnswers] = "$2.99";
		Host.storePrices[IAPManager.Chapter1] = "$4.99";
		Host.storePrices[IAPManager.Chapter2] = "$9.99";
		TextController story = null;
		// The Price label starts as "1" and ends with the answer pack's localized price, as the
		// first test checks.
		Open("Story1_Main", () => { Game(); story = Story("Title/one/two"); Add<Text>("Canvas/Price").text = "1"; Add<LocalizedPrices>("Canvas/Price"); });
		Host.Run(1);
		return story;
	}

	[Fact]
	public void J14_UnpaidGrantsNothing()
	{
		Shop();
		IAPModal.instance.buyAnswers();
		IAPModal.instance.buyChapter1();
		IAPModal.instance.buyChapter2Promo();
		Host.Frame();
		Assert.False(PlayerPrefsManager.CheckIfHasAnswerPack());
		Assert.False(PlayerPrefsManager.HasStoryEnding());
		Assert.False(PlayerPrefsManager.HasStoryPack());
		Assert.Equal("Story1_Main", Scene);
		Assert.Equal("$2.99", GameObject.Find("Canvas/Price").GetComponent<Text>().text);
	}

	[Fact]
	public void J14_Purchases()
	{
		Shop();
		Host.storePays = true;
		IAPModal.instance.buyAnswers();
		Host.Frame();
		Assert.True(PlayerPrefsManager.CheckIfHasAnswerPack());
		Assert.Equal("∞", GameController.Instance.answerAvailPlaceHolder.text);
		// Owning the answer pack shows an unlimited count and removes the answer pack canvas.
		Assert.True(GameController.Instance.answerPackCanvas == null);
		Assert.True(IAPModal.instance.IAPCanvas.enabled);

		TextController story = Shop();
		Host.storePays = true;
		PlayerPrefsManager.LockLevel(2);
		story.lockCanvas.enabled = story.buyCanvas.enabled = true;
		// The promo buy unlocks level 2, hides the lock and buy canvases and reports on the status
		// canvas; the story then goes on from its first line.
		IAPModal.instance.buyChapter2Promo();
		Assert.False(PlayerPrefsManager.IsLevellocked(2));
		Assert.False(story.lockCanvas.enabled || story.buyCanvas.enabled);
		Assert.True(PlayerPrefsManager.HasStoryPack());
		Assert.True(story.statusCanvas.enabled);
		Host.Run(1);
		Assert.Equal("one", story.text_placeholder.text);

		Shop();
		Host.storePays = true;
		IAPModal.instance.buyChapter1();
		Assert.True(PlayerPrefsManager.HasStoryEnding());
		Host.Frame();
		Assert.Equal("Essex 2", Scene);

		// An owned ending: a scene with BuyEnding disables it and goes on to the ending.
		Button buy = null;
		Open("Story1_Main", () => { Game(); buy = Add<Button>("Canvas/BuyEnding"); });
		Assert.False(buy.enabled);
		Assert.Equal("Essex 2", Scene);
	}

	[Fact]
	public void J14_PromoCodes()
	{
		TextController story = Shop();
		// GetInput stores the typed code; an unknown code gives the invalid message and no story
		// pack.
		IAPModal.instance.GetInput("NOTACODE");
		IAPModal.instance.buyChapter2Promo();
		Assert.Equal("PROMO CODE INVALID", story.statusCanvas.GetComponentInChildren<Text>().text);
		Assert.True(story.statusCanvas.enabled);
		Assert.False(PlayerPrefsManager.HasStoryPack());
	}
}
