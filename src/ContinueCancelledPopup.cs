/*
 * Show stores a handler and appears; Close hides and calls it, so Show must come first.
 */
using System;

public class ContinueCancelledPopup : MonoBehaviourPopup
{
	private EventHandler _onClosed;

	public void Show(EventHandler onClosed)
	{
		_onClosed = onClosed;
		gameObject.SetActive(true);
	}

	public void Close()
	{
		gameObject.SetActive(false);
		_onClosed(this, EventArgs.Empty);
	}
}
