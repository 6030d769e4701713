/*
 * Popup listing the rewards of one tour treasure. Activate enables the object, fills the reward
 * widgets from the treasure table, lays them out and then activates the overlay, in that order.
 * Reposition stacks the active reward widgets and sizes the window to fit, working down from its
 * top edge. Closing hides the object and calls CloseDelegate when one is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoTourTreasureInfo : MonoBehaviour
{
	[SerializeField] private MoOverlayedWindow _overlay;
	[SerializeField] private GameObject _closeButton;
	[SerializeField] private Transform _contentsXform;
	[SerializeField] private MoRewardUi _pointUi;
	[SerializeField] private MoRewardUi _cashUi;
	[SerializeField] private MoRewardUi _expUi;
	[SerializeField] private MoRewardItemUI _couponUi;

	public int TreasureId { get; internal set; }

	public float _ContentsInterspace;
	public float _ControlInterspace;
	public System.Action CloseDelegate;

	public void Activate(int _treasureId)
	{
		// The object is enabled before UpdateData and Reposition so the layout runs on the shown
		// children.
		this.gameObject.SetActive(true); // @UI.FixedPopup.Due.StateReStarted
		this.TreasureId = _treasureId;
		this.UpdateData();
		this.Reposition();
		this._overlay.Activate();
	}
	
	public void OnCloseClick()
	{
		this.gameObject.SetActive(false);

		if( null != CloseDelegate )
		{
			CloseDelegate();
		}

	}

	private void UpdateData()
	{
		TFPermanentData permanentData = Singleton<TFPermanentData>.UniqueInstance;
		TFTreasure tfTreasure = permanentData.GetTourTreasure(this.TreasureId);
		// With no table entry the widgets keep their previous values, and Reposition and the
		// overlay still run.
		if (tfTreasure == null)
		{
			Debug.LogError("Error not enough Data");
			return;
		}

		// UI
		this._pointUi.value = tfTreasure.nPoint;
		// Cash and exp are always shown as zero; only points and the item come from the table.
		this._cashUi.value = 0;
		this._expUi.value = 0;
		// Item
		this._couponUi.SetRewardItem(tfTreasure.nItemID, tfTreasure.nItemQuantity);
	}

	private void Reposition()
	{
		// Assemble Data
		List<Transform> _contentsTransformList = new List<Transform>();
		for (int i = 0; i < this._contentsXform.childCount; ++i )
		{
			Transform t = this._contentsXform.GetChild(i);
			// Inactive children are skipped, so hidden reward widgets take no space in the stack.
			if( null == t || !NGUITools.GetActive(t.gameObject) )
			{
				continue;
			}
			_contentsTransformList.Add(t);
		}

		// Assemble Controls
		LinearArranger contentArr = new LinearArranger();
		contentArr.Initialize(_contentsTransformList);
		contentArr.AlignCenterX();
		contentArr.SpaceFromCenterY(0f, this._ContentsInterspace);

		// Compute Extents
		Bounds contentsBounds = NGUIMath.CalculateRelativeWidgetBounds(this._contentsXform);
		Bounds closeButtonBounds = NGUIMath.CalculateRelativeWidgetBounds(this._closeButton.transform);
		float contentsHeight = contentsBounds.size.y;
		float closeButtonHeight = closeButtonBounds.size.y;
		float _outgrow = this._overlay._WindowOutGrow;
		// Because the margin is 72 minus the outgrow, seg01 always comes to 72 plus
		// _ControlInterspace, whatever the outgrow is.
		float _margin = 72f
						- this._overlay._WindowOutGrow;
		// height of segments
		float seg01 = _outgrow + _margin + _ControlInterspace;
		float seg02 = seg01 + contentsHeight + _ControlInterspace;
		int _marginByHands = 5;
		// seg04 is the full window height. Example: interspace 10, contents 200, close button 40,
		// outgrow 8 gives seg01 82, seg02 292 and seg04 292+40+5+8 = 345.
		float seg04 = seg02 + closeButtonHeight + _marginByHands + _outgrow;
		// movable pos of controls
		float contentsPosY = seg01 + 0.5f * contentsHeight;
		float colseButtonPosY = seg02 + 0.5f * closeButtonHeight;

		// Window 크기 조정
		Transform windowXform = this._overlay.Window.transform;
		Vector3 scl = windowXform.localScale;
		// The window height is set through its y scale.
		scl.y = seg04;
		windowXform.localScale = scl;

		// Contents 위치 조정
		float uppermostPosY = 0.5f * seg04;
		Vector3 loc = this._contentsXform.localPosition;
		loc.y = uppermostPosY - contentsPosY;
		this._contentsXform.localPosition = loc;

		// CloseButton 위치 조정
		Transform closeButtonXform = this._closeButton.transform;
		Vector3 ploc = closeButtonXform.localPosition;
		ploc.y = uppermostPosY - colseButtonPosY;
		closeButtonXform.localPosition = ploc;
	}

	/// <summary>
	/// Lets the layout be run from the component's context menu in the editor.
	/// </summary>
	[ContextMenu("Reposition")]
	private void _RepositionByEditor()
	{
		this.Reposition();
	}
}
