/*
 * Fills one team's panel on the match screen from a CMatchDataTeam, then loads the manager's
 * Facebook photo over the following frames. Set writes the labels, flag, emblem and home or away
 * jersey, and it writes a default of 1 back into the team for a zero emblem or jersey. When a
 * Facebook ID is given and the user is logged in, Set hides the photo and raises bStartPhoto, so
 * the next Update calls UpdateFace. UpdateFace tries FacebookController's texture cache, then its
 * URL cache, and otherwise requests the URL through FB.API. GetPictureCallback stores the URL and
 * starts OnPhotoDownStart, which downloads the image, caches it and shows it.
 */
using UnityEngine;
using System.Collections;
using F1SimulationEngine;
using ArabicSupport;

public class MatchTeamSetter : MonoBehaviour
{
	public UILabel	teamName;
	public UILabel	userName;
	public UILabel	teamStat;
	public UILabel	userLevel;
	public UITexture	userPhoto;
	public UITexture	textureEmblem;
	public FlagUi		textureFlag;
	public UITexture	textureJersey;

	/// <summary>
	/// Kept after Set so that Update and the callbacks, which run later, know which ID to load and
	/// to cache under.
	/// </summary>
	string	strFacebookID;

	public GameObject		goPvEBar;
	public PvEDifficultBar	difficultBar;
	public GameObject		goHomeTS;

	/// <summary>
	/// Set raises this and Update lowers it, so each qualifying Set call triggers one photo load on
	/// the next frame.
	/// </summary>
	bool bStartPhoto;
	/// <summary>
	/// Lets this component have only one FB.API URL request in flight; GetPictureCallback lowers it
	/// on success.
	/// </summary>
	bool bNowUrlDown;

	public void Set(CMatchDataTeam team, Constant.MATCH_HOMEAWAY_TYPE eType, string _strFacebookID)
	{
		if ( team == null )
		{
			F1Logger.Logger.LogWarning("Why is team null?");
			return;
		}

		userLevel.text = team.nManagerLevel.ToString();
		teamStat.text  = team.TeamStatForDisplay.ToString();

		Util.ShortenLabelText(userName, team.StrManagerName);
		Util.ShortenLabelText(teamName, team.StrTeamName);

		

		strFacebookID = _strFacebookID;

		// Only an ID other than "0" starts a photo load. A null ID passes this check, but
		// UpdateFace then rejects it.
		if( strFacebookID != "0" )
		{
			if(FB.IsLoggedIn == true)
			{
				userPhoto.gameObject.SetActive(false);
				bStartPhoto = true;
			}
		}
		
		// Nationality codes 200 through 206 all show flag id 0. Any other code is used directly as
		// the flag id.
		if(team.Nationality >= 200 && team.Nationality <= 206)
		{
			textureFlag.id = 0;
		}
		else
		{
			
			textureFlag.id = team.Nationality;
		}		

		textureFlag.gameObject.SetActive(true);

		// A zero emblem is replaced by 1 in the team object itself, so later readers of the team
		// also see 1.
		if( team.TeamEmblem == 0 )
		{
			team.TeamEmblem = 1;
		}
		SmallEmblemUi.Build(textureEmblem, team.TeamEmblem);

		// The jersey is built only when a jersey texture is assigned. A side other than home or
		// away leaves it untouched.
		if( textureJersey )
		{
			if( eType == Constant.MATCH_HOMEAWAY_TYPE.MATCH_POSITION_HOME )
			{
				if( team.nHomeJersey == 0 )
				{
					team.nHomeJersey = 1;
				}
				
				SmallJerseyUi.Build(textureJersey, team.nHomeJersey);
			}
			else if( eType == Constant.MATCH_HOMEAWAY_TYPE.MATCH_POSITION_AWAY )
			{
				if( team.nAwayJersey == 0 )
				{
					team.nAwayJersey = 1;
				}
				SmallJerseyUi.Build(textureJersey, team.nAwayJersey);
			}

		}
	}

	public void SetPvEDifficult(int _nDifficult)
	{
		// Acts only when all three objects are assigned. It swaps the team-stat display for the
		// difficulty bar and blanks the stat label.
		if( goPvEBar != null && difficultBar != null && goHomeTS != null)
		{
			goPvEBar.SetActive(true);
			difficultBar.SetDifficult(_nDifficult);
			
			
			goHomeTS.SetActive(false);
			teamStat.text = string.Empty;
		}
	}
	
