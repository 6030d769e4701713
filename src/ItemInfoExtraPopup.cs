/*
 * A popup component tied to one shop item. It counts as a gift when a non-zero gift serial is set.
 * On close it hides through its attach-popup manager when one is present, and destroys its own
 * object otherwise.
 */
using UnityEngine;

public class ItemInfoExtraPopup : MonoBehaviour
{
	[System.NonSerialized]
	public int nItemId;
	[System.NonSerialized]
	public int nItemPrice;
	
	protected MoAttachPopupManager attachPopupManager;
    protected ulong nGiftSrl = 0;
	
	public bool IsGift { get { return nGiftSrl > 0 ? true : false; } }
	
	void Awake()
	{
		attachPopupManager = GetComponent<MoAttachPopupManager>();
	}
	
	public virtual void SetItemId( int _nItemId )
	{
		nItemId = _nItemId;
	}
	
	public virtual void SetGiftSrl(ulong _giftSrl)
	{
	    nGiftSrl = _giftSrl;	
	}
	
	public virtual void OnClose()
	{
		if( attachPopupManager != null )
			attachPopupManager.Hide();
		else
			DestroyObject(gameObject);
	}
}
