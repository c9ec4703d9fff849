/*
 * Calls a callback after a delay: InvokeCallback starts a coroutine that waits the given seconds,
 * then passes param; Awake publishes this instance as Instance.
 */
using System.Collections;
using UnityEngine;

public class CallbackInvoker : MonoBehaviour
{
	public delegate void EventCallback(object param);
	public static CallbackInvoker Instance;

	void Awake()
	{
		Instance = this;
	}

	public void InvokeCallback(EventCallback callback, object param, float delay)
	{
		StartCoroutine(InvokeAfterDelay(callback, param, delay));
	}

	IEnumerator InvokeAfterDelay(EventCallback callback, object param, float delay)
	{
		yield return new WaitForSeconds(delay);
		callback(param);
	}
}
