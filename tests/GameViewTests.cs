/*
 * Runs games from the home menu through the game view and checks the pause, continue, game-end and
 * tutorial flows by which objects the scene shows and which log lines appear. Time passes only
 * through Wait, so delays such as the resume countdown or the score card are checked by waiting a
 * known number of 0.1-second frames.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameViewTests : SceneTest
{
	GameViewScript View => Game.GameView;

	/// <summary>
	/// Most behaviour needs the finished transition: before OnGameViewFinishedTransition, escape
	/// opens no pause popup and the pause button is missing.
	/// </summary>
	void StartRun()
	{
		Game.MenuController.HomeMenu.StartNewGame();
		View.OnGameViewFinishedTransition();
	}

	[Fact]
	public void ARunStartsWithTheGameViewAndShowsThePauseButtonAfterTheTransition()
	{
		Save.DisplayFPS = true;
		Game.MenuController.HomeMenu.StartNewGame();
		Assert.True(View.GamePlay.CanAutoPauseGame());
		Assert.True(Shown("ScoreDisplayer"));
		PressEscape();
		Assert.False(Shown("PausePopup"));
		View.OnGameViewFinishedTransition();
		Assert.True(Shown("PauseButton"));
		Assert.True(Shown("FPSDisplay"));
	}

	[Fact]
	public void EscapePausesAndTheCountdownResumesTheRun()
	{
		StartRun();
		PressEscape();
		Assert.True(Shown("PausePopup"));
		Assert.False(View.GamePlay.CanAutoPauseGame());
		// While paused, escape keeps the popup open until AllowPausePopupClose; the escape after
		// that starts a countdown from 3 instead of resuming at once.
		PressEscape();
		Assert.True(Shown("PausePopup"));
		View.AllowPausePopupClose();
		PressEscape();
		Assert.Equal("3", GameObject.Find("TransitionToResume").GetComponent<Text>().text);
		// 3.5 seconds is 35 frames, enough for the countdown to end, and the resume is logged as a
		// plain unpause, not as one after a continue.
		Wait(3.5f);
		Assert.False(Shown("TransitionToResume"));
		Assert.True(Shown("PauseButton"));
		Assert.Equal(1, Count("GamePlay unpaused"));
		Assert.Equal(0, Count("GamePlay resumed after a continue"));
		View.gameObject.SendMessage("OnApplicationPause", true);
		Assert.True(Shown("PausePopup"));
	}

	[Fact]
	public void AFinishedVideoContinuesTheRunOnceARun()
	{
		StartRun();
		View.GamePlay.Crash();
		View.Continuepopup.OnAdClicked();
		Assert.False(Shown("ContinuePopup"));
		Assert.Equal(1, Count("GamePlay RestorePlayerOnTrack -1"));
		// After the video continue, the resume is logged as one after a continue and not as an
		// unpause.
		Wait(3.5f);
		Assert.Equal(1, Count("GamePlay resumed after a continue"));
		Assert.Equal(0, Count("GamePlay unpaused"));
		// A second crash in the same run gets no continue popup and reaches the score card within
		// 1.5 s, while a new run offers the continue again.
		View.GamePlay.Crash();
		Assert.False(Shown("ContinuePopup"));
		Wait(1.5f);
		Assert.True(Shown("ScoreCard"));
		Game.ReturnToHomeMenu(false);
		StartRun();
		View.GamePlay.Crash();
		Assert.True(Shown("ContinuePopup"));
	}

	[Fact]
	public void OnlyEnoughCoinsOrAFinishedVideoPayTheContinue()
	{
		HyperCubePlatform.Instance.RewardedVideoAvailable = false;
		Save.Coins = 49;
		StartRun();
		View.GamePlay.Crash();
		Assert.False(Shown("AdButton"));
		// With 49 coins and no video, the ad button is hidden and the coin button pays nothing; an
		// unfinished video pays nothing either.
		View.Continuepopup.OnCoinsClicked();
		HyperCubePlatform.Instance.RewardedVideoAvailable = true;
		HyperCubePlatform.Instance.RewardedVideoFinished = false;
		View.Continuepopup.OnAdClicked();
		Assert.Equal(49, Save.Coins);
		Assert.True(Shown("ContinuePopup"));
		Save.Coins = 60;
		View.Continuepopup.OnCoinsClicked();
		// 60 coins leave 10, so a continue costs 50, which is why 49 was not enough.
		Assert.Equal(10, Save.Coins);
		Assert.False(Shown("ContinuePopup"));
	}

	[Fact]
	public void ADeclinedContinueEndsTheGameWhenItsPopupCloses()
	{
		StartRun();
		View.GamePlay.Crash();
		View.Continuepopup.OnCloseClicked();
		Assert.True(Shown("CancelContinuePopup"));
		Wait(1.5f);
		// The game does not end while the cancel popup is up; closing it starts the wait for the
		// score card.
		Assert.False(Shown("ScoreCard"));
		View.CancelContinuePopup.Close();
		Wait(1.5f);
		Assert.True(Shown("ScoreCard"));
	}

	[Fact]
	public void TheGameEndsASecondLaterOnTheScoreCardAndReturnsHome()
	{
		StartRun();
		Game.InitiateGameEnd();
		Wait(0.5f);
		Assert.False(Shown("ScoreCard"));
		// The score card is missing after 0.5 s (5 frames) and shown after 1.1 s (11 frames), so
		// it appears between the two.
		Wait(0.6f);
		Assert.True(Shown("ScoreCard"));
		Assert.Equal(1, Count("Ad banner hidden"));
		Assert.Equal(1, Count("Analytics FinishGame"));
		Assert.Equal(1, Count("EndGameSound plays"));
		Game.ReturnToHomeMenu(false);
		Assert.True(Shown("HomeMenu"));
		Assert.False(Shown("GameView") || Shown("ScoreCard"));
	}

	[Fact]
	public void ATutorialRunShowsItsStepsAndHasNoContinue()
	{
		Game.TutorialModeIsOn = true;
		StartRun();
		Assert.True(Shown("TutorialHandler"));
		Assert.False(Shown("PauseButton"));
		View.ShowTutoStep(1);
		Assert.True(Shown("Step1"));
		Assert.False(View.GamePlay.CanAutoPauseGame());
		View.TutoMatrixHandDisplay(true);
		Assert.True(Shown("MatrixHand"));
		View.HideTutoHand();
		Assert.False(Shown("StopStepsHand"));
		View.ResumeTutorial();
		Assert.False(Shown("Step1"));
		Assert.True(View.GamePlay.CanAutoPauseGame());
		// Completing the tutorial turns the flag off and brings back the pause button, yet a crash
		// in this run still gets no continue popup.
		View.CompleteTutorial();
		Assert.False(Game.TutorialModeIsOn);
		Assert.True(Shown("PauseButton"));
		Assert.False(Shown("TutorialHandler"));
		View.GamePlay.Crash();
		Assert.False(Shown("ContinuePopup"));
	}

	[Fact]
	public void TheBannerShowsUnlessAdsAreDisabledAndHidesWithTheGameView()
	{
		StartRun();
		View.gameObject.SendMessage("RequestBannerDisplay");
		Assert.Equal(1, Count("Ad banner InGameBanner"));
		Game.ReturnToHomeMenu(false);
		Assert.Equal(1, Count("Ad banner hidden"));
		Save.AdsDisabled = true;
		StartRun();
		View.gameObject.SendMessage("RequestBannerDisplay");
		// With ads disabled, the banner request logs nothing new, so the count stays at 1.
		Assert.Equal(1, Count("Ad banner InGameBanner"));
	}
}
