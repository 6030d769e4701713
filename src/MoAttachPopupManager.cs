/*
 * Registers its GameObject with MoPopupManager on Awake and shows it as a full-mask popup. Hide
 * unregisters it, detaches it from its parent and destroys it, so a hidden instance cannot be
 * shown again.
 */
using UnityEngine;

public class MoAttachPopupManager : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        MoPopupManager.Attach( gameObject );
	}

    public void Show()
    {
        gameObject.SetActive(true);
        
        _OnShow();
    }
    
    public void Hide()
    {
        _OnHide();
    }

    protected void _OnShow()
    {
        MoPopupManager.ShowAsFullMask( gameObject );
    }

    protected void _OnHide()
    {
        MoPopupManager.Hide( gameObject );
        
        transform.parent = null;
        Destroy( gameObject );
    }
}
