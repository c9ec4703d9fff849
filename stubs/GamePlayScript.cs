// Stand-in for the runner itself (track, obstacles, player): it keeps only whether a run is going
// and paused, and logs the calls that move the player.
using UnityEngine;

public class GamePlayScript : MonoBehaviour
{
	public Material FogMaterial = new Material();
	private bool _running, _paused;

	public void StartPlay()
	{
		_running = true;
		_paused = false;
	}

	public void PauseGameplay()
	{
		_paused = true;
	}

	public void ResumeGameplay()
	{
		Debug.Log("GamePlay unpaused");
		_paused = false;
	}

	public void Resume()
	{
		Debug.Log("GamePlay resumed after a continue");
		StartPlay();
	}

	public void RestorePlayerOnTrack(int position)
	{
		Debug.Log("GamePlay RestorePlayerOnTrack " + position);
	}

	public void BuildLevel(bool withPlayer)
	{
		Debug.Log("GamePlay BuildLevel");
		_running = false;
	}

	public bool CanAutoPauseGame()
	{
		return _running && !_paused;
	}

	// A hit: the run stops and the game view handles the death.
	public void Crash()
	{
		_running = false;
		GameManager.Instance.GameView.PrepareEndGame(true);
	}
}
