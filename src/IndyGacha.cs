/*
 * Runs the character gacha screen. On enable it sets fog and ambient colors and draws a character
 * from the configured character offers. The drawn character is added to the save and selected at
 * once, and its model replaces the one under CharacterRoot. A re-roll is offered once per draw: it
 * needs a rewarded video, or is free when ads are disabled. Before drawing again, Reroll takes
 * back a character that was not owned before this draw. Escape or OK goes on to character
 * selection after reporting analytics and achievements.
 */
using SampleClassLibrary;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IndyGacha : MonoBehaviour
{
	public GameObject Blocker;
	public GameObject ReRollOnBTN_wad;
	public GameObject ReRollOnBTN_free;
	public GameObject GameGameObject;
	public GameObject GachaGameObject;
	public Animator GachaAnimatior;
	public GameObject CharacterRoot;
	public SharePhotoScript SharePhotoScript;
	public Text CatName;
	public Text CatOwned;
	private string _charcaterGiven = string.Empty;
	private string lastCharGiven = string.Empty;
	/// <summary>
	/// Set by the display animation callback and cleared on any action, so Escape works only while
	/// the result is on screen and no action is under way.
	/// </summary>
	private bool _isClosable;
	/// <summary>
	/// Whether the drawn character was owned before this draw; Reroll uses it to decide whether to
	/// take the character back out of the save.
	/// </summary>
	private bool _givenCharIsOwned = false;
	public Text RerollTextWAD;
	public Text RerollTextFree;
	public Image OKButtonImage;
	public Image ReRollOnBTN_wadImage;
	public Image ReRollOnBTN_freeImage;

	public void OnGachaDisplayed()
	{
		_isClosable = true;
	}

	public void OnEnable()
	{
		Color bgColor, ambiantColor;
		// Parse failures are not checked here; the parsed colors go straight to the fog material
		// and the ambient light.
		ColorUtility.TryParseHtmlString("#293A2EFF", out bgColor);
		GameManager.Instance.MenuController.Gameplay.FogMaterial.color = bgColor;
		ColorUtility.TryParseHtmlString("#7166AAFF", out ambiantColor);
		UnityEngine.RenderSettings.ambientLight = ambiantColor;
		InitGacha(false);
	}

	public void InitGacha(bool reRoll)
	{
		_givenCharIsOwned = false;
		GameGameObject.SetActive(false);
		GachaGameObject.SetActive(true);
		List<string> adChars = new List<string>();
		GameConfig _config = LocalRegistryManager.GetLocalRegistry().Config;
		GameProgressData _gameSave = HyperCubeSaveManager.Instance.GameSaveContainer.GameSave;

		// Every character offer except "Indy" can be drawn; at least one of them must load from
		// Resources, or the loop below never ends.
		foreach (Offer offer in _config.Offers)
		{
			if (offer.Content == "Character" && offer.Id != "Indy")
				adChars.Add(offer.Id);
		}
		_charcaterGiven = null;
		UnityEngine.GameObject go = null;
		int count = 0;
		bool sameAsLast = false;
		bool alreadyLocked = false;
		// Draws until a character prefab loads. On a re-roll it also draws again if the result
		// matches the previous gift, or if the first loaded pick is already owned. That second
		// rule applies only when count is 1, so a later owned pick is accepted. Any model from a
		// rejected pick is destroyed at the top of the next pass.
		do
		{
			if(go != null)
			{
				GameObject.Destroy(go);
				go = null;
			}
			_charcaterGiven = adChars[UnityEngine.Random.Range(0, adChars.Count)];
			UnityEngine.GameObject assetGo = Resources.Load<UnityEngine.GameObject>(_charcaterGiven);
			if(assetGo != null)
			{
				go = GameObject.Instantiate(assetGo);
				go.name = "Indy";
				go.GetComponent<CharacterScript>().Boost = 1;
			}
			if(go != null)
			{
				count++;
				sameAsLast = _charcaterGiven == lastCharGiven;
				alreadyLocked = _gameSave.OwnedCharacters.Contains(_charcaterGiven) && count == 1;
			}
		}while(go == null || reRoll && (sameAsLast || alreadyLocked));
		lastCharGiven = _charcaterGiven;


		// Ownership is checked before the Add below, so it reflects the state before this draw.
		_givenCharIsOwned = _gameSave.OwnedCharacters.Contains(_charcaterGiven);
        CatName.text = LocalizationManager.Instance.Localize(_charcaterGiven).ToUpper();
		CatOwned.text = LocalizationManager.Instance.Localize(_givenCharIsOwned ? "gacha_already_owned" : "gacha_new_character");
		_gameSave.OwnedCharacters.Add(_charcaterGiven);
        _gameSave.SelectedCharacter = _charcaterGiven;
		_gameSave.TutoGachaDisplayed = true;
		HyperCubePlatform.Instance.SaveGame(false);

		// The old model is found by the "Indy" name set on every spawned model and destroyed, so
		// only the new one stays under CharacterRoot.
		Transform IndyTransform = CharacterRoot.transform.FindChild("Indy");
		if(IndyTransform!=null)
			Destroy(IndyTransform.gameObject);
		// The model's own Animator is removed; the gacha animator is rebound at the end of the
		// frame instead.
		Destroy(go.GetComponent<Animator>());
		go.transform.SetParent(CharacterRoot.transform, false);
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		// With ads disabled the re-roll is free.
		bool adsDisabled = GameManager.Instance.AreAdsDisabled();
		// The re-roll button works only on a first draw, never after a re-roll, and only if a
		// rewarded video is ready or ads are disabled.
		bool activateRerollButton = !reRoll && (HyperCubePlatform.Instance.IsRewardedVideoAvailible("GachaReRollReward") || adsDisabled);

		// Only one re-roll button is shown: the ad button when ads are on, the free button when
		// they are off.
		ReRollOnBTN_wad.SetActive(!adsDisabled);
		ReRollOnBTN_free.SetActive(adsDisabled);

		ReRollOnBTN_wad.GetComponent<ButtonBehaviour>().Interactable = activateRerollButton;
		ReRollOnBTN_free.GetComponent<ButtonBehaviour>().Interactable = activateRerollButton;
		this.StartCoroutine(RebindAndStartAfterNextFrame());
	}

	/// <summary>
	/// Waits for the end of the frame so the new model is in place, then rebinds the gacha animator
	/// so the display animation restarts with it.
	/// </summary>
	public IEnumerator RebindAndStartAfterNextFrame()
	{
		yield return new WaitForEndOfFrame();
		GachaAnimatior.Rebind();
		yield return null;
	}

	void OnDisable()
	{
		_isClosable = false;
		GachaGameObject.SetActive(false);
	}

	public void OnOKClicked()
	{
		_isClosable = false;
		GameProgressData _gameSave = HyperCubeSaveManager.Instance.GameSaveContainer.GameSave;
		AnalyticsManager.Instance.TrackDesign("CharacterUnlocked", _gameSave.OwnedCharacters.Count, new Dictionary<string, object> { { "CountOfCharacters", _gameSave.OwnedCharacters.Count.ToString() } });
		// Achievement progress is the owned count minus one; the all-characters signal sends 1 or
		// 0.
		HyperCubePlatform.Instance.ReportAchievementSignal("UnlockedAdventurers", _gameSave.OwnedCharacters.Count - 1, true, false);
		if(GameManager.Instance.AreAllCharsInOffersUnlocked())
			HyperCubePlatform.Instance.ReportAchievementSignal("UnlockedAllAdventurers", 1, true, true);
		else
			HyperCubePlatform.Instance.ReportAchievementSignal("UnlockedAllAdventurers", 0, true, true);
		GameManager.Instance.MenuController.GoToSelectCat();
	}

	public void OnShareClicked()
	{
		this.SharePhotoScript.ShareCharacter(this._charcaterGiven);
	}

	public void OnChangeClicked()
	{
		_isClosable = false;
		bool adsDisabled = GameManager.Instance.AreAdsDisabled();
		if(!adsDisabled)
			HyperCubePlatform.Instance.DisplayRewardedVideo("GachaReRollReward", AdFinishedCallback);
		else
			Reroll();
	}

	void AdFinishedCallback(bool adDisplayed, bool rewardValidated)
	{
		Debug.Log("-- Gacha ReRoll -- Received ad CB");
		// A validated reward re-rolls. An ad that was shown without a reward shows a message
		// popup. If neither happened, nothing is done.
		if (rewardValidated == true)
		{
			Reroll();
		}
		else if (adDisplayed == true)
		{
			HyperCubeCanvas.Instance.ShowMessagePopup("cancelcontinue_message", null, "ok_button", false, true, null, "ok_button");
		}
	}

	private void Reroll()
	{
		AnalyticsManager.Instance.TrackDesign("Reroll");
		GachaAnimatior.SetTrigger("Rewind"); // rewind animation then display again
		// A character that was new in this draw is removed again, so skipping it does not keep it
		// unlocked.
		if (!_givenCharIsOwned)
		{
			HyperCubeSaveManager.Instance.GameSaveContainer.GameSave.OwnedCharacters.Remove(_charcaterGiven);
		}
		GameManager.Instance.MenuController.GachaReRoll();
    }

	private void Update()
	{
		if(_isClosable && !MonoBehaviourPopup.APopIsDisplayed && Input.GetKeyUp(KeyCode.Escape))
		{
			_isClosable = false;
			OnOKClicked();
		}
	}

	/// <summary>
	/// Sets the alpha of the re-roll texts and the button images to 0 when hiding and 1 when
	/// showing. While hidden, it also turns off greying and text-alpha handling on the re-roll
	/// buttons and their parents.
	/// </summary>
	public void HideUI(bool hide = false)
	{
		Color color;
		color = RerollTextWAD.color;
		color.a = hide?0:1;
		RerollTextWAD.transform.parent.GetComponent<ButtonBehaviour>().AllowGreying = !hide;
		RerollTextWAD.transform.parent.GetComponent<ButtonBehaviour>().AllowAlphaText = !hide;
		RerollTextWAD.GetComponent<ButtonBehaviour>().AllowGreying = !hide;
		RerollTextWAD.GetComponent<ButtonBehaviour>().AllowAlphaText = !hide;
		RerollTextWAD.color = color;
		color = RerollTextFree.color;
		RerollTextFree.transform.parent.GetComponent<ButtonBehaviour>().AllowGreying = !hide;
		RerollTextFree.transform.parent.GetComponent<ButtonBehaviour>().AllowAlphaText = !hide;
		RerollTextFree.GetComponent<ButtonBehaviour>().AllowGreying = !hide;
		RerollTextFree.GetComponent<ButtonBehaviour>().AllowAlphaText = !hide;
		color.a = hide?0:1;
		RerollTextFree.color = color;
		color = OKButtonImage.color;
		color.a = hide?0:1;
		OKButtonImage.color = color;
		color = ReRollOnBTN_wadImage.color;
		color.a = hide?0:1;
		ReRollOnBTN_wadImage.color = color;
		color = ReRollOnBTN_freeImage.color;
		color.a = hide?0:1;
		ReRollOnBTN_freeImage.color = color;
	}
}
