/*
 * Shows a confirm dialog with a title, a message and a cost in cash, points and FP, then runs the
 * matching callback when OK or Cancel is clicked and hides itself.
 */
using UnityEngine;

public class MoCostUsePopup : MonoBehaviour
{
	public UILabel titleLabel;
	public UILabel msgLabel;

	public VerticalLayout layoutCost;
	public UILabel labelCash;
	public UILabel labelPoint;
	public UILabel labelFP;
	public UILabel labelFree;

	public System.Action OkCB;
	public System.Action CancelCB;

	// title, msg, cost, onOk, onCancel
	public void Show(string title, string message, long nCash, long nPoint, long nFP, System.Action _onOkCB = null, System.Action _onCancel = null)
	{
		this.gameObject.SetActive(true);

		// titile and message
		titleLabel.text = title;
		msgLabel.text = message;

		labelFree.gameObject.SetActive(false);

		// cash
		labelCash.text = nCash.ToString("N0");
		// The label's parent is the whole cost row, so a zero amount hides its icon and number
		// together; when all three amounts are zero, only the free label shows.
		labelCash.transform.parent.gameObject.SetActive(nCash != 0L);

		// point
		labelPoint.text = nPoint.ToString("N0");
		labelPoint.transform.parent.gameObject.SetActive(nPoint != 0L);

		// fp
		labelFP.text = nFP.ToString("N0");
		labelFP.transform.parent.gameObject.SetActive(nFP != 0L);

		// free
		labelFree.gameObject.SetActive(nCash == 0L && nPoint == 0L && nFP == 0L);

		layoutCost.Reposition();

		// result
		OkCB = _onOkCB;
		CancelCB = _onCancel;
	}

	void OnOkClicked()
	{
		if (OkCB != null)
			OkCB();

		this.gameObject.SetActive(false);
	}

	void OnCancelClicked()
	{
		if (CancelCB != null)
			CancelCB();

		this.gameObject.SetActive(false);
	}
}
