/*
 * A message box popup loaded from a prefab and placed under the scene's "Anchor" object, each new
 * box 50 further along z than the last. Create builds an empty box, Set fills in the title,
 * message, buttons and three callbacks, and SetCostData swaps the message for a cost layout. The
 * static instanceCount follows enabled boxes through OnEnable and OnDisable and sets the depth of
 * the next box. The OK and cancel handlers hide the box, run their callback and destroy it, while
 * the FBFriend handlers hide it and run the callback without destroying it.
 */
using UnityEngine;

public class MoMessageBox : MonoBehaviour
{
    public static int instanceCount = 0;

    public static MoMessageBox Create()
    {
        GameObject objMessageBox = (GameObject)Object.Instantiate(Resources.Load("Prefabs/M_MessageBox"));
        if (null == objMessageBox)
        {
            return null;
        }

        float fMinimumLayerZ = -500.0f;
        float fInterval = -50.0f;

		// The post-increment places the first box at z -500 and each later one 50 lower while the
		// earlier ones stay enabled. For example, with instanceCount at 2 the box gets -500 + 2 *
		// -50 = -600, and the count becomes 3.
		float fLayerZ = fMinimumLayerZ + instanceCount++ * fInterval;
		
		// GameObject.Find needs an active object named "Anchor" in the scene, otherwise the
		// transform access fails.
		objMessageBox.transform.parent = GameObject.Find("Anchor").transform;
		// Setting the parent keeps the world transform, so scale and position are reset in local
		// terms afterwards.
		objMessageBox.transform.localScale = Vector3.one;
		objMessageBox.transform.localPosition = new Vector3(0,0,fLayerZ);
        return objMessageBox.GetComponent<MoMessageBox>();
    }

    /// <summary>
    /// With an empty okString the OK button keeps its prefab label. Any of the callbacks may be
    /// null and is then skipped.
    /// </summary>
    public static MoMessageBox Create(TYPE _type, string _title, string _msg, string _okString = "", System.Action _okCB = null, System.Action _cancelCB = null, System.Action<bool> _activeCB = null)
    {
        MoMessageBox messageBox = MoMessageBox.Create();
        messageBox.Set(_type, _title, _msg, _okString, _okCB, _cancelCB, _activeCB);

        return messageBox;
    }

    public void Set(TYPE _type, string _title, string _msg, string _okString, System.Action _okCB, System.Action _cancelCB, System.Action<bool> _activeCB)
    {
        titleLabel.text = _title;
        msgLabel.text = _msg;
		msgLabel.gameObject.SetActive(true);
		goCostLayout.SetActive(false);
		okBtn.gameObject.SetActive(true);
        // The cancel button appears only for OK_CANCEL, while the OK button is always shown.
        cancelBtn.gameObject.SetActive(_type == TYPE.OK_CANCEL);

        // OK_CANCEL restyles the OK button with green sprites and leaves its label alone. Only a
        // plain OK box with a non-empty okString renames the button.
        if( _type == TYPE.OK_CANCEL )
        {
			okBtn.normalSprite = okBtn.hoverSprite = "bt_green";
			okBtn.pressedSprite = "bt_green_c";
			okBtn.UpdateImage();
        }
        else if (_type == TYPE.OK && _okString != string.Empty)
        {
            okBtn.GetComponentInChildren<UILabel>().text = _okString;
        }

        layout.repositionNow = true;

        OkCB = _okCB;
        CancelCB = _cancelCB;
        ActiveCB = _activeCB;
        // Runs after the labels are set, so any label still reading "UNKNOWN" gets a fallback.
        _CheckLabelError();

        // A box that is already active reports itself right away, while an inactive box reports
        // through OnEnable when it is shown.
        if (NGUITools.GetActive(this.gameObject) && ActiveCB != null)
        {
            ActiveCB(true);
        }
    }

