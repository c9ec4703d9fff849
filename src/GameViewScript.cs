/*
 * Runs the in-game screen around the gameplay object: starting play when enabled, pausing from the
 * pause button, the Escape key or the app going to the background, and resuming afterwards. End of
 * game goes through PrepareEndGame, which either offers a continue or calls EndGame after a delay.
 * The _waitingAContinueResume flag records that a continue offer is pending; ResumeGame uses it to
 * choose how gameplay restarts. _backButtonCanPause follows the pause button's visibility, so
 * Escape can only pause while that button is shown. Tutorial mode hides the pause button and turns
 * off continues.
 */
using UnityEngine;
using DG.Tweening;
using System;
using SampleClassLibrary;

public class GameViewScript : MonoBehaviour
{
	public GameObject ScoreDisplayer;
	/// <summary>
	/// Set by Pause and cleared by ResumeGame, Unpause and EndGame.
	/// </summary>
	private bool _onPause = false;

	[SerializeField]
	public ScoreCardScript _scoreCardScript;

	[SerializeField]
	public AudioSource _endGameSound;

	[SerializeField]
	public GameObject _pauseButton;

	[SerializeField]
	public GameObject _pausePopup;

	public TransitionToResumeController transitionToResumeControl;

	public ContinuePopup Continuepopup;
	public ContinueCancelledPopup CancelContinuePopup;
	private int currentGameCoins;

	public AudioSource ResumeSound;

	/// <summary>
	/// Set once PrepareEndGame has started ending the game.
	/// </summary>
	private bool _handlingGameEnd = false;

	/// <summary>
	/// Reset to true by each OnGameViewFinishedTransition and set to false in tutorial mode, so
	/// tutorial runs never get a continue offer.
	/// </summary>
	private bool _continueIsAvailable = true;

	private GameConfig _conf;
	private bool _gameStarted = false;
	/// <summary>
	/// True between a continue offer and the resume or cancel that follows it.
	/// </summary>
	private bool _waitingAContinueResume = false;

	public GamePlayScript GamePlay;

	public TutorialHandler TutorialHandler;
	public GameObject FPSDisplay;
	public bool DisableUI;
	/// <summary>
	/// Kept in step with the pause button by ShowPauseButton and HidePauseButton.
	/// </summary>
	private bool _backButtonCanPause;

	private void OnDisable()
	{
		// Hide banner ads
		HyperCubePlatform.Instance.HideAdBanner();
	}
	
	public void StartAGame()
	{
		GamePlay.StartPlay();
		// The score display stays hidden when DisableUI is set.
		this.ScoreDisplayer.SetActive(!DisableUI);
	}

	void RequestBannerDisplay(object param)
	{
		this.SetUpBanner();
	}

	public void ResumeGame()
	{
		_onPause = false;
		ShowPauseButton();
		// After a continue, play restarts through Resume; after an ordinary pause it goes through
		// ResumeGameplay.
		if(_waitingAContinueResume)
		{
			_waitingAContinueResume = false;
			GamePlay.Resume();
		}
		else
		{
			GamePlay.ResumeGameplay();
		}
	}

	public void ShowPauseButton()
	{
		_pauseButton.SetActive(true);
		_backButtonCanPause = true;
	}

	public void HidePauseButton()
	{
		_pauseButton.SetActive(false);
		_backButtonCanPause = false;
	}

	private void Update()
	{
		// The flag is cleared before pausing so a held or repeated Escape cannot call Pause a
		// second time.
		if(_backButtonCanPause && GamePlay.CanAutoPauseGame() && Input.GetKeyDown(KeyCode.Escape))
		{
			_backButtonCanPause = false;
			Pause();
		}
	}


	public void PromptContinue()
	{
		HidePauseButton();
		// The continue offer needs both this view's flag and the game manager's availability; if
		// either is false, the game goes straight to its end.
		if(_continueIsAvailable && GameManager.Instance.IsContinueAvailable)
		{
			_waitingAContinueResume = true;
			// The first argument is true only when the configured continue cost is above zero; the
			// second says whether a rewarded video is ready for the continue reward.
			Continuepopup.Init(LocalRegistryManager.GetLocalRegistry().Config.ContinueCost > 0, HyperCubePlatform.Instance.IsRewardedVideoAvailible("ContinueReward"));
			this.GetComponent<Animator>().SetTrigger("AnimContinuePopup");
			Continuepopup.gameObject.SetActive(true);
		}
		else
		{
			GameManager.Instance.InitiateGameEnd();
		}
	}

	public void PrepareEndGame(bool promptContinue = false)
	{
		DisableInteractions();
		HidePauseButton();
		_handlingGameEnd = true;
		// Without a continue prompt, EndGame runs through the callback invoker with a 1f delay and
		// a null parameter.
		if(promptContinue)
			PromptContinue();
		else
			CallbackInvoker.Instance.InvokeCallback(new CallbackInvoker.EventCallback(EndGame), null, 1f);
	}

