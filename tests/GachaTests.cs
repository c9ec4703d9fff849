/*
 * Drives the character gacha and the select screen through the menu controller, then checks the
 * save, the on-screen texts and the counted log lines. Draws and rerolls change
 * Save.SelectedCharacter and Save.OwnedCharacters, so most tests read the drawn character from
 * there after GoToCatGatcha instead of forcing one. Select-screen tests start from GoToSelectCat
 * and move between characters by index.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GachaTests : SceneTest
{
	IndyGacha Gacha => Game.MenuController.Gacha;
	IndySelectMenuController Select => Game.MenuController.SelectMenu;

	[Fact]
	public void OpeningTheGachaDrawsShowsAndSavesANewCharacter()
	{
		Game.MenuController.GoToCatGatcha();
		string drawn = Save.SelectedCharacter;
		Assert.Contains(drawn, Save.OwnedCharacters);
		Assert.Equal(LocalizationManager.Instance.Localize(drawn).ToUpper(), Gacha.CatName.text);
		Assert.Equal("New character!", Gacha.CatOwned.text);
		// A newly created save manager is checked as well as Save, so the selection must be
		// reachable through the save container and not only through the in-memory save.
		Assert.Equal(drawn, new HyperCubeSaveManager().GameSaveContainer.GameSave.SelectedCharacter);
		// The fog's red channel is compared as a byte over 255, the form Unity's float colour
		// channels take.
		Assert.Equal(0x29 / 255f, Game.MenuController.Gameplay.FogMaterial.color.r);
	}

	[Fact]
	public void TheDrawLeavesOutIndyAndReplacesTheLastCharacter()
	{
		Game.MenuController.GoToCatGatcha();
		for(int draw = 0; draw < 20; draw++)
		{
			Gacha.InitGacha(false);
			Assert.NotEqual("Indy", Save.SelectedCharacter);
		}
		// Twenty draws still leave one child under CharacterRoot, so each draw replaces the shown
		// model instead of adding another.
		Assert.Single(Gacha.CharacterRoot.transform.Cast<Transform>());
	}

	[Fact]
	public void OneRerollThroughAVideoGivesAnotherCharacter()
	{
		Game.MenuController.GoToCatGatcha();
		string first = Save.SelectedCharacter;
		ButtonBehaviour button = Gacha.ReRollOnBTN_wad.GetComponent<ButtonBehaviour>();
		button.Click();
		Assert.Equal(1, Count("Rewarded video GachaReRollReward"));
		Assert.NotEqual(first, Save.SelectedCharacter);
		// The replaced character leaves the owned set, so a video reroll swaps the new character
		// in rather than adding one.
		Assert.DoesNotContain(first, Save.OwnedCharacters);
		button.Click();
		// The video reward is still counted once after the second click, so only one reroll per
		// visit goes through a video.
		Assert.Equal(1, Count("Rewarded video GachaReRollReward"));
	}

	[Fact]
	public void ARerollNeverGivesTheLastCharacterAgain()
	{
		Game.MenuController.GoToCatGatcha();
		for(int reroll = 0; reroll < 20; reroll++)
		{
			string last = Save.SelectedCharacter;
			Gacha.OnChangeClicked();
			Assert.NotEqual(last, Save.SelectedCharacter);
		}
	}

	[Fact]
	public void AnUnfinishedVideoShowsTheCancelMessageAndNoVideoDoesNothing()
	{
		HyperCubePlatform.Instance.RewardedVideoFinished = false;
		Game.MenuController.GoToCatGatcha();
		string first = Save.SelectedCharacter;
		Gacha.OnChangeClicked();
		Assert.Equal(1, Count("Popup: Watch the whole video"));
		HyperCubePlatform.Instance.RewardedVideoAvailable = false;
		Gacha.OnChangeClicked();
		// Count("Popup:") stays at 1, so with no video available the click shows no popup at all,
		// and neither click changes the selection.
		Assert.Equal(1, Count("Popup:"));
		Assert.Equal(first, Save.SelectedCharacter);
	}

	[Fact]
	public void WithAdsDisabledTheRerollIsFreeAndKeepsAnOwnedCharacter()
	{
		Save.AdsDisabled = true;
		// Ninja, Ramses and Luna are owned before the draw, and the draw skips Indy, so any drawn
		// character is already owned.
		Save.OwnedCharacters.UnionWith(new[] { "Ninja", "Ramses", "Luna" });
		Game.MenuController.GoToCatGatcha();
		Assert.Equal("Already owned", Gacha.CatOwned.text);
		Assert.False(Shown("ReRollOnBTN_wad"));
		string first = Save.SelectedCharacter;
		// The free button is clicked by its scene name; no rewarded video is logged, and the
		// earlier character stays owned.
		GameObject.Find("ReRollOnBTN_free").SendMessage("Click");
		Assert.Equal(0, Count("Rewarded video"));
		Assert.NotEqual(first, Save.SelectedCharacter);
		Assert.Contains(first, Save.OwnedCharacters);
	}

	[Fact]
	public void EscapeAfterTheDrawReportsTheUnlocksAndShowsTheSelectScreen()
	{
		Game.MenuController.GoToCatGatcha();
		// This escape comes before OnGachaDisplayed and leaves the gacha open; only the escape
		// after it reports the unlocks and moves on.
		PressEscape();
		Assert.True(Shown("Gacha"));
		Gacha.OnGachaDisplayed();
		PressEscape();
		Assert.Equal(1, Count("Analytics CharacterUnlocked 2"));
		Assert.Equal(1, Count("Achievement UnlockedAdventurers 1"));
		Assert.Equal(1, Count("Achievement UnlockedAllAdventurers 0"));
		Assert.True(Shown("SelectMenu"));
	}

	[Fact]
	public void OwningEveryCharacterOfferUnlocksAll()
	{
		// With every other character owned before the draw, OK reports UnlockedAllAdventurers with
		// 1 instead of the 0 seen in the escape test.
		Save.OwnedCharacters.UnionWith(new[] { "Ninja", "Ramses", "Luna" });
		Game.MenuController.GoToCatGatcha();
		Gacha.OnOKClicked();
		Assert.Equal(1, Count("Achievement UnlockedAllAdventurers 1"));
	}

	[Fact]
	public void ShareSendsTheDrawnCharacter()
	{
		Game.MenuController.GoToCatGatcha();
		Gacha.OnShareClicked();
		Assert.Equal(1, Count("Share " + Save.SelectedCharacter));
	}

	[Fact]
	public void HideUIMakesTheRerollTextsAndButtonsTransparent()
	{
		Game.MenuController.GoToCatGatcha();
		Gacha.HideUI(true);
		Assert.Equal(0, Gacha.RerollTextFree.color.a);
		// Hiding also turns off greying on the video reroll button, which is the parent of its
		// text.
		Assert.False(Gacha.RerollTextWAD.transform.parent.GetComponent<ButtonBehaviour>().AllowGreying);
		Gacha.HideUI(false);
		Assert.Equal(1, Gacha.OKButtonImage.color.a);
	}

	[Fact]
	public void PlayStartsAGameWithTheShownCharacter()
	{
		Save.OwnedCharacters.Add("Ninja");
		Game.MenuController.GoToSelectCat();
		Select.CharactersManager.ShowCharacter(1);
		Select.PlayWithSelectedCharacter();
		Assert.Equal("Ninja", Save.SelectedCharacter);
		Assert.True(Shown("GameView"));
	}

	[Fact]
	public void BuyingTheShownCharacterNeedsEnoughCoins()
	{
		Game.MenuController.GoToSelectCat();
		// Index -3 is expected to show Ninja, the same character that index 1 shows in the play
		// test above.
		Select.CharactersManager.ShowCharacter(-3);
		Save.Coins = 199;
		Select.PurchaseSelectedCharacter();
		Assert.DoesNotContain("Ninja", Save.OwnedCharacters);
		Assert.False(Select.IsClosable);
		Save.Coins = 250;
		Select.PurchaseSelectedCharacter();
		Assert.Contains("Ninja", Save.OwnedCharacters);
		// 199 coins buy nothing and keep the screen unclosable, while 250 coins leave 50, so the
		// price is 200.
		Assert.Equal("50", Game.CoinsText.text);
		Assert.True(Select.IsClosable);
	}

	[Fact]
	public void EscapeOnTheSelectScreenRebuildsTheLevelAndGoesHome()
	{
		Game.MenuController.GoToSelectCat();
		PressEscape();
		Assert.Equal(1, Count("GamePlay BuildLevel"));
		Assert.True(Shown("HomeMenu"));
	}

	[Fact]
	public void GotoGachaTracksItsPlacementAndShowsTheGacha()
	{
		Game.MenuController.GoToSelectCat();
		Select.GotoGacha();
		Assert.Equal(1, Count("Analytics CharacterGacha  [Placement, SelectCharacter]"));
		Assert.True(Shown("Gacha"));
	}

	[Fact]
	public void TheSelectScreenSharesAndHidesItsUIAroundARewardPopup()
	{
		Game.MenuController.GoToSelectCat();
		Select.ShareCharacter();
		Assert.Equal(1, Count("Share Indy"));
		Select.HideUIForRewardPopup();
		// The first check fails if any one of the three is still shown; the second needs all three
		// back.
		Assert.False(Shown("Banner") || Shown("ButtonsHolder") || Shown("CharacterName"));
		Select.ShowUIAfterRewardPopup();
		Assert.True(Shown("Banner") && Shown("ButtonsHolder") && Shown("CharacterName"));
	}
}
