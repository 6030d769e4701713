/*
 * Button that opens the all-star match popup for its continent. Start finds the popup's manager by
 * scene path, and InitAllStarMatchButton stores the continent and sets visibility from the clear
 * flag. A click fills the popup before activating it.
 */
using UnityEngine;

public class MoTourAllStarMatchButton : MonoBehaviour
{
    public int nContinentID;

    public GameObject goProgressBar;

    public UISprite spriteEffect;
    public UISprite spriteComplete;

    public MoSpecialMatchMgr specialMatchMgr;

	// Use this for initialization
	void Start ()
    {
        // Looks up the popup by its path under the Anchor object. If the final step finds nothing,
        // any manager assigned in the inspector stays.
        Transform specialMatchObject = GameObject.Find("Anchor").transform.FindChild("0~Continentui").FindChild("SpecialMatchPopup");

        if (specialMatchObject != null)
        {
            specialMatchMgr = specialMatchObject.GetComponent<MoSpecialMatchMgr>();
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
	}

    void OnClick()
    {
        OnOpenAllStarMatchPopup();
    }

    public void InitAllStarMatchButton(int _nContinentID, bool _IsClear)
    {
        nContinentID = _nContinentID;
        goProgressBar.SetActive(false);

        if (_IsClear)
        {
            gameObject.SetActive(false);
            spriteEffect.gameObject.SetActive(true);
            spriteComplete.gameObject.SetActive(true);
            goProgressBar.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
            EnterTourFirstEffect();
        }
    }

    void OnOpenAllStarMatchPopup()
    {
        // Init runs before SetActive, so the popup already holds its content when it appears.
        if (specialMatchMgr != null)
        {
            specialMatchMgr.InitSpecialMatchPopup(nContinentID);
            specialMatchMgr.gameObject.SetActive(true);
        }
    }

    private void EnterTourFirstEffect()
    {
    }

    private void SetSpriteLocalPosition()
    {
    }
}
