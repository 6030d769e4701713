/*
 * Shared base for native popups; on dismissal it dispatches complete with CLOSED and destroys
 * itself.
 */
using UnityEngine;

public class BasePopup : FFEventDispatcher
{
	public string title;
	public string message;
	
	public void onDismissed(string data)
	{
		Dispatch("complete", DialogResult.CLOSED);
		Destroy(gameObject);
	}
}
