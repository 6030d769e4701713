/*
 * Shows a recycle cost; OK sends Recycle to the controller object and hides the popup, while close
 * only hides it.
 */
using UnityEngine;

public class MoRecycleConfirmPopup : MonoBehaviour
{
	[SerializeField]
	UILabel costLabel;

	[SerializeField]
	GameObject controller;

	public void Show(int cost)
	{
		gameObject.SetActive(true);
		costLabel.text = cost.ToString("N0");
	}

	void OnCloseClick()
	{
		gameObject.SetActive(false);
	}

	void OnOkClicked()
	{
		controller.SendMessage("Recycle");
		gameObject.SetActive(false);
	}
}
