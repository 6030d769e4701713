/*
 * On click, sends strMessageName to the popup's OnCheckMessage; does nothing when no popup is set.
 */
using UnityEngine;

public class MgrInfoTabMessage : MonoBehaviour
{
	public MgrInfoPopup popup;

	public string strMessageName;

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnClick()
	{
		if (this.popup)
		{
			this.popup.SendMessage("OnCheckMessage", this.strMessageName);
		}
	}
}
