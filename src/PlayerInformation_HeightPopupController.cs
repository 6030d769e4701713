using UnityEngine;

public class PlayerInformation_HeightPopupController : MonoBehaviour 
{
    public GameObject objectHeightPopup;

	// Use this for initialization
	void Start () 
    {
	    
	}
	
	// Update is called once per frame
	void Update () 
    {
	    
	}

    /// <summary>
    /// NGUI hover callback. The height popup shows only while the pointer or touch is over this
    /// widget.
    /// </summary>
    void OnHover(bool bIsOver)
    {
        if (bIsOver)
        {
            objectHeightPopup.SetActive(true);
        }
        else
        {
            objectHeightPopup.SetActive(false);
        }
    }
}
