/*
 * Fills one all-star lineup slot from a team-player link with a role icon, a shortened full name
 * and a small photo. An unknown player ID logs a warning and leaves the slot's previous contents
 * in place.
 */
using UnityEngine;
using Logger = F1Logger.Logger;

public class MoSpecialMatchPlayerSetter : MonoBehaviour
{
    public MoPreferedRole preferRole;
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

    public void SetSpecialMatchPlayerInfo(TFTeamPlayerLink _pInfo)
    {
        TFPlayer tfPlayer = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(_pInfo.nPlayerID);

        if (tfPlayer == null)
        {
            Logger.LogWarning("Function -> MoSpecialMatchPlayerSetter, TFPlayer is Null!");
            return;
        }

        preferRole.SetPosition((Position)_pInfo.nPosition);

        // Joins first and last name with a space, then cuts the result to fit the label with
        // "...".
        string strPlayerName = tfPlayer.caConstAttr.sFirstName + " " + tfPlayer.caConstAttr.sLastName;
        Util.ShortenLabelText(labelName, strPlayerName, "...");

        SmallPlayerPhotoUi.Build(texPlayer, _pInfo.nPlayerID, null);
    }
}
