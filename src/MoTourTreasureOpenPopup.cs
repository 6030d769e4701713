/*
 * Popup listing the rewards of a treasure opened in a stage. Activate records the stage and
 * treasure ids, enables the object, fills the reward widgets from the treasure table, arranges
 * them and activates the overlay, in that order. Reposition here only arranges the active children
 * of the contents node, centred on x and spaced from the centre on y; it does not resize the
 * window or move the close button.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoTourTreasureOpenPopup : MonoBehaviour
{
	[SerializeField] private MoOverlayedWindow _overlay;
	[SerializeField] private GameObject _closeButton;
	[SerializeField] private Transform _contentsXform;
	[SerializeField] private MoRewardUi _pointUi;
	[SerializeField] private MoRewardUi _cashUi;
	[SerializeField] private MoRewardUi _expUi;
	[SerializeField] private MoRewardItemUI _couponUi;

	public int TreasureId { get; internal set; }
	public int StageId { get; internal set; }

	public float _ContentsInterspace;
	public float _ControlInterspace;
	public System.Action CloseDelegate;

	public void Activate(int _stageId, int _treasureId)
	{
		// Enabling first means the arrangement below runs on the shown children.
		this.gameObject.SetActive(true); // @UI.FixedPopup.Due.StateReStarted
		this.StageId = _stageId;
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
		// With no table entry the widgets keep their previous values and the layout still runs.
		if (tfTreasure == null)
		{
			Debug.LogError("Error not enough Data");
			return;
		}

		// UI
		this._pointUi.value = tfTreasure.nPoint;
		// Cash and exp are always zero; points and the item come from the table.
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
			// Inactive children are left out so hidden rewards do not take space.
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
	}
}