	public void UpdateTeamScore(CMatchDataTeam team)
	{						
		int score = 0;
		// Sums the displayed stat totals of players whose position is below 24. For example,
		// positions 0, 5 and 30 with sums 300, 280 and 250 give 580.
		foreach( CMatchPlayer p in team.squad.Values)
		{
			if( p.m_nPosition < 24 /* Position.NONE_POS*/ )
				score += p.m_caVarAttrDisplay.GetStatSum();
		}
		
		teamStat.text = score.ToString();
	}
	
	void Update()
	{
		if (bStartPhoto == true)
		{
			bStartPhoto = false;
			UpdateFace(strFacebookID);
		}
	}
	
	
	//페이스북 사용자 이미지 불러오기
	void UpdateFace(string strFacebookID)
	{
		if( FB.IsLoggedIn == true
			&& strFacebookID != null )
		{
			if( strFacebookID == string.Empty
				|| strFacebookID == "0")
				return;
			
			// Shows a blank texture and hides the photo before the lookup, so an earlier team's
			// picture is not left visible while loading.
			Texture textureTemp = new Texture();
			userPhoto.mainTexture = textureTemp;
			userPhoto.gameObject.SetActive(false);
			
			//2차 메모리 캐쉬 : 이미지
			if(!FacebookController.UniqueInstance.dictPhotoPool.TryGetValue(
				strFacebookID, out textureTemp))
			{
				//2차 캐쉬 : URL
				string strURL = string.Empty;
				// On a URL cache hit the image is downloaded directly. On a miss the URL is asked
				// from the Graph API first.
				if(!FacebookController.UniqueInstance.dictPhotoUrlPool.TryGetValue(
					strFacebookID, out strURL))
				{
					string tempURL = FacebookController.UniqueInstance.GetPictureURL(
						strFacebookID ,128,128);
					
					//이미 URL을 받아오고 있으면 스킵
					if(bNowUrlDown == true)
						return;
					
					//URL을 받아온다
					bNowUrlDown = true;
					FB.API(tempURL, 
					       Facebook.HttpMethod.GET, GetPictureCallback, null);
				}
				else
				{
					//이미지를 다운로드 한다.
					StartCoroutine("OnPhotoDownStart", strURL);
				}
			}
			else
			{
				userPhoto.mainTexture = textureTemp;
				userPhoto.gameObject.SetActive(true);
			}
		}
	}
	
	//URL을 받아올 때
	void GetPictureCallback(FBResult result)
	{
		// On an error the photo stays hidden and no download starts.
		if(result.Error != null)
		{
			Debug.LogWarning ("!!!!!!!!!!!!!!!!!!!!!!!!FACEBOOK ERROR!!!!!!!!!!!!!!!!!!!!! : " 
			                  + result.Error);
			return;
		}
		
		bNowUrlDown = false;
		
		// The response is parsed for a "url" entry, which is then cached per ID so a later
		// UpdateFace can skip the API call.
		var dict = MonoSingleton<FacebookController>.UniqueInstance.DeserializePhoto (result.Text);
		object urlH;
		string url = string.Empty;;
		if( dict.TryGetValue("url" , out urlH) )
		{
			url = (string) urlH;
			
			// Another panel may already have cached this ID, and Add would throw on a duplicate
			// key.
			if(!FacebookController.UniqueInstance.dictPhotoUrlPool.ContainsKey(
				strFacebookID) )
			{
				FacebookController.UniqueInstance.dictPhotoUrlPool.Add(
					strFacebookID, url);
			}
			
			//이미지를 다운로드 한다.
			StartCoroutine("OnPhotoDownStart", url);
		}
		else
		{
			// Without a URL the photo gets a blank texture and stays hidden.
			userPhoto.mainTexture = new Texture();
		}		
	}
	
	//이미지를 다운로드 할때
	IEnumerator OnPhotoDownStart(string url)
	{   
		// Start a download of the given URL
		WWW www = new WWW(url);
		
		// Wait for download to complete
		yield return www;
		
		// asign texture
		Texture2D textFb2 = new Texture2D(128, 128, TextureFormat.DXT1, false);
		// Fills the texture with the downloaded image data.
		www.LoadImageIntoTexture(textFb2);
		
		
		//2차메모리 캐쉬
		if(!FacebookController.UniqueInstance.dictPhotoPool.ContainsKey(
			strFacebookID))
		{
			// The texture is cached under the ID held when the download finishes, so later panels
			// for that ID show it without downloading.
			FacebookController.UniqueInstance.dictPhotoPool.Add(
				strFacebookID, textFb2);
		}
		
		
		userPhoto.gameObject.SetActive(true);
		userPhoto.mainTexture = textFb2;
	}
}
