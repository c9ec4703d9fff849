/*
 * Click forwards to the OnClick listeners only while Interactable is true; otherwise the click is
 * dropped.
 */
using UnityEngine;
using UnityEngine.Events;

public class ButtonBehaviour : MonoBehaviour
{
	public bool Interactable = true;
	public bool AllowGreying = true;
	public bool AllowAlphaText = true;
	public UnityEvent OnClick = new UnityEvent();

	public void Click()
	{
		if(Interactable)
			OnClick.Invoke();
	}
}
