/*
 * Build wires every reference before anything wakes: each object is made inactive, or under the
 * still-inactive root, so no Awake or OnEnable runs until the root is activated last. That
 * activation wakes behaviours depth-first in creation order, so GameManager and CallbackInvoker,
 * on the root's first child, set their Instance fields before any later object enables. New and
 * New<T> make one named object, set its own active flag and parent it; ReRollButton builds the two
 * gacha re-roll buttons the same way.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What Unity's scene load would do: builds every object that the scripts' fields name and wires
/// them under one root, activated last, with the home menu showing.
/// </summary>
public static class Scene
{
	public static GameObject Build()
	{
		// Drops the objects and coroutines of any earlier scene, so GameObject.Find only sees what
		// Build makes.
		Engine.NewScene();
		GameObject root = New("Scene", null);
		GameManager manager = New<GameManager>("GameManager", root, true);
		manager.gameObject.AddComponent<CallbackInvoker>();
		manager.CoinsText = New<Text>("CoinsText", root, true);
		// Parented to the root, not the home menu, so hiding the home menu leaves this title
		// alone.
		Text loadingTitle = New<Text>("FakeTitleTextLoadingScreen", root);
		loadingTitle.text = "and the Golden Idol";
		GamePlayScript gamePlay = New<GamePlayScript>("GamePlay", root);
		// One share object serves both the selector and the gacha.
		SharePhotoScript share = New<SharePhotoScript>("SharePhotoScript", root, true);

		MenuController menu = manager.MenuController = New<MenuController>("Menu", root, true);
		menu.Gameplay = gamePlay;
		// Home is the only menu created active, so the scene starts on it; select and gacha wait
		// for MenuController.Show.
		HomeMenuController home = menu.HomeMenu = New<HomeMenuController>("HomeMenu", root, true);
		home.TutoPopup = New("TutoPopup", home.gameObject);
		home.FakeTitleText = New<Text>("FakeTitleText", home.gameObject, true);
		home.FakeTitleText.fontSize = 64;
		home.FakeTitleTextLoadingScreen = loadingTitle;
		home.TapToPlayText = New<TextLocalizer>("TapToPlayText", home.gameObject, true);
		home.TapToPlayText.Key = "tap_to_play";
		// TextLocalizer.LocalizeText writes through GetComponent<Text>, which would give null
		// without this component.
		home.TapToPlayText.gameObject.AddComponent<Text>();

		IndySelectMenuController select = menu.SelectMenu = New<IndySelectMenuController>("SelectMenu", root);
		select.Banner = New("Banner", select.gameObject, true);
		select.ButtonsHolder = New("ButtonsHolder", select.gameObject, true);
		select.CharactersManager = New<IndySelector>("CharactersManager", select.gameObject, true);
		select.CharactersManager.SharePhotoScript = share;
		select.CharactersManager.CharacterName = New<Text>("CharacterName", select.gameObject, true);
		// The same Text the selector writes names into, held by the menu as its GameObject.
		select.CharacterName = select.CharactersManager.CharacterName.gameObject;

		IndyGacha gacha = menu.Gacha = New<IndyGacha>("Gacha", root);
		gacha.GameGameObject = gamePlay.gameObject;
		gacha.GachaGameObject = New("GachaGameObject", root);
		gacha.GachaAnimatior = gacha.GachaGameObject.AddComponent<Animator>();
		gacha.CharacterRoot = New("CharacterRoot", gacha.GachaGameObject, true);
		gacha.SharePhotoScript = share;
		gacha.Blocker = New("Blocker", gacha.gameObject);
		gacha.CatName = New<Text>("CatName", gacha.gameObject, true);
		gacha.CatOwned = New<Text>("CatOwned", gacha.gameObject, true);
		gacha.OKButtonImage = New<Image>("OKButtonImage", gacha.gameObject, true);
		gacha.ReRollOnBTN_wadImage = ReRollButton("ReRollOnBTN_wad", gacha, out gacha.ReRollOnBTN_wad, out gacha.RerollTextWAD);
		gacha.ReRollOnBTN_freeImage = ReRollButton("ReRollOnBTN_free", gacha, out gacha.ReRollOnBTN_free, out gacha.RerollTextFree);

		GameViewScript view = manager.GameView = New<GameViewScript>("GameView", root);
		view.gameObject.AddComponent<Animator>();
		view.GamePlay = gamePlay;
		view.ScoreDisplayer = New("ScoreDisplayer", view.gameObject);
		view._pauseButton = New("PauseButton", view.gameObject);
		view.FPSDisplay = New("FPSDisplay", view.gameObject);
		view._endGameSound = New<AudioSource>("EndGameSound", view.gameObject, true);
		view.ResumeSound = New<AudioSource>("ResumeSound", view.gameObject, true);
		// The field keeps the popup's GameObject, not the PausePopup component.
		view._pausePopup = New<PausePopup>("PausePopup", view.gameObject).gameObject;
		view.Continuepopup = New<ContinuePopup>("ContinuePopup", view.gameObject);
		view.Continuepopup.CoinsButton = New("CoinsButton", view.Continuepopup.gameObject, true);
		view.Continuepopup.AdButton = New("AdButton", view.Continuepopup.gameObject, true);
		view.CancelContinuePopup = New<ContinueCancelledPopup>("CancelContinuePopup", view.gameObject);
		view.transitionToResumeControl = New<TransitionToResumeController>("TransitionToResume", view.gameObject);
		// The countdown writes its digits through GetComponent<Text> on this object.
		view.transitionToResumeControl.gameObject.AddComponent<Text>();
		TutorialHandler tutorial = view.TutorialHandler = New<TutorialHandler>("TutorialHandler", view.gameObject);
		// DisplayTutorialStep shows Steps[i] only where i equals its argument, so steps 0 to 2 map
		// to these three objects in order.
		tutorial.Steps = new GameObject[] { New("Step0", tutorial.gameObject), New("Step1", tutorial.gameObject), New("Step2", tutorial.gameObject) };
		tutorial.MatrixHand = New("MatrixHand", tutorial.gameObject);
		tutorial.StopStepsHand = New("StopStepsHand", tutorial.gameObject, true);
		// A child of the root, not of GameView, so showing the score card does not depend on the
		// game view being active.
		view._scoreCardScript = New<ScoreCardScript>("ScoreCard", root);

		root.SetActive(true);
		return root;
	}

	// A re-roll button with its Image and its text, each carrying a ButtonBehaviour.
	static Image ReRollButton(string name, IndyGacha gacha, out GameObject button, out Text text)
	{
		button = New(name, gacha.gameObject, true);
		button.AddComponent<ButtonBehaviour>().OnClick.AddListener(gacha.OnChangeClicked);
		text = New<Text>("RerollText", button, true);
		text.gameObject.AddComponent<ButtonBehaviour>();
		return button.AddComponent<Image>();
	}

	/// <summary>
	/// The object's own flag is set before parenting, so the Refresh that SetParent runs sees the
	/// final state; a null parent makes a root object.
	/// </summary>
	static GameObject New(string name, GameObject parent, bool active = false)
	{
		GameObject go = new GameObject(name);
		go.SetActive(active);
		go.transform.SetParent(parent?.transform, false);
		return go;
	}

	/// <summary>
	/// New, then one T added; T needs a public parameterless constructor because AddComponent does
	/// new T().
	/// </summary>
	static T New<T>(string name, GameObject parent, bool active = false) where T : Component, new()
	{
		return New(name, parent, active).AddComponent<T>();
	}
}
