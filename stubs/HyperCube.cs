// Stand-in for the HyperCube platform SDK: ads and achievements only log themselves, popups log
// their message, and saves go to a JSON file under Application.persistentDataPath.
using System;
using System.IO;
using SampleClassLibrary;
using UnityEngine;

public class HyperCubePlatform
{
	public static HyperCubePlatform Instance = new HyperCubePlatform();
	// Only a test sets these: no rewarded video to show, or one the player does not finish.
	public bool RewardedVideoAvailable = true;
	public bool RewardedVideoFinished = true;

	public void DisplayAdBanner(string placement, Action<bool> onDisplayed, bool show)
	{
		Debug.Log("Ad banner " + placement);
		onDisplayed(true);
	}

	public void HideAdBanner()
	{
		Debug.Log("Ad banner hidden");
	}

	public void DisplayInterstitialAd(string placement, Action<bool> onClosed)
	{
		Debug.Log("Interstitial " + placement);
		onClosed(true);
	}

	public bool IsRewardedVideoAvailible(string placement)
	{
		return RewardedVideoAvailable;
	}

	public void DisplayRewardedVideo(string placement, Action<bool, bool> onClosed)
	{
		Debug.Log("Rewarded video " + placement);
		onClosed(RewardedVideoAvailable, RewardedVideoAvailable && RewardedVideoFinished);
	}

	public void ReportAchievementSignal(string id, int value, bool isIncremental, bool notify)
	{
		Debug.Log("Achievement " + id + " " + value);
	}

	public void SaveGame(bool toCloud)
	{
		HyperCubeSaveManager.Instance.Save();
	}
}

public class HyperCubeCanvas
{
	public static HyperCubeCanvas Instance = new HyperCubeCanvas();

	// The player answers that they stay.
	public void DisplayExitgame(CallbackInvoker.EventCallback onClosed)
	{
		Debug.Log("Exit game prompt");
		onClosed(null);
	}

	public void ShowMessagePopup(string message, string title, string button, bool hasCancel, bool localize, CallbackInvoker.EventCallback onClosed, string cancelButton)
	{
		Debug.Log("Popup: " + LocalizationManager.Instance.Localize(message));
	}
}

public class HyperCubeGameSaveContainer
{
	public GameProgressData GameSave = new GameProgressData();
}

public class HyperCubeSaveManager
{
	private static string _path = Path.Combine(Application.persistentDataPath, "save.json");
	public static HyperCubeSaveManager Instance = new HyperCubeSaveManager();
	public HyperCubeGameSaveContainer GameSaveContainer = File.Exists(_path) ? JsonUtility.FromJson<HyperCubeGameSaveContainer>(File.ReadAllText(_path)) : new HyperCubeGameSaveContainer();

	public void Save()
	{
		File.WriteAllText(_path, JsonUtility.ToJson(GameSaveContainer));
	}
}
