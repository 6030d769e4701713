/*
 * Shows one player slot. Id 0 hides the slot; any other id looks up permanent player data and
 * fills the preferred role, a shortened full name and a small photo.
 */
using UnityEngine;

public class PlayerTextureSetter : MonoBehaviour 
{
    public UIRole preferRole;
    public UITexture texPlayer;
    public UILabel labelName;
    
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public void SetPlayerInfo(int _nPlayerID)
    {
        // Paging lists pass 0 for the padding slots past the end of their data, which hides those
        // slots here.
        if (_nPlayerID == 0)
        {
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);
        TFPlayer kTFPlayerInfo = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(_nPlayerID);
        // On a failed lookup the slot stays active but keeps whatever role, name and photo it
        // showed before.
        if (kTFPlayerInfo == null)
        {
            F1Logger.Logger.LogWarning("PlayerTextureSetter - SetPlayerInfo, TFPlayer is Null!");
            return;
        }
        preferRole.Set((Position)kTFPlayerInfo.caConstAttr.nPreferPosition1);
        string nameString = kTFPlayerInfo.caConstAttr.sFirstName + " " + kTFPlayerInfo.caConstAttr.sLastName;
        Util.ShortenLabelText(labelName, nameString, "...");
        SmallPlayerPhotoUi.Build(texPlayer, _nPlayerID);
    }
}