    public void SetCostData(string _sMsg, string _sImgName, int _nCash, int _nPoint)
    {
		// A null image name leaves the logo and positions untouched. Otherwise the cost layout
		// shifts right by half the logo's x scale plus 15, and the message width shrinks by twice
		// that scale. For example, a logo 60 wide moves the layout 45 to the right and narrows the
		// label by 120.
		if(_sImgName != null)
		{
			spriteLogo.gameObject.SetActive(true);
			spriteLogo.spriteName = _sImgName;
			spriteLogo.MakePixelPerfect();

			float fImgX = spriteLogo.transform.localScale.x;
			float fFix = 15f;
			goCostLayout.transform.SetLocalPositionX(goCostLayout.transform.localPosition.x + (fImgX*0.5f) + fFix);
			msgLabel.lineWidth -= (int)(fImgX*2);
		}
		labelLayoutMsg.text = _sMsg;
		// The cost message width is set to 420 whatever the logo is.
		labelLayoutMsg.lineWidth = 420;

		goCostLayout.SetActive(true);
		msgLabel.gameObject.SetActive(false);

		setterCash.Set(_nCash, Constant.EPaymentType.Cash);
		setterPoint.Set(_nPoint, Constant.EPaymentType.Point);

		// Each layout is repositioned after the prices are set, so it arranges the newly set
		// contents.
		for( int i = 0; i < aLayout.Length; ++i )
		{
			aLayout[i].Reposition();
		}
    }
	
    public void OnOkClicked()
    {
        // Hiding first fires OnDisable, which lowers instanceCount and reports the box inactive
        // before the OK callback runs. Destroy then removes the object at the end of the frame.
        this.gameObject.SetActive(false);

        if (OkCB != null)
        {
            OkCB();
        }

        Destroy(this.gameObject);
    }

    public void OnCancelClicked()
    {
        this.gameObject.SetActive(false);

        if (CancelCB != null)
        {
            CancelCB();
        }

        Destroy(this.gameObject);
    }
    
    public void OnFBFriendOkClicked()
    {
        // Unlike OnOkClicked, the box is kept alive here, and enabling it again adds it back into
        // instanceCount.
        this.gameObject.SetActive(false);

        if (OkCB != null)
        {
            OkCB();
        }
    }

    public void OnFBFriendCancelClicked()
    {
        this.gameObject.SetActive(false);

        if (CancelCB != null)
        {
            CancelCB();
        }
    }

    private bool bDisabled = false;

    /// <summary>
    /// bDisabled prevents a double count. A new box is already counted in Create, so only a return
    /// from a disable increments here.
    /// </summary>
    void OnEnable()
    {
        if (bDisabled)
        {
            ++instanceCount;
            bDisabled = false;
        }
        if (ActiveCB != null)
        {
            ActiveCB(true);
        }
    }

    void OnDisable()
    {
        // The count drops on every disable, including a hide without destroy, so the layer depth
        // can be reused while the box is hidden; OnEnable counts it again when it is shown.
        --instanceCount;
        bDisabled = true;
        if (ActiveCB != null)
        {
            ActiveCB(false);
        }
    }

    /// <summary>
    /// Replaces the exact text "UNKNOWN" on the two button labels and the title with English
    /// defaults, and leaves any other text as it is.
    /// </summary>
    void _CheckLabelError()
    {
        if (this.okBtn != null)
        {
            var btnLabel = this.okBtn.GetComponentInChildren<UILabel>();
            if (btnLabel != null && btnLabel.text == "UNKNOWN")
            {
                btnLabel.text = "Yes";
            }
        }
        if (this.cancelBtn != null)
        {
            var btnLabel = this.cancelBtn.GetComponentInChildren<UILabel>();
            if (btnLabel != null && btnLabel.text == "UNKNOWN")
            {
                btnLabel.text = "No";
            }
        }

        if (this.titleLabel != null && this.titleLabel.text == "UNKNOWN")
        {
            this.titleLabel.text = "Message";
        }
    }

    public enum TYPE
    {
        OK_CANCEL,
        OK
    }

    public UILabel titleLabel;
    public UILabel msgLabel;

    public HorizontalLayout layout;

    public UIImageButton okBtn;
    public UIImageButton cancelBtn;

    /// <summary>
    /// These are set by Set and run on clicks and on enable or disable, and any of them may be
    /// null.
    /// </summary>
    public System.Action OkCB;
    public System.Action CancelCB;
    public System.Action<bool> ActiveCB;

	[SerializeField] LayoutBase[] aLayout;
	[SerializeField] UILabel labelLayoutMsg;
	[SerializeField] PriceSetter setterCash;
	[SerializeField] PriceSetter setterPoint;
	[SerializeField] GameObject goCostLayout;
	[SerializeField] UISprite spriteLogo;
}
