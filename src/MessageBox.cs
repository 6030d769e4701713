/*
 * Drives one instance of the generic dialog prefab: a text message, optionally with an image or a
 * cash/point cost row, and one or two buttons. Each setter fills the content, flags the layouts to
 * reposition and stores the OK and cancel callbacks. Clicking either button runs its callback and
 * destroys the dialog. After the first frame, title and button labels still reading UNKNOWN get
 * English defaults.
 */
using UnityEngine;
using System;

public class MessageBox : MonoBehaviour
{
	public enum TYPE
	{
		OK_CANCEL,
		OK,
		OK_CANCEL_STRING,
	}

    /// <summary>
    /// These hold the callbacks from the last setter call; only SetMessageBox sets ActiveCB, which
    /// reports the dialog being enabled or disabled.
    /// </summary>
    private Action OkCB;
    private Action CancelCB;
	private Action<bool> ActiveCB;

	[SerializeField] private HorizontalLayout	RootSubstanceLayout		= null;
	[SerializeField] private VerticalLayout		ContentsSubstanceLayout	= null;

    [SerializeField] private UILabel			labelNormalSubstance	= null;
	[SerializeField] private HorizontalLayout	objectCost				= null;
	/// <summary>
	/// Message wrap width: narrow for the image and cost variants, wide for plain text.
	/// </summary>
	private int			nLabelWidthSmall = 260;
	private int			nLabelWidthLarge = 410;

	[SerializeField] private VerticalLayout		costLayout				= null;

	[SerializeField] private GameObject		objectCostCash			= null;
	[SerializeField] private GameObject		objectCostPoint			= null;

	[SerializeField] private UILabel			labelCostCash			= null;
	[SerializeField] private UILabel			labelCostPoint			= null;

	[SerializeField] private UISprite			imgSubstance			= null;
	
    [SerializeField] private HorizontalLayout	buttonLayout			= null;
    [SerializeField] private GameObject		objectOkButton			= null;
	[SerializeField] private GameObject		objectCancelButton		= null;

	private System.Collections.IEnumerator	Start()
	{
		// Labels are checked only at the end of the first frame, after the setter that
		// MessageBoxManager calls right after creating the box has run.
		yield return new WaitForEndOfFrame();

		LabelErrorCheck();
	}

    public void SetMessageBox(string _sMsg, TYPE _type, Action _OkCallBack, Action _CancelCallBack, Action<bool> _ActiveCallBack)
    {
		UnityEngine.Debug.Log(string.Format("[MessageBox::SetMessageBox] start. _sMsg[{0}]", _sMsg));

		imgSubstance.gameObject.SetActive(false);

		labelNormalSubstance.lineWidth = nLabelWidthLarge;
        labelNormalSubstance.text = _sMsg;
		objectCost.gameObject.SetActive(false);

		SetSort();

		SetButton( _type, _OkCallBack, _CancelCallBack);

		ActiveCB = _ActiveCallBack;
		// OnEnable has already run before this callback existed, so an active box reports its
		// state here once.
		if (NGUITools.GetActive(gameObject) && ActiveCB != null)
			ActiveCB(true);
	}

	public void SetMessageBoxWithImg(string _sMsg, string strImgName, TYPE _type, Action _OkCallBack, Action _CancelCallBack)
	{
		UnityEngine.Debug.Log(string.Format("[MessageBox::SetMessageBoxWithImg] start. _sMsg[{0}]", _sMsg));
		imgSubstance.gameObject.SetActive(true);
		imgSubstance.spriteName = strImgName;
		imgSubstance.atlas.name = "Tour Scene";
		imgSubstance.MakePixelPerfect();

		labelNormalSubstance.lineWidth = nLabelWidthSmall;
		labelNormalSubstance.text = _sMsg;
		objectCost.gameObject.SetActive(false);

		SetSort();

		SetButton(_type, _OkCallBack, _CancelCallBack);
	}

