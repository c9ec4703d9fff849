/*
 * Checks the home menu by shown objects and counted log lines: starting a game, the subtitle under
 * the title, escape handling and the tutorial replay popup.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HomeMenuTests : SceneTest
{
	HomeMenuController Home => Game.MenuController.HomeMenu;

	/// <summary>
	/// Runs once with ads on, expecting one interstitial, and once with ads off, expecting none.
	/// </summary>
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void StartNewGameShowsTheGameViewAfterAnInterstitialUnlessAdsAreDisabled(bool adsDisabled)
	{
		Save.AdsDisabled = adsDisabled;
		Home.StartNewGame();
		Assert.Equal(adsDisabled ? 0 : 1, Count("Interstitial FirstPlayInterstitial"));
		Assert.True(Shown("GameView"));
		Assert.False(Shown("HomeMenu"));
	}

	[Fact]
	public void TheSubtitleIsTheLoadingScreensFirstThenANewOne()
	{
		Assert.Equal("and the Golden Idol", Home.FakeTitleText.text);
		Home.StartNewGame();
		Game.ReturnToHomeMenu(false);
		// The subtitle taken from the loading screen shows first, and coming back from a game sets
		// a different one.
		Assert.NotEqual("and the Golden Idol", Home.FakeTitleText.text);
	}

	[Fact]
	public void SetFakeTitleRollsATooTallTextAgainAndNarrowsATwoLineOne()
	{
		Text title = Home.FakeTitleText;
		RectTransform rect = (RectTransform)title.transform;
		HomeMenuController.SetFakeTitle(title, new string('x', 90));
		// The 90-glyph text does not stay as given; the title that results fits a preferred height
		// of 178.
		Assert.True(title.preferredHeight <= 178f);
		HomeMenuController.SetFakeTitle(title, "and the Ark");
		Assert.Equal(470.5f, rect.offsetMax.x);
		// 40 glyphs of 32 stay on two lines down to a width of 640.
		HomeMenuController.SetFakeTitle(title, new string('x', 40));
		Assert.Equal(new string('x', 40), title.text);
		Assert.Equal(320.5f, rect.offsetMax.x);
	}

	[Fact]
	public void EscapeOpensTheExitPromptUnlessAPopupIsUp()
	{
		PressEscape();
		Assert.Equal(1, Count("Exit game prompt"));
		// The static popup flag alone blocks the exit prompt, and clearing it lets the next escape
		// open the prompt again.
		MonoBehaviourPopup.APopIsDisplayed = true;
		PressEscape();
		Assert.Equal(1, Count("Exit game prompt"));
		MonoBehaviourPopup.APopIsDisplayed = false;
		PressEscape();
		Assert.Equal(2, Count("Exit game prompt"));
	}

	[Fact]
	public void TheTutorialPopupHidesOnEscapeOrCancelAndReplaysTheTutorial()
	{
		GameManager.AutoReplayTutoPopupCounter = 3;
		Home.SetTutorialModeAndPlay(true);
		// Showing the tutorial popup resets the counter from 3 to 0 and logs the replay
		// suggestion.
		Assert.Equal(0, GameManager.AutoReplayTutoPopupCounter);
		Assert.Equal(1, Count("Analytics SuggestReplayTutorial"));
		Assert.True(Shown("TutoPopup"));
		PressEscape();
		Assert.False(Shown("TutoPopup"));
		// Escape closes the popup without opening the exit prompt, and half a second later an
		// escape opens the prompt again.
		Assert.Equal(0, Count("Exit game prompt"));
		Wait(0.5f);
		PressEscape();
		Assert.Equal(1, Count("Exit game prompt"));
		Home.SetTutorialModeAndPlay();
		Home.CancelReplayTotorial();
		Assert.False(Shown("TutoPopup"));
		Home.ReplayTutorial();
		Assert.True(Game.TutorialModeIsOn);
		Assert.True(Shown("GameView"));
	}
}
