/*
 * Activates itself, counts 3, 2, 1 a second apart in its Text, then hides and tells the game view
 * to resume.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TransitionToResumeController : MonoBehaviour
{
	public void StartCountDown()
	{
		gameObject.SetActive(true);
		StartCoroutine(CountDown());
	}

	IEnumerator CountDown()
	{
		for(int second = 3; second > 0; second--)
		{
			GetComponent<Text>().text = second.ToString();
			yield return new WaitForSeconds(1f);
		}
		gameObject.SetActive(false);
		GameManager.Instance.GameView.ResumeGame();
	}
}
