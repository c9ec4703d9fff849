using UnityEngine;

/// <summary>
/// Base of the popups: APopIsDisplayed is true while one is enabled.
/// </summary>
public class MonoBehaviourPopup : MonoBehaviour
{
	public static bool APopIsDisplayed;

	protected virtual void OnEnable()
	{
		APopIsDisplayed = true;
	}

	protected virtual void OnDisable()
	{
		APopIsDisplayed = false;
	}
}
