/*
 * Writes the localized text for Key into the Text on this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextLocalizer : MonoBehaviour
{
	public string Key;

	public void LocalizeText()
	{
		GetComponent<Text>().text = LocalizationManager.Instance.Localize(Key);
	}
}
