/*
 * Handles the character selection menu's buttons and passes play, buy and share to the
 * IndySelector. IsClosable lets Escape return to the home menu. Each action clears it so Escape
 * cannot interrupt; only purchase completion and enabling the menu set it back.
 */
using System.Collections.Generic;
using UnityEngine;

public class IndySelectMenuController : MonoBehaviour
{
	public GameObject Banner;
	public GameObject ButtonsHolder;
	public GameObject CharacterName;
	public IndySelector CharactersManager;
	public bool IsClosable = true;

	public void PlayWithSelectedCharacter()
	{
		IsClosable = false;
		CharactersManager.OnPlayButtonClicked();
	}

	public void PurchaseSelectedCharacter()
	{
		IsClosable = false;
		CharactersManager.OnBuyclicked(OnPurchaseComplete);
	}

	void OnPurchaseComplete(object param)
	{
		IsClosable = true;
	}

	public void GoToHomeMenu()
	{
		IsClosable = false;
		// The level is rebuilt before returning home.
		GameManager.Instance.GameView.GamePlay.BuildLevel(false);
		GameManager.Instance.ReturnToHomeMenu(true);
	}

	public void ShareCharacter()
	{
		CharactersManager.OnShareClicked();
	}

	public void GotoGacha()
	{
		IsClosable = false;
		AnalyticsManager.Instance.TrackDesign("CharacterGacha", null, new Dictionary<string, object> { { "Placement", "SelectCharacter" } });
		GameManager.Instance.MenuController.GoToCatGatcha();
	}

	void OnEnable()
	{
		IsClosable = true;
	}

	void OnDisable()
	{
		IsClosable = false;
	}

	void Update()
	{
		if(IsClosable && !MonoBehaviourPopup.APopIsDisplayed && Input.GetKeyUp(KeyCode.Escape))
			GoToHomeMenu();
	}

	/// <summary>
	/// Hides the banner, buttons and name while a reward popup is shown; ShowUIAfterRewardPopup
	/// restores all three.
	/// </summary>
	public void HideUIForRewardPopup()
	{
		Banner.SetActive(false);
		ButtonsHolder.SetActive(false);
		CharacterName.SetActive(false);
	}

	public void ShowUIAfterRewardPopup()
	{
		Banner.SetActive(true);
		ButtonsHolder.SetActive(true);
		CharacterName.SetActive(true);
	}
}
