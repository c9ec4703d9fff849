using UnityEngine;

public class PausePopup : MonoBehaviourPopup
{
	// Set by an animation event once the popup is fully shown.
	public bool IsClosable;

	protected override void OnDisable()
	{
		base.OnDisable();
		IsClosable = false;
	}

	void Update()
	{
		if(IsClosable && Input.GetKeyUp(KeyCode.Escape))
			GameManager.Instance.GameView.AnimTransitionToResume(true);
	}
}
