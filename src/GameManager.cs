/*
 * Reaches the save through HyperCubeSaveManager and the config through LocalRegistryManager, and
 * drives the game view and menus through the references Scene wires in; Awake must run before any
 * other script reads Instance.
 */
using SampleClassLibrary;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the scene's main parts and moves between a run, the score card and the menus.
/// </summary>
public class GameManager : MonoBehaviour
{
	public static GameManager Instance;
	public static int AutoReplayTutoPopupCounter;
	public GameViewScript GameView;
	public MenuController MenuController;
	public Text CoinsText;
	public bool TutorialModeIsOn;
	public bool IsContinueAvailable = true;

	void Awake()
	{
		Instance = this;
	}

	public HyperCubeGameSaveContainer GetCurrentSave()
	{
		return HyperCubeSaveManager.Instance.GameSaveContainer;
	}

	public bool AreAdsDisabled()
	{
		return GetCurrentSave().GameSave.AdsDisabled;
	}

	public void UpdateCurrencyDisplay()
	{
		CoinsText.text = GetCurrentSave().GameSave.Coins.ToString();
	}

	/// <summary>
	/// True when the save owns every offer whose Content is "Character"; with no such offer it is
	/// true.
	/// </summary>
	public bool AreAllCharsInOffersUnlocked()
	{
		foreach(Offer offer in LocalRegistryManager.GetLocalRegistry().Config.Offers)
		{
			if(offer.Content == "Character" && !GetCurrentSave().GameSave.OwnedCharacters.Contains(offer.Id))
				return false;
		}
		return true;
	}

	public void StartaNewGame()
	{
		// Reset on each new run, so every run can be continued once until Continue clears it.
		IsContinueAvailable = true;
		MenuController.Show(null);
		GameView.gameObject.SetActive(true);
	}

	public void InitiateGameEnd()
	{
		GameView.PrepareEndGame(false);
	}

	public void ShowScoreCard(bool fromPause)
	{
		// The end sound plays only when the score card comes from a finished run, not from the
		// pause popup.
		if(!fromPause)
			GameView._endGameSound.Play();
		GameView._scoreCardScript.gameObject.SetActive(true);
	}

	public void EndTutorial()
	{
		TutorialModeIsOn = false;
	}

	public void ReturnToHomeMenu(bool fromMenu)
	{
		// From a menu there is no run to tear down, so only the menu switch happens.
		if(!fromMenu)
		{
			GameView.OnGameExit();
			GameView._scoreCardScript.gameObject.SetActive(false);
			GameView.gameObject.SetActive(false);
		}
		MenuController.GoToHome();
	}
}
