/*
 * Shows one friend row: it fills the name, level, team score, emblem and star player from a
 * FriendInfo, and loads the friend's Facebook picture in the background. Each frame Update looks
 * for the picture in the shared FacebookController photo cache. If the picture is missing, it
 * either downloads from a cached URL or first asks the Graph API for the URL through
 * GetPictureCallback. The download coroutine then stores the texture for the next frame to pick
 * up. bNowUrlDown keeps each row to a single download in flight.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FriendInfoSetting : TextureDownloadListItem
{
	public FriendInfo fInfo;
	public UILabel label_PlayerName;
	public UIRole Role;
	public UISprite sprite_SpritePlayList;
	public GradeStar StatStar;
	public UILabel label_UserName;
	public UILabel label_UserLevel;
	public UILabel label_UserTeamScore;
	public UISprite sprite_TeamMark;
	public UITexture texture_Face;
	
	public int iCreateType;
	public bool bVisible;
	
	public FriendCheckMouseOver ButtonGroup;
	
	/// <summary>
	/// Facebook ID that the current download belongs to, used as the cache key when the download
	/// completes.
	/// </summary>
	private string strDownloadID = "";
	private bool bNowUrlDown = false;	
	
	private FriendListMouseEvent friendlyEvent;
	
	private void Start()
	{
		// Lets dragging the row scroll the enclosing draggable panel.
		this.gameObject.AddComponent("UIDragPanelContents");
	}
	
	private void Update()
	{
		SetFacebookPhoto();
	}
	
	private void SetFacebookPhoto()
	{
		// Without a login or a usable Facebook ID there is no picture to show, so the face texture
		// stays hidden.
		if (FB.IsLoggedIn == false || fInfo == null || fInfo.m_strFacebookID == "0" || fInfo.m_strFacebookID == null || fInfo.m_strFacebookID == "")
		{
			texture_Face.gameObject.SetActive(false);
			return;
		}
		
		Texture dstTexture = new Texture();
		
		// Photos are shared across rows by Facebook ID, so once one row finishes a download, every
		// row for the same friend shows it.
		if (MonoSingleton<FacebookController>.UniqueInstance.dictPhotoPool.TryGetValue(fInfo.m_strFacebookID, out dstTexture) == true)
		{
			texture_Face.mainTexture = dstTexture;
			texture_Face.gameObject.SetActive(true);
		}
		else
		{
			string strPhotoUrl = string.Empty;
			// 이미 사진 URL 다운 받기를 시도 했었으면
			if (MonoSingleton<FacebookController>.UniqueInstance.dictPhotoUrlPool.TryGetValue(fInfo.m_strFacebookID, out strPhotoUrl) == true)
			{
				// 지금 독립적으로 이미 다운 중이면 리턴
				if (bNowUrlDown == true)
				{
					return;
				}
				
				bNowUrlDown = true;
				strDownloadID = fInfo.m_strFacebookID;
				texture_Face.gameObject.SetActive(false);
				StartCoroutine("OnPhotoDownStart", strPhotoUrl);
			}
			else
			{
				// 독립적 동일 시도 방지를 위한 변수
				if (bNowUrlDown == true)
				{
					return;
				}
				
				bNowUrlDown = true;
				strDownloadID = fInfo.m_strFacebookID;
				texture_Face.gameObject.SetActive(false);
				// Asks for a 128x128 picture. The reply arrives in GetPictureCallback, which
				// caches the URL and starts the download.
				string sPictureURL = MonoSingleton<FacebookController>.UniqueInstance.GetPictureURL(strDownloadID, 128, 128, null);
				FB.API (sPictureURL, Facebook.HttpMethod.GET, GetPictureCallback, null);
			}
		}
	}
	
	public void SetFriendInfo(FriendInfo friendInfo, int iType)
	{
		fInfo = friendInfo;
		
		UpdateData();
		
		iCreateType = iType;
	}
	
	public void UpdateData()
	{
		Util.ShortenLabelText(label_UserName, fInfo.StrManagerName, "...");
		label_UserLevel.text = fInfo.m_nManagerLevel.ToString();
		label_UserTeamScore.text = fInfo.TeamStatForDisplay.ToString();
		sprite_TeamMark.spriteName = string.Format("emblem{0}_ss", Singleton<ShopManager>.UniqueInstance.GetJerseyIconName(ShopUIController.E_TAB_TYPE_DETAIL.EMBLEM, this.fInfo.TeamEmblem));
		
		// If the star player's id is not in the permanent data, the player name, role and stars
		// are hidden and an error is logged.
		TFPlayer p = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(fInfo.m_starPlayer.m_nPlayerId);
		
		if (p != null)
		{
			Role.gameObject.SetActive(true);
			label_PlayerName.gameObject.SetActive(true);
			StatStar.gameObject.SetActive(true);
			
			string strFullName = Util.GetCombineString(new string[] { p.caConstAttr.sFirstName, " ", p.caConstAttr.sLastName });
			Util.ShortenLabelText(label_PlayerName, strFullName, "...");
			Role.Set((Position)p.caConstAttr.nPreferPosition1);
			
			// 친선경기 중에는 stat갱신하지 않음, texture_Star 갱신 버그
			if (iCreateType == 1)
			{
				if (friendlyEvent == null)
				{
					friendlyEvent = this.gameObject.GetComponent<FriendListMouseEvent>();
				}
				
				if (friendlyEvent != null && friendlyEvent.goCooltime.activeSelf == false)
				{
					StatStar.SetGrade(fInfo.m_starPlayer.m_nStats);
				}
			}
			else
			{
				StatStar.SetGrade(fInfo.m_starPlayer.m_nStats);
			}
		}
		else
		{
			F1Logger.Logger.LogError(string.Format("[FriendInfoSetting::UpdateData] pPlayer is null. m_nCSN[{0}] m_nPlayerId[{1}]", fInfo.m_nCSN, fInfo.m_starPlayer.m_nPlayerId));
			Role.gameObject.SetActive(false);
			label_PlayerName.gameObject.SetActive(false);
			StatStar.gameObject.SetActive(false);
		}
	}

	// Facebook Photo Load

	private void GetPictureCallback(FBResult result)
	{
		// The this == null check uses Unity's destroyed-object equality, so a row destroyed before
		// the reply arrives only clears its flag.
		if (this == null || result.Error != null)
		{
			Debug.LogWarning("!!!!!!!!!!!!!!!!!!!!!!!!FACEBOOK ERROR!!!!!!!!!!!!!!!!!!!!! : " + result.Error);
			bNowUrlDown = false;
			return;
		}	
		
		F1Logger.Logger.Log(result.Text);
		
		var dict = MonoSingleton<FacebookController>.UniqueInstance.DeserializePhoto(result.Text);
			
		object photoUrl;
		string photoUrlText = string.Empty;
		
		if (dict.TryGetValue("url", out photoUrl))
		{
			photoUrlText = (string)photoUrl;
			
			F1Logger.Logger.Log(photoUrlText);
			
			// Another row may already have cached this URL, so it is added only once.
			if (MonoSingleton<FacebookController>.UniqueInstance.dictPhotoUrlPool.ContainsKey(strDownloadID) == false)
			{
				MonoSingleton<FacebookController>.UniqueInstance.dictPhotoUrlPool.Add(strDownloadID, photoUrlText);
			}
			
			StartCoroutine("OnPhotoDownStart", photoUrlText);
		}
	}
	// 이미지 다운로드
	private IEnumerator OnPhotoDownStart(string url)
	{
		WWW www = new WWW(url);
		yield return www;
		
		// The texture is created at 128x128 and then filled by LoadImageIntoTexture with the
		// downloaded image.
		Texture2D textFb2 = new Texture2D(128, 128, TextureFormat.DXT1, false);
		
		www.LoadImageIntoTexture(textFb2);
	
		if (MonoSingleton<FacebookController>.UniqueInstance.dictPhotoPool.ContainsKey(strDownloadID) == false)
		{
			MonoSingleton<FacebookController>.UniqueInstance.dictPhotoPool.Add(strDownloadID, textFb2);
		}
		
		www.Dispose();
		
		// 독립적 잠금 변수
		bNowUrlDown = false;
		
		// Flag inherited from TextureDownloadListItem, set here to mark that the download has
		// finished.
		isDownload = true;
	}
	
	private void OnHover(bool isOver)
	{
	}
}
