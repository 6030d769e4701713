/*
 * Fills one team's header for a match: names, level or stat, flag, emblem, jersey and the
 * manager's profile photo. Set takes either live simulation team data or a stored match record,
 * and both route the photo through UpdateFace. UpdateFace uses a passed texture, hides the photo,
 * or loads it from the Facebook controller's caches or the Graph API. A load left pending while
 * the object was inactive resumes in OnEnable, with strFacebookID and userPhotoIsDone as the
 * shared state.
 */
using UnityEngine;
using System.Collections;

public class MoMatchTeamSetter : MonoBehaviour
{
    public UILabel             teamName;
    public UILabel             userName;
    public GameObject          teamStatRoot;
    public UILabel             teamStat;
    public UILabel             userLevel;
    public UITexture           userPhoto;
    public SmallEmblemUi       emblemUi;
    public MoFlagUi            flagUi;
    public SmallJerseyUi       jerseyUi;
	
    /// <summary>
    /// Id of the photo currently wanted; the API callback compares against it so a reply for an
    /// older id is dropped.
    /// </summary>
    private string strFacebookID;

	public PvEDifficultBar 		difficultBar;

    /// <summary>
    /// False while a photo load is pending; OnEnable retries only in that case.
    /// </summary>
    private bool userPhotoIsDone;
    
    public void Hide()
    {
        gameObject.SetActive(false);
    }
    
    public void Set(F1SimulationEngine.CMatchDataTeam team, Constant.MATCH_HOMEAWAY_TYPE eType, string _strFacebookID, Texture _texture)
    {
        gameObject.SetActive(true);

        userLevel.text = team.nManagerLevel.ToString();
        teamStat.text = team.TeamStatForDisplay.ToString();
        Util.ShortenLabelText(userName, team.StrManagerName, "...");
        Util.ShortenLabelText(teamName, team.StrTeamName, "...");

        UpdateFace(_strFacebookID, _texture);

        // Nationality values 200 through 206 are shown with flag id 0.
        int nationality = (team.Nationality >= 200 && team.Nationality <= 206)? 0 : team.Nationality;
        flagUi.id = nationality;
        flagUi.gameObject.SetActive(true);
        emblemUi.id = team.TeamEmblem;

        // The home side uses its home jersey and the away side its away jersey.
        int nJerseyID = (eType == Constant.MATCH_HOMEAWAY_TYPE.MATCH_POSITION_HOME) ? team.nHomeJersey : team.nAwayJersey;
        jerseyUi.id = nJerseyID;
    }

	public void Set(MatchRecordTeam team, Constant.MATCH_HOMEAWAY_TYPE eType, string _strFacebookID)
    {
        BaseManagerInfo t = team.managerInfo;

		// A match record gives no level, so the label is cleared; unlike the other overload, this
		// one does not activate the object.
		userLevel.text = string.Empty;
        teamStat.text = t.TeamStatForDisplay.ToString();
        userName.ShortenText(t.StrManagerName, "...");
        teamName.ShortenText(t.StrTeamName, "...");

        UpdateFace(_strFacebookID, null);

        int nationality = (t.Nationality >= 200 && t.Nationality <= 206)? 0 : t.Nationality;
        flagUi.id = nationality;
        flagUi.gameObject.SetActive(true);
        emblemUi.id = t.TeamEmblem;

		int nJerseyID = (eType == Constant.MATCH_HOMEAWAY_TYPE.MATCH_POSITION_HOME) ? t.nHomeJersey : t.nAwayJersey;
        jerseyUi.id = nJerseyID;
    }

	public void SetPvEDifficult(int _nDifficult)
	{
		if (difficultBar != null) {
			difficultBar.gameObject.SetActive(true);
			difficultBar.SetDifficult(_nDifficult);
		}

		teamStatRoot.SetActive(false);
        teamStat.text = string.Empty;
	}

	public void UpdateTeamScore(F1SimulationEngine.CMatchDataTeam team)
	{
		teamStatRoot.SetActive(true);
		// The shown stat is the sum of display stats of players on the pitch; bench players at
		// SUB_BEGIN or above are left out.
		int nPower = 0;
		foreach (F1SimulationEngine.CMatchPlayer player in team.squad.Values)
		{
			if (player.m_nPosition < (byte) Position.SUB_BEGIN)
			{
				nPower += player.m_caVarAttrDisplay.GetStatSum();
			}
		}
		
		teamStat.text = nPower.ToString();
	}

