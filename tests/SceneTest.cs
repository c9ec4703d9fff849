/*
 * Base for the scene tests: the constructor resets shared singletons and builds the scene, and the
 * helpers read console output, find scene objects by name and advance time in fixed frames.
 */
using System;
using System.IO;
using SampleClassLibrary;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a new scene and a new save, and reads what the stand-ins log.
public abstract class SceneTest
{
	private StringWriter _log = new StringWriter();
	protected GameManager Game;

	protected SceneTest()
	{
		HyperCubeSaveManager.Instance = new HyperCubeSaveManager { GameSaveContainer = new HyperCubeGameSaveContainer() };
		HyperCubePlatform.Instance = new HyperCubePlatform();
		MonoBehaviourPopup.APopIsDisplayed = false;
		Scene.Build();
		Game = GameManager.Instance;
		// Output is redirected only after Scene.Build, so Count sees only what the test itself
		// causes.
		Console.SetOut(_log);
	}

	protected string Logs => _log.ToString();

	protected GameProgressData Save => Game.GetCurrentSave().GameSave;

	/// <summary>
	/// Splitting gives one more piece than there are matches: "a X b X" splits into three, which
	/// counts 2.
	/// </summary>
	protected int Count(string text) => Logs.Split(text).Length - 1;

	protected static bool Shown(string name) => GameObject.Find(name) != null;

	protected static void Wait(float seconds)
	{
		// Each frame is 0.1 s, so Wait(3.5f) runs 35 frames.
		for(int frame = 0; frame < seconds * 10; frame++)
			Engine.Frame(0.1f);
	}

	protected static void PressEscape()
	{
		Engine.Press(KeyCode.Escape);
		Engine.Frame(0.1f);
	}
}