	public void SetCostMessageBoxWithImg(string _sMsg, string strImgName, int _nCash, int _nPoint, TYPE _type, Action _OkCallBack, Action _CancelCallBack)
	{
		UnityEngine.Debug.Log(string.Format("[MessageBox::SetCostMessageBox] start. _sMsg[{0}]", _sMsg));

		// A null or empty image name hides the image.
		if ( !string.IsNullOrEmpty(strImgName) )
		{
			imgSubstance.gameObject.SetActive(true);
			imgSubstance.spriteName = strImgName;
			imgSubstance.MakePixelPerfect();
		}
		else
		{
			imgSubstance.gameObject.SetActive(false);
		}

		labelNormalSubstance.lineWidth = nLabelWidthSmall;
		labelNormalSubstance.text = _sMsg;

		objectCost.gameObject.SetActive(true);
		// Each currency row is shown only for a positive amount.
		objectCostCash.SetActive(_nCash > 0);
		labelCostCash.text = _nCash.ToString("N0");
		objectCostPoint.SetActive(_nPoint > 0);
		labelCostPoint.text = _nPoint.ToString("N0");

		SetSort();

		SetButton(_type, _OkCallBack, _CancelCallBack);
	}

	private void SetSort()
	{
		// Only layouts that are active are flagged for repositioning.
		if (costLayout.gameObject.activeSelf)
			costLayout.repositionNow = true;

		if (objectCost.gameObject.activeSelf)
			objectCost.repositionNow = true;

		if (ContentsSubstanceLayout.gameObject.activeSelf)
			ContentsSubstanceLayout.repositionNow = true;

		if (RootSubstanceLayout.gameObject.activeSelf)
			RootSubstanceLayout.repositionNow = true;
	}

    private void SetButton(TYPE _type, Action _OkCallBack, Action _CancelCallBack)
    {
        // OK hides the cancel button; both two-button types show it, each with its own pair of
        // label string IDs.
        if (_type == TYPE.OK)
        {
            objectCancelButton.SetActive(false);
            SetButtonStringID(91003006, objectOkButton);            
        }
        else if ( _type == TYPE.OK_CANCEL )
        {
            SetButtonStringID(91003006, objectOkButton);
            SetButtonStringID(91003007, objectCancelButton);
            objectCancelButton.SetActive(true);
        }
		else if (_type == TYPE.OK_CANCEL_STRING)
		{
			SetButtonStringID(91003009, objectOkButton);
			SetButtonStringID(91003010, objectCancelButton);
			objectCancelButton.SetActive(true);
		}

        buttonLayout.repositionNow = true;

		OkCB = _OkCallBack;
        CancelCB = _CancelCallBack;
    }

    private void SetButtonStringID(int _nStringID, GameObject go)
    {
		if (go == null)
		{
			F1Logger.Logger.LogWarning("MessageBox Button is Null!");
			return;
		}

        // Expects a child named Label that carries a UILabel.
        UILabel label = go.transform.FindChild("Label").GetComponent<UILabel>();
        label.stringId = _nStringID;
    }

	private void OnClickOk()
    {
		if (OkCB != null)
            OkCB();
		Destroy(gameObject);
    }

	private void OnClickCancel()
	{
		// When the cancel button is hidden (OK type), cancel acts as OK, so the OK callback still
		// runs.
		if (objectCancelButton.activeSelf)
        {
            if (CancelCB != null)
                CancelCB();
			Destroy(gameObject);
        }
        else
        {
            if (OkCB != null)
                OkCB();
			Destroy(gameObject);
        }
    }

	private void LabelErrorCheck()
	{
		Transform stringLabel;
		stringLabel = transform.FindChild("1_body/2_Label_Title");
		if (stringLabel != null)
		{
			UILabel label = stringLabel.GetComponent<UILabel>();
			if (label != null)
			{
				// Text still reading UNKNOWN falls back to English defaults for the title, OK and
				// cancel labels.
				if (label.text == "UNKNOWN")
					label.text = "Message";
			}
		}

		stringLabel = transform.FindChild("1_body/5_buttons/0_Image Button_OK/Label");
		if (stringLabel != null)
		{
			UILabel label = stringLabel.gameObject.GetComponent<UILabel>();
			if (label != null)
			{
				if (label.text == "UNKNOWN")
					label.text = "Yes";
			}
		}

		stringLabel = transform.FindChild("1_body/5_buttons/1_Image Button_Cancel/Label");
		if (stringLabel != null)
		{
			UILabel label = stringLabel.gameObject.GetComponent<UILabel>();
			if (label != null)
			{
				if (label.text == "UNKNOWN")
					label.text = "No";
			}
		}
	}

	private void OnEnable()
	{
		// Reports each enable or disable to the active-state callback given to SetMessageBox.
		if (ActiveCB != null)
			ActiveCB(true);
	}

	private void OnDisable()
	{
		if (ActiveCB != null)
			ActiveCB(false);
	}
}
