/*
 * Renders one row of the PvE friend-player list and handles its selection, hover and face photo.
 * SetFriendInfo fills the labels, skill, role, emblem and flag from a FriendInfo, and restores the
 * check mark from the FriendStarSelect on Master. Each frame, Update greys the row and shows a
 * countdown while the friend's player is on cooldown, and calls UpdateFace while a photo is
 * pending or not yet shown. UpdateFace reads the shared photo cache in FacebookController;
 * otherwise it fetches the picture URL through the Facebook API and downloads the image in a
 * coroutine, caching both so a later UpdateFace call finds it.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using Facebook;



public class FriendStarItem : TextureDownloadListItem
{
	public UILabel		Label_PlayerName;
	public UILabel		Label_UserName;
	public UILabel		Label_PlayerLv;
	public UILabel		Label_UserLv;
    public UILabel      Label_TeamScore;
	public UILabel		Label_AttackLv;
	public UILabel		Label_DeffeceLv;
	public UILabel		Label_PhyNMenLv;
    public UILabel      Label_SkillLv;

    public UIRole       Role;
    public GradeStar    star;
    public UISprite     Sprite_Skill;
    public UISprite     Sprite_CountryFlag;
	public UITexture	Texture_TeamEmblem;
	public UISprite		Sprite_Over;
	public UISprite		Sprite_Checked;
	public UITexture	Texture_Face;

    // 쿨타임 상태 표시
    public GameObject   goCooltime = null;
    public GameObject   goBody = null;

    public UILabel      labelTimer = null;

    private FriendStarSelect friendSelect;
    private string strDownloadID;
    /// <summary>
    /// Set by SetFriendInfo so the next Update loads the face for the new friend, and by OnDisable
    /// when a download was cut off.
    /// </summary>
    private bool bStartPhoto = false;
    /// <summary>
    /// True while a URL request or image download for strDownloadID is in flight; UpdateFace starts
    /// no new request until it is cleared.
    /// </summary>
    private bool bNowUrlDown = false;
    private bool bChecked { get; set; }
	public GameObject 	Master;

    /// <summary>
    /// Facebook ID of the shown friend; the value "0" makes UpdateFace hide the face instead of
    /// loading it.
    /// </summary>
    private string strID = "0";

	public  FriendInfo FriendInfo { get; set; }

	void Awake()
	{
		// ui init
		Sprite_Over.gameObject.SetActive( false );
		SetCheck( false );
	}
    void Update()
    {
        if (FriendInfo == null)
        {
            return;
        }

        // 쿨타임을 체크해서 쿨타임이 있으면
        // goCooltime을 활성화 시킬것
        long lCoolTime = FriendInfo.m_nPVEFriendPlayerCool;
        // A stored value of zero means no cooldown; otherwise the converted end time is compared
        // with the server clock in UTC.
        System.DateTime friend_Time = Util.ToCSharpTime(lCoolTime);

        // 현재 시간
        System.DateTime cur_Time = ServerTimer.Now.ToUniversalTime();

        System.TimeSpan fTimeCool = friend_Time - cur_Time;

        // Example: a cooldown ending 1 h 5 min 9 s from now gives a positive span, and the timer
        // shows 01:05:09; an end time already past falls to the else branch.
        if (FriendInfo.m_nPVEFriendPlayerCool != 0 && fTimeCool.TotalSeconds > 0.0)
        {
            goCooltime.SetActive(true);

            labelTimer.text = fTimeCool.Hours.ToString("D2") + ":" + fTimeCool.Minutes.ToString("D2") + ":" + fTimeCool.Seconds.ToString("D2");

            // While the row is cooling down, its text is darkened and the three stat labels, found
            // by child name under goBody, are hidden; OnClick and OnHover ignore the row while
            // goCooltime is active.
            Util.SetLabelFontColor(goBody, FontManager.FontColor.darkGray);
            goBody.transform.FindChild("Label_AtkLV").gameObject.SetActive(false);
            goBody.transform.FindChild("Label_DefLV").gameObject.SetActive(false);
            goBody.transform.FindChild("Label_PMLV").gameObject.SetActive(false);
        }
        else
        {
            goCooltime.SetActive(false);

            labelTimer.text = string.Empty;

            Util.SetLabelFontColor(goBody, FontManager.FontColor.white);
            goBody.transform.FindChild("Label_AtkLV").gameObject.SetActive(true);
            goBody.transform.FindChild("Label_DefLV").gameObject.SetActive(true);
            goBody.transform.FindChild("Label_PMLV").gameObject.SetActive(true);
        }


        // An inactive face calls UpdateFace again each frame, so a failed URL request that cleared
        // bNowUrlDown is retried, and a finished download is picked up from the cache.
        if (bStartPhoto || !Texture_Face.gameObject.activeSelf)
        {
            bStartPhoto = false;
            UpdateFace(strID);
        }
    }

	public void SetCheck( bool check )
	{
		bChecked = check;
		Sprite_Checked.gameObject.SetActive( check );
	}

     
    private string CheckStatColor(short _nStat)
    {
        string strReturn = null;

        // Returns an NGUI color tag for a stat sum: 540 or more gives red, 480 to 539 gives
        // yellow, and anything lower gives white; e.g. 500 gives "[ffff00]".
        if (_nStat >= 540)
        {
            strReturn = "[ff0000]";
        }
        else if (_nStat >= 480)
        {
            strReturn = "[ffff00]";
        }
        else
        {
            strReturn = "[ffffff]";
        }

        return strReturn;
    }

	public void SetFriendInfo( FriendInfo info )
	{
        star.SetGrade(info.m_starPlayer.m_nStats);
        strID = info.m_strFacebookID;

        // 선수 닉네임 정보
        TFPlayer tfPlayer = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(info.m_starPlayer.m_nPlayerId);

        string str = tfPlayer.caConstAttr.sLastName;

        // 선수 뒷 이름만 나옴
        Util.ShortenLabelText(Label_PlayerName, str);
	    Util.ShortenLabelText(Label_UserName, info.StrManagerName);
		
        string pPlayerLv        = Singleton<StringTable>.UniqueInstance.GetString(29998);
        string pAttackLv        = Singleton<StringTable>.UniqueInstance.GetString(30002);
        string pDefece1Lv       = Singleton<StringTable>.UniqueInstance.GetString(30003);
        string pPhysicalNMenLv  = Singleton<StringTable>.UniqueInstance.GetString(30004);

		Label_UserLv.text		= info.m_nManagerLevel.ToString();
        Label_TeamScore.text = info.TeamStatForDisplay.ToString("N0");

        string strColorAtk = CheckStatColor(info.m_starPlayer.m_nAtkSum);
        string strColorDef = CheckStatColor(info.m_starPlayer.m_nDefSum);
        string strColorPM = CheckStatColor(info.m_starPlayer.m_nPMSum);

        // Each stat line is the label text, a space, the color tag and the number, so only the
        // number is tinted.
        Label_AttackLv.text	    = Util.GetCombineString(pAttackLv, " ", strColorAtk, info.m_starPlayer.m_nAtkSum.ToString());
        Label_DeffeceLv.text	= Util.GetCombineString(pDefece1Lv, " ", strColorDef, info.m_starPlayer.m_nDefSum.ToString());
        Label_PhyNMenLv.text    = Util.GetCombineString(pPhysicalNMenLv, " ", strColorPM, info.m_starPlayer.m_nPMSum.ToString()); 

        // 스킬 정보 .
        F1SimulationEngine.TFSkillLevel SkillLevelInfo = Singleton<TFPermanentData>.UniqueInstance.GetSkillLevelInfo((int)info.m_starPlayer.m_nSkillID);

        if (SkillLevelInfo != null)
        {
            Sprite_Skill.gameObject.SetActive(true);
            Sprite_Skill.spriteName = SkillLevelInfo.sIconS;
            Sprite_Skill.MakePixelPerfect();

            // The last two digits of the skill ID are the level, e.g. ID 10503 gives level 3.
            int nLevel = ((int)info.m_starPlayer.m_nSkillID) % 100;

            // 스킬 이름
            string strSkillName = Singleton<StringTable>.UniqueInstance.GetString(SkillLevelInfo.nNameStringID);

            Label_SkillLv.text = Util.GetCombineString(pPlayerLv, nLevel.ToString(), " ", strSkillName);
        }
        else
        {
            Sprite_Skill.gameObject.SetActive(false);
            Label_SkillLv.text = string.Empty;
        }

        // Assigned before the check below, which compares this.FriendInfo with the current
        // selection; the list reuses rows for different friends, so the mark is reset on every
        // call.
        FriendInfo = info;

        Role.Set((Position)tfPlayer.caConstAttr.nPreferPosition1);

		SmallEmblemUi.Build( Texture_TeamEmblem, info.TeamEmblem );

        // 스프라이트 이름
        Sprite_CountryFlag.spriteName = info.Nationality.ToString();

        bStartPhoto = true;

		// Checked controll
		if ( Master != null )
		{
			friendSelect = Master.GetComponent<FriendStarSelect>();
		}
		
		if ( friendSelect.nowSelectFriend != null ) 
		{
			if ( friendSelect.nowSelectFriend == this.FriendInfo )
				SetCheck( true );
			else
				SetCheck( false );
		}
		else
		{
            SetCheck(false);
		}

	}

	void UpdateFace( string strFacebookID )
	{
        
		if ( FB.IsLoggedIn == true && strFacebookID != "0" && !string.IsNullOrEmpty(strFacebookID) )
		{
            Texture textureFace = new Texture();
			// 1. 이미지캐쉬에 인물사진이 있는지 체크하여 출력.
            if (!MonoSingleton<FacebookController>.UniqueInstance.dictPhotoPool.TryGetValue(strFacebookID, out textureFace))
			{
                // 2. 없을시 url을 체크하여 URL 다운로드 및 이미지 캐쉬에 넣음.
                string url = string.Empty;
                // Only one request runs per row at a time; strDownloadID records the ID under
                // which the callback and coroutine cache the result.
                if (bNowUrlDown == false)
                {
                    bNowUrlDown = true;
                    strDownloadID = strFacebookID;
                    if (!MonoSingleton<FacebookController>.UniqueInstance.dictPhotoUrlPool.TryGetValue(strFacebookID, out url))
                    {
                        // No cached URL: ask the Facebook API for a 128 by 128 picture; the reply
                        // arrives in GetPictureCallback.
                        string query = MonoSingleton<FacebookController>.UniqueInstance.GetPictureURL(strFacebookID, 128, 128);
                        FB.API(query, HttpMethod.GET, GetPictureCallback);
                    }
                    else // 이미 유알엘 다운로드 된 상태 -> 이미지만 다운로드
                    {
                        StartCoroutine("OnPhotoDownStart", url);
                    }
                }	// end if bNowUrlDown
			}
			else
			{
                Texture_Face.mainTexture = textureFace;
				Texture_Face.gameObject.SetActive( true );
				isDownload = true;
			}
		}
		else
		{
			Texture_Face.gameObject.SetActive( false );
		}
	}

    // 서버에 유알엘 다운로드 요청
    void GetPictureCallback(FBResult result)
    {
        if (result.Error != null)
        {
            // Clearing the flag lets the next Update, which still sees the face hidden, request
            // the URL again.
            bNowUrlDown = false;
            return;
        }
        Dictionary<string, object> dic = MonoSingleton<FacebookController>.UniqueInstance.DeserializePhoto(result.Text);
        object imgUrl;
        string url = string.Empty;

        if (dic.TryGetValue("url", out imgUrl))
        {
            url = (string)imgUrl;
            // The URL is cached once per ID, so other rows showing the same friend skip the API
            // call.
            if (!MonoSingleton<FacebookController>.UniqueInstance.dictPhotoUrlPool.ContainsKey(strDownloadID))
            {
                MonoSingleton<FacebookController>.UniqueInstance.dictPhotoUrlPool.Add(strDownloadID, url);
            }
            StartCoroutine("OnPhotoDownStart", url);
        }
        else
        {
            // Without a url the row is marked done and bNowUrlDown stays set, so no further
            // request is made for it until the row is hidden.
            isDownload = true;
            return;
        }
    }
    // 출력될 이미지를 다운로드 하기
    IEnumerator OnPhotoDownStart(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        // The downloaded image is loaded into a new 128 by 128 DXT1 texture and cached under
        // strDownloadID, unless another row cached that ID first.
        Texture2D textFb2 = new Texture2D(128, 128, TextureFormat.DXT1, false);
        www.LoadImageIntoTexture(textFb2);

        // 3. 다운된 이미지 이미지캐쉬에 넣음 -> 다시 1번으로
        if (!MonoSingleton<FacebookController>.UniqueInstance.dictPhotoPool.ContainsKey(strDownloadID))
        {
            MonoSingleton<FacebookController>.UniqueInstance.dictPhotoPool.Add(strDownloadID, textFb2);
        }

        www.Dispose();
        isDownload = true;
        // The face is not shown here; the next Update sees it hidden, calls UpdateFace, and takes
        // the texture from the cache.
        bNowUrlDown = false;
    }

    void OnClick()
    {
        // Sends this row's GameObject to FriendStarSelect.OnCheck on Master; rows on cooldown
        // cannot be selected.
        if (goCooltime.activeSelf == false)
            Master.SendMessage("OnCheck", gameObject);
    }


    void OnHover( bool isOver )
    {
        if (goCooltime.activeSelf == false)
        {
            Sprite_Over.gameObject.SetActive(isOver);
        }
    }

    void OnDisable()
    {
        // Stops a pending download when the row is hidden; the photo is requested again once shown.
        StopCoroutine("OnPhotoDownStart");
        if (bNowUrlDown)
        {
            // Clearing the flag keeps UpdateFace from staying blocked after the coroutine was
            // stopped.
            bNowUrlDown = false;
            bStartPhoto = true;
        }
    }
}
