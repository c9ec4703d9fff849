/*
 * Runs the home menu. It starts a game, showing an interstitial first unless ads are disabled, and
 * it offers a tutorial replay. On the first enable it copies the loading screen's title; on later
 * enables it sets a randomly generated subtitle. _canCloseGame controls whether Escape opens the
 * exit-game popup. It is cleared while a game is starting, while the tutorial popup is open or
 * while the exit popup is showing. Closing those popups sets it back through callbacks.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class HomeMenuController : MonoBehaviour
{
	public GameObject TutoPopup;
	public Text FakeTitleText;
	private bool _canCloseGame = false;
	private bool _firstTime = true;
    public TextLocalizer TapToPlayText;
    public Text FakeTitleTextLoadingScreen;

	public void StartNewGame()
	{
		_canCloseGame = false;
		// With ads the game starts inside the interstitial callback; the callback's bool is
		// ignored, so the game starts either way.
		if(GameManager.Instance.AreAdsDisabled())
			GameManager.Instance.StartaNewGame();
		else
			HyperCubePlatform.Instance.DisplayInterstitialAd("FirstPlayInterstitial", b => GameManager.Instance.StartaNewGame());
    }

	void OnEnable()
	{
		// The first enable reuses the loading screen's title text so the menu shows the same
		// subtitle.
		if(_firstTime)
		{
			SetFakeTitle(FakeTitleText, FakeTitleTextLoadingScreen.text);
			_firstTime = false;
		}
		else
			SetFakeTitle(FakeTitleText);
		_canCloseGame = true;
		UpdateDisplay();
		TutoPopup.SetActive(false);
		GameManager.Instance.GameView.GamePlay.gameObject.SetActive(true);
	}

	/// <summary>
	/// Sets the text, then sizes its horizontal offsets so the wrapped height fits. It first widens
	/// the text to ±470.5. If the preferred height is above 178, it tries again with a fresh
	/// generated subtitle, because defaultText is cleared after one use. If the height is from 89
	/// to 178, it narrows the width in steps of 10 until the height reaches 178 or the range drops
	/// to 90, then undoes the last step. For example, if the height first reaches 178 at 300.5, the
	/// final range is 310.5.
	/// </summary>
	public static void SetFakeTitle(Text text, string defaultText = null)
	{
		bool adjusted = false;
		do
		{
			if(string.IsNullOrEmpty(defaultText))
				text.text = GenerateSubTitle();
			else
			{
				text.text = defaultText;
				defaultText = null;
			}
			UnityEngine.RectTransform rectTransform = text.transform as UnityEngine.RectTransform;
			UnityEngine.Vector2 offsetMin = rectTransform.offsetMin;
			UnityEngine.Vector2 offsetMax = rectTransform.offsetMax;
			const float maxRange = 470.5f;
			float range = maxRange;
			offsetMin.x = -range;
			offsetMax.x = range;
			rectTransform.offsetMin = offsetMin;
			rectTransform.offsetMax = offsetMax;
			if(text.preferredHeight <= 178f)
			{
				adjusted = true;
				if(text.preferredHeight >= 89f)
				{
					do
					{
						range -= 10f;
						offsetMin.x = -range;
						offsetMax.x = range;
						rectTransform.offsetMin = offsetMin;
						rectTransform.offsetMax = offsetMax;
					} while(range > 90f && text.preferredHeight < 178f);
					range += 10f;
					offsetMin.x = -range;
					offsetMax.x = range;
					rectTransform.offsetMin = offsetMin;
					rectTransform.offsetMax = offsetMax;
				}
			}
		} while(!adjusted);
	}

	private void OnDisable()
	{
		_canCloseGame = false;
	}

	public void UpdateDisplay()
	{
		TapToPlayText.LocalizeText();
		GameManager.Instance.UpdateCurrencyDisplay();
	}

	void Update()
	{
		// Needs _canCloseGame and no open popup; the flag is cleared first so the exit popup opens
		// only once until its close callback sets it again.
		if(_canCloseGame && !MonoBehaviourPopup.APopIsDisplayed && Input.GetKeyUp(KeyCode.Escape))
		{
			_canCloseGame = false;
			HyperCubeCanvas.Instance.DisplayExitgame(OnExitGamePopupClosed);
		}
		// Escape closes the tutorial popup. The exit popup is allowed again only after the 0.5
		// delay, so the same key press cannot reach it.
		if(Input.GetKeyUp(KeyCode.Escape) && TutoPopup.activeInHierarchy)
		{
			TutoPopup.SetActive(false);
			CallbackInvoker.Instance.InvokeCallback(ReEnableClose, null, 0.5f);
		}
	}

	private void ReEnableClose(object param)
	{
		_canCloseGame = true;
	}

	void OnExitGamePopupClosed(object param)
	{
		_canCloseGame = true;
	}

	public void SetTutorialModeAndPlay(bool autoOpen = false)
	{
		if (autoOpen)
		{
			// Called with autoOpen when the menu suggests the replay itself; the auto-replay
			// counter is reset and the suggestion is tracked.
			GameManager.AutoReplayTutoPopupCounter = 0;
			AnalyticsManager.Instance.TrackDesign("SuggestReplayTutorial");
			Debug.Log("<color=red>Track Track Suggest replay tutorial</color>");
		}
		_canCloseGame = false;
		TutoPopup.SetActive(true);
	}

	public void CancelReplayTotorial()
	{
		TutoPopup.SetActive(false);
		_canCloseGame = true;
	}

	public void ReplayTutorial()
	{
		GameManager.AutoReplayTutoPopupCounter = 0;
		TutoPopup.SetActive(false);
		// Tutorial mode is switched on before StartNewGame so the new game starts as a tutorial.
		GameManager.Instance.TutorialModeIsOn = true;
		Debug.Log("<color=red>Track TutorialReplay</color>");
		AnalyticsManager.Instance.TrackDesign("TutorialReplay");
		StartNewGame();
	}

	/// <summary>
	/// Picks one of six templates and fills each placeholder with a random word from its list.
	/// Unity's integer Random.Range never returns the upper bound, so each index stays in range.
	/// For example, "and the (object) of (qualifier)" could become "and the Temple of Fire".
	/// </summary>
	static string GenerateSubTitle()
	{
		string[] templates = { "and the (adj) (object)", "and the (adj) (object) of (qualifier)", "and the (object) of (qualifier)", "and the (subject) of the (object) of (qualifier)", "and the (subject) of the (adj) (object)", "and the (subject) of the (adj) (object) of (qualifier)" };
		string template = templates[UnityEngine.Random.Range(0, templates.Length)];

		string[] subjects = { "Fate", "Destiny", "Curse", "Fear", "Shadow", "Plague", "Raiders", "Escape", "Descent", "Treasure", "Return", "Pursuit", "Legend", "Prophecy", "Deception", "Abyss", "Adventure" };
		string[] objects = { "Book", "Temple", "Desert", "Mountain", "Volcano", "Jungle", "Spirit", "Pyramid", "Warrior", "Scorpion", "Scarab", "Skull", "Ark", "Armadillo", "Crypt", "Castle", "Dragon", "Fortress", "Wizard", "Idol", "Scepter", "Sword", "Ring", "Sushi", "Spear", "Kings", "Thieves", "Labrador", "Cavern", "Tamagochi", "GameBoy", "Tweet", "Gate", "Toaster", "Lobster" };
		string[] qualifiers = { "War", "Doom", "Hell", "Glory", "Jade", "Darkness", "Pixels", "Beer", "the Night", "Dreams", "Evil", "Fire", "Ice", "the Winds", "Fate", "Code", "Shame", "Wax", "Goo", "Poo", "Fortune", "Love", "Danger", "Fear", "Destiny" };
		string[] adjectives = { "Golden", "Dark", "Holy", "Forbidden", "Crystal", "Haunted", "Mighty", "Green", "Red", "Pixel", "Voxel", "Magic", "Lost", "Shining", "Jelly", "Ninja", "Vegan", "Lava", "Flying", "Zombie", "Golden" };

		template = template.Replace("(subject)", subjects[UnityEngine.Random.Range(0, subjects.Length)]);
		template = template.Replace("(object)", objects[UnityEngine.Random.Range(0, objects.Length)]);
		template = template.Replace("(qualifier)", qualifiers[UnityEngine.Random.Range(0, qualifiers.Length)]);
		template = template.Replace("(adj)", adjectives[UnityEngine.Random.Range(0, adjectives.Length)]);
		return template;
	}
}
