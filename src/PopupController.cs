/*
 * Shows a message popup with a short scale bounce. Init finds the description label by name and
 * sets the panel's z. OnOpenPopup resets the scale and makes the panel visible, and Update then
 * animates the scale until the bounce ends. OnClosePopup only hides the panel.
 */
using UnityEngine;

public class PopupController : MonoBehaviour
{
    UILabel _uiLabel;
    UIPanel _uiPopupPanel;
    bool _bIsOpen = false;
    bool _bIsDownScale = false;
    float _fOriginScale = 0.8f;

    void Start()
    {
        Init();
    }
    
    public void Init()
    {
        // The label is found by name across the whole scene, not among this object's children.
        GameObject tempLabel = GameObject.Find("Desc_Label");
        if (tempLabel == null)
        {
            Debug.Log("PopupController -> Init : tempLabel is null");
        }
        
        _uiLabel = tempLabel.GetComponent<UILabel>();
        if (_uiLabel == null)
        {
            Debug.Log("PopupController -> Init : _uiLabel is null");
        }
                
        _uiPopupPanel = GetComponent<UIPanel>();
        if (_uiPopupPanel == null)
        {
            Debug.Log("PopupController -> Init : _uiPopupPanel is null");
        }
        
        Vector3 v = transform.localPosition;
        // The popup is fixed at z -20 relative to its parent.
        v.z = -20f;
        transform.localPosition = v;
    }

    void Update()
    {
        if (_bIsOpen)
        {
            // The x scale is the shared value for both axes. At 3 units per second, growing from
            // 0.8 to 1.1 takes about 0.1 s; at 2 units per second, shrinking back to 1 takes about
            // 0.05 s, and then _bIsOpen ends the animation.
            float fCurScale = transform.localScale.x;
            if (fCurScale < 1.1f && !_bIsDownScale)
            {
                fCurScale += Time.deltaTime * 3f;
                
                if (fCurScale >= 1.1f)
                {
                    _bIsDownScale = true;
                }
            }
            else
            {
                if (_bIsDownScale == true)
                {
                    fCurScale -= Time.deltaTime * 2f;
                    if (fCurScale <= 1f)
                    {
                        _bIsOpen = false;
                        _bIsDownScale = false;
                    }    
                }
            }
            
            // The z scale is forced to 0 on every animated frame, matching OnOpenPopup.
            Vector3 temp = new Vector3( fCurScale, fCurScale, 0f );
            transform.localScale = temp;
        }
    }
    
    void OnOpenPopup( string sMessage)
    {   
        // Each opening restarts from scale 0.8 and full alpha, so showing the popup again replays
        // the bounce.
        Vector3 v = new Vector3( _fOriginScale, _fOriginScale, 0f );
        transform.localScale = v;
        
        _uiPopupPanel.alpha = 1f;
        _bIsOpen = true;
        
        if (sMessage == null)
        {
            _uiLabel.text = "sMessage is null";
        }
        else
        {
            _uiLabel.text = sMessage;
        }
    }
    
    public void OnClosePopup()
    {
        // Hides the popup by alpha only; the object stays alive and can be opened again.
        _uiPopupPanel.alpha = 0f;          
    }
};
