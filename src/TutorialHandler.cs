/*
 * Shows one tutorial step at a time while pausing gameplay, hides them all on resume, and toggles
 * the two hands separately.
 */
using UnityEngine;

public class TutorialHandler : MonoBehaviour
{
	public GameObject[] Steps;
	public GameObject MatrixHand;
	public GameObject StopStepsHand;

	public void DisplayTutorialStep(int step)
	{
		for(int i = 0; i < Steps.Length; i++)
			Steps[i].SetActive(i == step);
		GameManager.Instance.GameView.GamePlay.PauseGameplay();
	}

	public void ResumeTutorial()
	{
		foreach(GameObject step in Steps)
			step.SetActive(false);
		GameManager.Instance.GameView.GamePlay.ResumeGameplay();
	}

	public void TutoMatrixHandDisplay(bool shouldDisplay)
	{
		MatrixHand.SetActive(shouldDisplay);
	}

	public void HideTutorialHandOfStopSteps()
	{
		StopStepsHand.SetActive(false);
	}

	public void EndTutorial()
	{
		gameObject.SetActive(false);
	}
}
