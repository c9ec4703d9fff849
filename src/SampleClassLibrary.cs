/*
 * Data classes for the config and save, plus a registry that GetLocalRegistry builds on its first
 * call by reading Resources/Config as JSON, then returns unchanged on every later call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SampleClassLibrary
{
	[Serializable]
	public class GameConfig
	{
		public int ContinueCost;
		public List<Offer> Offers;
	}

	[Serializable]
	public class Offer
	{
		public string Id;
		public string Content;
		// In coins.
		public int Price;
	}

	[Serializable]
	public class GameProgressData
	{
		/// <summary>
		/// A fresh save already owns and selects Indy.
		/// </summary>
		public HashSet<string> OwnedCharacters = new HashSet<string> { "Indy" };
		public string SelectedCharacter = "Indy";
		public bool TutoGachaDisplayed;
		public bool DisplayFPS;
		public int Coins;
		// Set only by a purchase.
		public bool AdsDisabled;
	}

	public class LocalRegistryManager
	{
		private static LocalRegistryManager _registry;
		public GameConfig Config;

		public static LocalRegistryManager GetLocalRegistry()
		{
			if(_registry == null)
				_registry = new LocalRegistryManager { Config = JsonUtility.FromJson<GameConfig>(Resources.Load<TextAsset>("Config").text) };
			return _registry;
		}
	}
}