    private void UpdateFace(string _strFacebookID, Texture _texture)
    {
        // Cleared first so a previous team's photo is not shown while the new one is resolved.
        userPhoto.mainTexture = null;

        if (_texture != null) {
            strFacebookID = _strFacebookID;
            userPhotoIsDone = true;
            userPhoto.mainTexture = _texture;
            userPhoto.gameObject.SetActive(true);
        }
        else if (string.IsNullOrEmpty(_strFacebookID) || _strFacebookID == "0" || !FB.IsLoggedIn) {
            strFacebookID = string.Empty;
            userPhotoIsDone = true;
            userPhoto.gameObject.SetActive(false);
        }
        else {
            strFacebookID = _strFacebookID;
            userPhotoIsDone = false;
            _LazyUpateFace();
        }
    }

    private void _LazyUpateFace() {
        userPhoto.gameObject.SetActive(false);

        Texture facebookPhoto = null;
        // Checks the texture cache first, then the URL cache; only when both miss is the API asked
        // for a 128 by 128 picture URL.
        if(!MonoSingleton<FacebookController>.UniqueInstance.dictPhotoPool.TryGetValue(strFacebookID, out facebookPhoto)) {
            string url = string.Empty;
            if(!MonoSingleton<FacebookController>.UniqueInstance.dictPhotoUrlPool.TryGetValue(strFacebookID, out url)) {
                string _url = MonoSingleton<FacebookController>.UniqueInstance.GetPictureURL(strFacebookID, 128, 128);
                string requestedID = strFacebookID;
                // requestedID captures the id at request time; if strFacebookID has changed by the
                // time the reply arrives, the reply is ignored.
                FB.API(_url, Facebook.HttpMethod.GET, r => { if (requestedID == strFacebookID) GetPictureCallback(r); });
            }else {
                StartCoroutine("OnPhotoDownStart", url);
            }
        }else {
            userPhoto.mainTexture = facebookPhoto;
            userPhoto.gameObject.SetActive(true);
        }
    }

    void GetPictureCallback(FBResult result)
    {
        if (result.Error != null){
            return;
        }
        
        var dictResult = MonoSingleton<FacebookController>.UniqueInstance.DeserializePhoto(result.Text);
        
        object obj;
        string url = string.Empty;
        if (dictResult.TryGetValue("url", out obj))
        {
            url = (string)obj;
            // The URL is cached for this id unless one is already stored, and the download starts
            // either way; a reply without a url hides the photo.
            if (!MonoSingleton<FacebookController>.UniqueInstance.dictPhotoUrlPool.ContainsKey(strFacebookID))
                MonoSingleton<FacebookController>.UniqueInstance.dictPhotoUrlPool.Add(strFacebookID, url);
            StartCoroutine("OnPhotoDownStart", url);
        }
        else
            userPhoto.gameObject.SetActive(false);
    }
    
    IEnumerator OnPhotoDownStart(string url)
    {
        userPhoto.gameObject.SetActive(false);
        // Waits for the download, caches the texture under the current id unless one is already
        // cached, then shows it and marks the photo done; the WWW object is disposed when the
        // block ends.
        using (WWW www = new WWW(url))
        {
            yield return www;

            Texture2D textFb2 = www.textureNonReadable;
            if (!MonoSingleton<FacebookController>.UniqueInstance.dictPhotoPool.ContainsKey(strFacebookID))
                MonoSingleton<FacebookController>.UniqueInstance.dictPhotoPool.Add(strFacebookID, textFb2);

            userPhoto.gameObject.SetActive(true);
            userPhoto.mainTexture = textFb2;
            userPhotoIsDone = true;
        }
    }

    void OnEnable() {
        // Resumes only a load that is still pending for a nonempty id.
        if(!string.IsNullOrEmpty(strFacebookID) && !userPhotoIsDone) {
            _LazyUpateFace();
        }
        else
            return;
    }
}
