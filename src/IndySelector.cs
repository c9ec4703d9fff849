/*
 * Browses the character offers of the config: OnEnable filters them and starts on the one the save
 * selected, ShowCharacter moves round the list and writes the localized name, and the buttons act
 * on the shown offer.
 */
using System.Collections.Generic;
using SampleClassLibrary;
using UnityEngine;
using UnityEngine.UI;

public class IndySelector : MonoBehaviour
{
	public Text CharacterName;
	public SharePhotoScript SharePhotoScript;
	private List<Offer> _characters;
	private int _shown;

	void OnEnable()
	{
		_characters = LocalRegistryManager.GetLocalRegistry().Config.Offers.FindAll(offer => offer.Content == "Character");
		// An unknown selected id gives -1, which ShowCharacter(0) turns into the last offer: (-1 +
		// 0 + 4) % 4 = 3 with four offers.
		_shown = _characters.FindIndex(offer => offer.Id == GameManager.Instance.GetCurrentSave().GameSave.SelectedCharacter);
		ShowCharacter(0);
	}

	public void ShowCharacter(int step)
	{
		// Adding Count keeps the sum non-negative for step -1: with 4 offers and _shown 0, (0 - 1
		// + 4) % 4 = 3; an empty list divides by zero.
		_shown = (_shown + step + _characters.Count) % _characters.Count;
		CharacterName.text = LocalizationManager.Instance.Localize(_characters[_shown].Id);
	}

	public void OnPlayButtonClicked()
	{
		GameProgressData save = GameManager.Instance.GetCurrentSave().GameSave;
		if(save.OwnedCharacters.Contains(_characters[_shown].Id))
		{
			save.SelectedCharacter = _characters[_shown].Id;
			HyperCubePlatform.Instance.SaveGame(false);
			GameManager.Instance.StartaNewGame();
		}
	}

	public void OnBuyclicked(CallbackInvoker.EventCallback onBought)
	{
		GameProgressData save = GameManager.Instance.GetCurrentSave().GameSave;
		Offer offer = _characters[_shown];
		// An owned or unaffordable offer changes nothing and onBought is not called.
		if(!save.OwnedCharacters.Contains(offer.Id) && save.Coins >= offer.Price)
		{
			save.Coins -= offer.Price;
			save.OwnedCharacters.Add(offer.Id);
			HyperCubePlatform.Instance.SaveGame(false);
			GameManager.Instance.UpdateCurrencyDisplay();
			onBought(offer.Id);
		}
	}

	public void OnShareClicked()
	{
		SharePhotoScript.ShareCharacter(_characters[_shown].Id);
	}
}
