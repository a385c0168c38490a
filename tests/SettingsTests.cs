/*
 * Checks the countdown timer, pointer hover and click-away, and the range rules of the saved
 * settings.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : GameTest
{
	[Fact]
	public void J23_Countdown()
	{
		CountDownTimer timer = null;
		Open("Story1_Main", () => { timer = Add<CountDownTimer>("Timer"); timer.timerText = Add<Text>("Canvas/Timer"); });
		// The timer shows 4 from the first frame and reaches 0 by 4.5 seconds, but it leaves for
		// the lobby, counting a mistake, only about half a second later.
		Assert.Equal("4", timer.timerText.text);
		Host.Run(4.5f);
		Assert.Equal("0", timer.timerText.text);
		Assert.Equal("Story1_Main", Scene);
		Host.Run(0.6f);
		Assert.Equal("Story Lobby", Scene);
		Assert.Equal(1, DataManager.Instance.finMistakes);
	}

	[Fact]
	public void J24_HoverAndClickAway()
	{
		ButtonModal hover = null;
		PanelClick panel = null;
		Open("Main", () =>
		{
			hover = Add<ButtonModal>("Canvas/Get Answer");
			hover.childText = Add<Text>("Canvas/Get Answer/Label").gameObject;
			Add<Canvas>("Canvas/Popup");
			panel = Add<PanelClick>("Canvas/Popup/Panel");
		});
		Assert.Equal("Get Answer", hover.childText.GetComponent<Text>().text);
		Assert.False(hover.childText.activeInHierarchy);
		Host.Point(hover.gameObject, true);
		Assert.True(hover.childText.activeInHierarchy);
		Host.Point(hover.gameObject, false);
		Assert.False(hover.childText.activeInHierarchy);

		Host.Point(panel.gameObject, true);
		Assert.True(panel.isOver);
		Host.Point(panel.gameObject, false);
		Assert.False(panel.isOver);
		Canvas popup = GameObject.Find("Canvas/Popup").GetComponent<Canvas>();
		Host.Frame();
		Assert.True(popup.enabled);
		// The pointer has left the panel, so a mouse press disables the popup canvas that holds
		// it.
		Host.MouseDown(0);
		Host.Frame();
		Assert.False(popup.enabled);
	}

	[Fact]
	public void J25_Settings()
	{
		PlayerPrefsManager.SetMasterVolume(1);
		Assert.Equal(1f, PlayerPrefsManager.GetMasterVolume());
		PlayerPrefsManager.SetMasterVolume(0);
		Assert.Equal(0f, PlayerPrefsManager.GetMasterVolume());
		PlayerPrefsManager.SetMasterVolume(1.5f);
		// 1.5 is outside 0 to 1, so it logs an error and keeps the saved 0; clearing the error
		// keeps Dispose from failing the test.
		Assert.Equal(0f, PlayerPrefsManager.GetMasterVolume());
		Assert.Equal("Error: Master Volume Out of Range", Assert.Single(Host.errors));
		Host.errors.Clear();

		PlayerPrefsManager.SetDifficulty(1);
		// -0.5 keeps the saved 1 without logging anything, since Dispose finds no error.
		PlayerPrefsManager.SetDifficulty(-0.5f);
		Assert.Equal(1f, PlayerPrefsManager.GetDifficulty());
		PlayerPrefsManager.SetLevelMistakes(4);
		Assert.Equal(4, PlayerPrefsManager.GetLevelMistakes());
	}
}
