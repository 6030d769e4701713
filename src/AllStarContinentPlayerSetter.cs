/*
 * Fills one all-star roster slot from a team-player link. The link's player ID is looked up in
 * permanent data for the name, while the link's own position and ID set the role icon and photo.
 */
using UnityEngine;
using F1SimulationEngine;

//******************************************************************************
//	AllStarContinentPlayerSetter
//******************************************************************************
public class AllStarContinentPlayerSetter : MonoBehaviour
{
	#region Setter
	public UITexture	texPlayerPhoto;
	public UIRole		role;
	public UILabel		labelName;


	#endregion
		
	#region Unity
	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update () 
	{
	}
	#endregion

	public void SetAllStarPlayer(TFTeamPlayerLink pInfo)
    {
        // 선수 정보
        TFPlayer info = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(pInfo.nPlayerID);
        // The role comes from the link's nPosition, not from the looked-up player record.
        role.Set((Position)pInfo.nPosition);
        string sName = info.caConstAttr.sFirstName + " " + info.caConstAttr.sLastName;
        Util.ShortenLabelText(labelName, sName);
        SmallPlayerPhotoUi.Build(texPlayerPhoto, pInfo.nPlayerID);
    }
}
