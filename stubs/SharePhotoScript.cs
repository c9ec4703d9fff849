// Stand-in for the phone's share sheet: logs what is shared.
using UnityEngine;

public class SharePhotoScript : MonoBehaviour
{
	public void ShareCharacter(string character)
	{
		Debug.Log("Share " + character);
	}
}
