/*
 * Opens the shared SelectPosition panel next to the clicked player slot, clamped to the visible
 * area. It passes along this player's serial and the button's current sprite and label.
 */
using UnityEngine;


public class SquadOpenSelectPosition : MonoBehaviour
{
    public UIImageButton imageButton;
    public UILabel       labelPosition;
    public UISprite      spriteBackground;
    /// <summary>
    /// Player serial set by SquadListInfo.Init; -1 until then.
    /// </summary>
    public long          nSrl = -1;

    GameObject goSelectPosition;

    void Start()
	{
     
	}
	
    void Awake()
    {
       
    }
	
    void Update()
	{
     
	}
	
    void OnClick()
    {
        GameObject goTarget = GameObject.Find("Anchor").transform.FindChild("SelectPosition").gameObject;
        goTarget.SetActive(true);
		UIPanel uiForm = transform.parent.parent.parent.parent.parent.GetComponent<UIPanel>();
        // Negating the list panel's clip y adds its scroll offset, so the popup follows the slot
        // as it appears on screen. For example, slot y -40 with clip y 30 gives -40 + 20 - 30 =
        // -50.
        float fClip =  uiForm.clipRange.y * -1;
		
        Vector3 posClick = transform.parent.parent.parent.localPosition;
        posClick.y += 20;
    posClick.y += fClip;

            
        // Keeps the popup between -108 and 110 in local y.
        if ( posClick.y > 110)
            posClick.y = 110;
        else if (posClick.y < -108)
            posClick.y = -108;


        Vector3 posTarget  = goTarget.transform.localPosition;
        posTarget.y        = posClick.y ;
        posTarget.z        = -100;

        goTarget.transform.localPosition = posTarget;

        UISprite spriteBack =  goTarget.transform.Find("Sprite_AlphaBackground").GetComponent<UISprite>();
        // Moves the background opposite to the popup, so it stays fixed relative to the panel's
        // parent.
        spriteBack.transform.localPosition = new Vector3(-posTarget.x, -posTarget.y, 0);

        SquadSelectPosition selectPosition  = goTarget.GetComponent<SquadSelectPosition>();
        selectPosition.SourID = nSrl;

        selectPosition.Reset(transform.parent.parent.parent.position , imageButton.normalSprite, labelPosition.text );
    }

}
