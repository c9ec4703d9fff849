/*
 * Lets the player continue a run by paying the configured continue cost in coins or by watching a
 * rewarded video; both paths clear the manager's continue flag, hide the popup and start the
 * resume transition, while closing hands over to the cancel prompt.
 */
using SampleClassLibrary;
using UnityEngine;

public class ContinuePopup : MonoBehaviourPopup
{
	public GameObject CoinsButton;
	public GameObject AdButton;

	public void Init(bool coinsCanPay, bool adReady)
	{
		CoinsButton.SetActive(coinsCanPay);
		AdButton.SetActive(adReady);
	}

	public void OnCoinsClicked()
	{
		GameProgressData save = GameManager.Instance.GetCurrentSave().GameSave;
		int cost = LocalRegistryManager.GetLocalRegistry().Config.ContinueCost;
		// With fewer coins than the cost nothing happens: 40 coins against a cost of 50 leaves the
		// save as it is.
		if(save.Coins >= cost)
		{
			save.Coins -= cost;
			Continue();
		}
	}

	public void OnAdClicked()
	{
		HyperCubePlatform.Instance.DisplayRewardedVideo("ContinueReward", (displayed, rewarded) =>
		{
			// Only a finished video continues; a skipped or unavailable one leaves the popup open.
			if(rewarded)
				Continue();
		});
	}

	void Continue()
	{
		GameManager.Instance.IsContinueAvailable = false;
		gameObject.SetActive(false);
		GameManager.Instance.GameView.AnimTransitionToResume();
	}

	public void OnCloseClicked()
	{
		gameObject.SetActive(false);
		GameManager.Instance.GameView.PromptCancelContinue();
	}
}