	public void EndGame(object param = null)
	{
		// Clearing the flag means a later ResumeGame takes the ordinary ResumeGameplay path.
		_waitingAContinueResume = false;
		CloseBanner();
		this.DisableInteractions();
		HidePauseButton();
		AnalyticsManager.Instance.TrackDesign("FinishGame");
		GameManager.Instance.ShowScoreCard(false);
		_onPause = false;
	}

	public void Pause()
	{
		_onPause = true;
		this.GetComponent<Animator>().SetTrigger("AnimPausePopup");

		_pausePopup.SetActive(true);

		HidePauseButton();

		DisableInteractions();
		GamePlay.PauseGameplay();
	}

	void Unpause()
	{
		EnableInteractions();
		_onPause = false;
		ShowPauseButton();
	}

	public void SetAnimationTrigger(string tiggerID)
	{
		this.GetComponent<Animator>().SetTrigger(tiggerID);
	}

	public void AnimTransitionToResume(bool continueFromPause = false)
	{
		_pausePopup.SetActive(false);
		ResumeSound.Play();
		// When the resume does not come from the pause popup (a continue, for example), the player
		// is first put back on the track.
		if(!continueFromPause)
		{
			GamePlay.RestorePlayerOnTrack(-1);
		}
		transitionToResumeControl.StartCountDown();
	}

	void DisableInteractions()
	{
	}

	void EnableInteractions()
	{
	}

	/// <summary>
	/// Enabling the view turns the gameplay object on first, so StartAGame calls StartPlay on an
	/// active object.
	/// </summary>
	void OnEnable()
	{
		GamePlay.gameObject.SetActive(true);
		StartAGame();
	}

	private void SetUpBanner()
	{
		if(!GameManager.Instance.AreAdsDisabled())
			HyperCubePlatform.Instance.DisplayAdBanner("InGameBanner", BannerDisplayed, true);
	}

	void BannerDisplayed(bool adDisplayed)
	{
		Debug.Log("Gameview get banner cb : " + adDisplayed);
	}

	void CloseBanner()
	{
		HyperCubePlatform.Instance.HideAdBanner();
	}


	/// <summary>
	/// Clears the pending continue; closing the cancel popup then ends the game through
	/// OnPromptCancelContinueClosed.
	/// </summary>
	public void PromptCancelContinue()
	{
		_waitingAContinueResume = false;
		CancelContinuePopup.Show(OnPromptCancelContinueClosed);
	}

	public void OnPromptCancelContinueClosed(object context, EventArgs e)
	{
		GameManager.Instance.InitiateGameEnd();
	}

	public void LocaliseTexts()
	{
		LocalizationManager.Instance.Localize(string.Empty);
	}

	public void OnGameViewFinishedTransition()
	{
		_gameStarted = true;
		_continueIsAvailable = true;
		if (GameManager.Instance.TutorialModeIsOn == false)
		{
			ShowPauseButton();
			TutorialHandler.gameObject.SetActive(false);
		} else
		{
			HidePauseButton();
			this.TutorialHandler.gameObject.SetActive(true);
			_continueIsAvailable = false;
		}
		// DisableUI overrides both branches above and always hides the pause button.
		if (DisableUI)
			HidePauseButton();
		// The FPS counter needs the UI to be enabled and the saved DisplayFPS setting to be on.
		FPSDisplay.SetActive(!DisableUI && GameManager.Instance.GetCurrentSave().GameSave.DisplayFPS);
	}

	public void OnGameExit()
	{
		_gameStarted = false;
		this.GetComponent<Animator>().SetTrigger("EndGame");
	}

	public void HideUIForRewardPopup()
	{
		Continuepopup.gameObject.SetActive(false);
	}

	public void ShowUIAfterRewardPopup()
	{
		Continuepopup.gameObject.SetActive(true);
	}

	void OnApplicationPause(bool isPaused)
	{
		// The game auto-pauses only when the app goes to the background, and only if gameplay
		// allows it.
		if(GamePlay.CanAutoPauseGame() && isPaused)
			Pause();
	}

	public void ResumeTutorial()
	{
		TutorialHandler.ResumeTutorial();
	}

	public void ShowTutoStep(int step)
	{
		TutorialHandler.DisplayTutorialStep(step);
	}

	public void TutoMatrixHandDisplay(bool shouldDisplay)
	{
		TutorialHandler.TutoMatrixHandDisplay(shouldDisplay);
	}

	public void HideTutoHand()
	{
		TutorialHandler.HideTutorialHandOfStopSteps();
	}

	public void CompleteTutorial()
	{
		GameManager.Instance.EndTutorial();
		ShowPauseButton();
		this.TutorialHandler.EndTutorial();
	}

	public void AllowPausePopupClose()
	{
		_pausePopup.GetComponent<PausePopup>().IsClosable = true;
	}
}
