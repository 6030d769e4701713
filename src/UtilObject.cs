/*
 * Persistent helper component, reached through UniqueInstance, that handles scene navigation,
 * popups, number and name formatting, and news text assembly. Awake hands its GameObject to
 * Util.AddDontDestroyOnLoadObject and creates the temp-data dictionary, so the key-value store
 * works only after Awake has run. CheckChangeInformation gates every scene change: it checks the
 * connection and an optional one-shot predicate, runs exit steps for the current scene and then
 * loads the target. Leaving Finance with a changed ticket price waits on a confirmation box
 * instead. For news, VariableString copies the argument list, lets ConvertStringData and
 * SequenceStringData rewrite it, and then InputParameter consumes it in order to fill the title,
 * content and tip.
 */
using UnityEngine;
using System;
using NetworkModule;
using Protocol;
using System.Collections.Generic;
using System.Security.Cryptography;

public class UtilObject : MonoBehaviour
{
    /// <summary>
    /// Cached scene object named Social_UI. Update keeps searching for it every frame until it is
    /// found.
    /// </summary>
    GameObject objectFriendInfo = null;
	/// <summary>
	/// Created in Awake. GetTempData and SetTempData dereference it, so they need an instance whose
	/// Awake has already run.
	/// </summary>
	Dictionary<Constant.TempData, object> mTempData = null;
    public bool UseFacebook = false;
    public GameObject _goFacebookController = null;

    public string strToSceneName;
    public string strMakedTeamName = string.Empty;

    /// <summary>
    /// Seconds since the Unix epoch, in GetNowSecond's units. UpdatePacketRequest sets it to 30
    /// seconds after its requests go out.
    /// </summary>
    public long nBlockSendLeagueInfoSecond = 0;

    /// <summary>
    /// Target scene held while the Finance confirmation box is open. Both box callbacks load it.
    /// </summary>
    private string strSceneNameExitFinance;

    /// <summary>
    /// Optional one-shot gate for CheckChangeInformation. A false result cancels the change and
    /// keeps the predicate. A true result lets the change go ahead and clears the predicate.
    /// </summary>
    public Predicate<string> SceneChangePredicate;

	/// <summary>
	/// A missing key and a key stored with null both return null, so callers cannot tell them
	/// apart.
	/// </summary>
	public object GetTempData(Constant.TempData key)
	{
		object value;
		if(mTempData.TryGetValue(key, out value))
			return value;
		else
            return null;
	}

	/// <summary>
	/// Adds the key or overwrites its existing value, so a duplicate key never throws as
	/// Dictionary.Add would.
	/// </summary>
	public void SetTempData(Constant.TempData key, object value)
	{
		if(mTempData.ContainsKey(key))
			mTempData[key] = value;
		else
            mTempData.Add(key, value);
    }

    private static UtilObject instance;
    /// <summary>
    /// Static, so every caller shares one popup object. Unity's overloaded null check also reports
    /// a destroyed popup as null, which makes OpenPopup build a new one.
    /// </summary>
    static GameObject _goPopup = null;
    /// <summary>
    /// Returns the cached instance if there is one. Otherwise it uses any UtilObject already
    /// present, and failing that it creates a new GameObject carrying the component. Unity runs
    /// Awake while creating that GameObject, so mTempData already exists when SetData is called.
    /// </summary>
    public static UtilObject UniqueInstance
    {
        get
        {
            if(instance == null)
            {
                instance = FindObjectOfType(typeof(UtilObject)) as UtilObject;

                if(instance == null)
                {
                    instance = new GameObject("UtilObject", new Type[] { typeof(UtilObject) }).GetComponent<UtilObject>();
                    instance.SetData();
                }
            }

            return instance;
        }
    }
    
    private void SetData()
    {
       
    }

    void Awake()
    {
        Util.AddDontDestroyOnLoadObject(gameObject);
        
		mTempData = new Dictionary<Constant.TempData, object>();
    }

    /// <summary>
    /// Dropping the cached reference makes the next UniqueInstance access search for, or create, an
    /// instance again.
    /// </summary>
    void OnApplicationQuit()
    {
        instance = null;
    }

    void Start()
    {
        
    }

    void Update()
    {
        if (objectFriendInfo == null)
        {
            objectFriendInfo = GameObject.Find("Social_UI");
            if (objectFriendInfo == null)
            {
                return;
            }
        }

        // In these four scenes the social UI keeps whatever state it has. In every other scene it
        // is switched back on if something deactivated it.
        if (Application.loadedLevelName == ScreenName.Match || 
            Application.loadedLevelName == ScreenName.CreateUser || 
            Application.loadedLevelName == ScreenName.Login ||
            Application.loadedLevelName == ScreenName.ConnectError)
        {
        }
        else
        {
            if (objectFriendInfo.activeSelf == false)
            {
                objectFriendInfo.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Builds the popup on first use. Every call then uses SendMessage to invoke OnOpenPopup with
    /// the message on the popup object's components.
    /// </summary>
    public void OpenPopup(string sMessage)
    {
        if (_goPopup == null)
        {
            Debug.Log("UtilObject -> OpenPopup : _goPopup is null");
            
            SetPopupData();
        }

        _goPopup.SendMessage("OnOpenPopup", sMessage);
    }

    /// <summary>
    /// Instantiates the popup prefab and parents it under the scene object named Anchor. It then
    /// calls Init and OnClosePopup, so the popup stays closed until OpenPopup opens it.
    /// </summary>
    void SetPopupData()
    {
        _goPopup = (GameObject)Instantiate(Resources.Load("Prefabs/Popup_Prefab"));
        
        if (_goPopup == null)
        {
            Debug.Log("UtilObject -> SetPopupData : _goPopup is null");
        }

        PopupController pc = _goPopup.GetComponent<PopupController>();

        if (pc == null)
        {
            Debug.Log("UtilObject -> SetPopupData : pc is null");
        }

        GameObject goRoot = GameObject.Find("Anchor");

        if (goRoot == null)
        {
            Debug.Log("UtilObject -> SetPopupData : goRoot is null");
        }

        _goPopup.transform.parent = goRoot.transform;

        pc.Init();
        pc.OnClosePopup();
    }

    public void OnMatchRecordAction( bool success )
    {
        // Creates the match-result popup through Util, activates it under Anchor and then
        // initialises its MatchResultPopupMgr. The success argument does not change this path.
        Util.CreateMatchResultPopup();
        GameObject.Find("Anchor").transform.FindChild("MatchResultPopup").gameObject.SetActive( true );
        GameObject.Find("Anchor").transform.FindChild("MatchResultPopup/0_MatchResult").GetComponent<MatchResultPopupMgr>().InitializeMatchResultPopup();
    }

    /// <summary>
    /// Instantiates the Facebook object and controller prefabs. StartFacebook needs the controller
    /// assigned here before it is called.
    /// </summary>
    void SetFacebookData()
    {
        GameObject goFacebook = Instantiate(Resources.Load("Prefabs/Facebook/Facebook_Object")) as GameObject;
        goFacebook.name = "Facebook";

        _goFacebookController = Instantiate(Resources.Load("Prefabs/Facebook/Facebook_Contoller")) as GameObject;
        _goFacebookController.name = "Facebook_Contoller";
    }

    public void StartFacebook()
    {
        _goFacebookController.SendMessage("OnLoginStart");
    }

    /// <summary>
    /// Walks the digit string from the right and inserts a comma before every iCipher-th digit.
    /// Walking backwards means each insert leaves the indices still to be visited unchanged.
    /// Example with 1234567 and iCipher 3: the count reaches 3 at index 4, giving 1234,567, and
    /// again at index 1, giving 1,234,567. The loop stops at index 1, so no comma goes in front.
    /// </summary>
    public string AddCommaInteger(long iNum, int iCipher = 3) //큰 수 세자리마다 , 찍기
    {
        int iCount = 1;
        string sTest = iNum.ToString();

        for (int i = sTest.Length - 1; i > 0; i--)
        {
            if(iCount == iCipher)
            {
                sTest = sTest.Insert(i, ",");
                iCount = 1;
            }
            else
                iCount++;
        }
        return sTest;
    }

    /// <summary>
    /// Same digit grouping as the long overload, but it also covers values above long.MaxValue.
    /// </summary>
    public string AddCommaInteger(ulong iNum, int iCipher = 3) //큰 수 세자리마다 , 찍기
    {
        int iCount = 1;
        string sTest = iNum.ToString();

        for (int i = sTest.Length - 1; i > 0; i--)
        {
            if (iCount == iCipher)
            {
                sTest = sTest.Insert(i, ",");
                iCount = 1;
            }
            else
                iCount++;
        }
        return sTest;
    }

    /// <summary>
    /// Chooses how a player's name is shown in the formation, based on which neighbouring positions
    /// are taken in UserManager's team list. Position 0 always shows the surname. Example: position
    /// 6 (6 % 5 == 1) checks only 7, positions 10 and 23 check only 9 and 22, and position 8 checks
    /// both 7 and 9.
    /// </summary>
    public string CheckFormationNameLength(PlayerInfo pInfo)
    {
        if(pInfo == null)
        {
            Debug.Log("PlayerInfo IS NULL");
            return null;
        }

        string strFirstName = pInfo.caConstAttr.sFirstName;
        string strSurName   = pInfo.caConstAttr.sLastName;

        int nPosition = (int)pInfo.Position;

        List<PlayerInfo> lPlayerList = UserManager.UniqueInstance.TeamInfo.m_lPlayerList;

        if(nPosition == 0)
            return strSurName;

        // Only position plus one is checked. If it is taken, a surname of 7 or more characters is
        // shortened through CheckStringSpace and a shorter one is shown whole. If it is free,
        // CheckStringSpace decides.
        if(nPosition % 5 == 1)
        {
            for (int i = 0; i < lPlayerList.Count; i++)
            {
                if ((int)lPlayerList[i].Position == ( nPosition + 1 ))
                {
                    if(strSurName.Length >= 7)
                        return CheckStringSpace(strFirstName, strSurName);
                    else
                        return strSurName;
                }
            }
            return CheckStringSpace(strFirstName, strSurName);
        }

        // Mirror of the case above, checking only position minus one. Position 23 is handled here
        // even though 23 % 5 is 3.
        if (nPosition % 5 == 0 || nPosition == 23)
        {
            for (int i = 0; i < lPlayerList.Count; i++)
            {
                if ((int)lPlayerList[i].Position == ( nPosition - 1 ))
                {
                    if(strSurName.Length >= 7)
                        return CheckStringSpace(strFirstName, strSurName);
                    else
                        return strSurName;
                }
            }
            return CheckStringSpace(strFirstName, strSurName);
        }

        // For any other position, the surname is shown whole only when both position minus one and
        // position plus one are free. Otherwise CheckStringSpace decides.
        bool bCheckLeft = false;
        bool bCheckRight = false;
        for(int i = 0; i < lPlayerList.Count; i++)
        {
            if ((int)lPlayerList[i].Position == (nPosition - 1))
                bCheckLeft = true;

            if ((int)lPlayerList[i].Position == (nPosition + 1))
                bCheckRight = true;
        }

        if(bCheckLeft == false && bCheckRight == false)
            return strSurName;

        return CheckStringSpace(strFirstName, strSurName);
    }

    /// <summary>
    /// Once the name reaches nLength characters, it keeps the first nLength - 1 and appends an
    /// ellipsis. For example, with 5, Alexander becomes Alex followed by three dots.
    /// </summary>
    public void CheckNameLength(ref string name, int nLength)
    {
        if (name.Length >= nLength)
        {
            name = name.Remove(nLength - 1);
            name = name + "...";
        }
    }

    /// <summary>
    /// Same cut as the two-argument overload, but nMaxLength triggers it while nLength still sets
    /// the kept length. A name shorter than nMaxLength is left whole even if it is longer than
    /// nLength.
    /// </summary>
    public void CheckNameLength(ref string name, int nLength, int nMaxLength)
    {
        if (name.Length >= nMaxLength)
        {
            name = name.Remove(nLength - 1);
            name = name + "...";
        }
    }

    /// <summary>
    /// A surname of 6 or more characters is cut to three letters plus an ellipsis. When the first
    /// name is non-empty, its initial and a dot go in front: for example, Jonathan and Smithers
    /// give J.Smi followed by three dots. A shorter surname, or a null first name, returns the
    /// surname unchanged.
    /// </summary>
    public string CheckStringSpace(string strFirstName, string strSurName)
    {
        if (strSurName.Length >= 6)
        {
            string strFullName = null;

            if (strFirstName != null)
            {
                if (strFirstName == string.Empty)
                {
                    // CheckNameLength with 4 keeps three characters. The surname is at least 6
                    // long here, so it is always shortened.
                    CheckNameLength(ref strSurName, 4);
                    return strSurName;
                }

                strFullName = strFirstName[0] + ".";

                CheckNameLength(ref strSurName, 4);

                strFullName += strSurName;

                return strFullName;
            }
        }
        return strSurName;        
    }

    /// <summary>
    /// Packs the IDs into one int: the continent's low 8 bits go in bits 24 to 31, the country's
    /// low 8 bits in 16 to 23 and the city's low 16 bits below. Example: 1, 2, 3 gives 0x01020003.
    /// Higher bits of each ID are dropped, and a continent ID of 128 or more sets the sign bit,
    /// making the key negative.
    /// </summary>
    public int MakeTourStageKey(int nContinentID, int nCountryID, int nCityID)
    {
        int nContinent = (nContinentID & 0xFF) << 24;
        int nCountry = (nCountryID & 0xFF) << 16;
        int nCity = nCityID & 0xFFFF;

        return nContinent | nCountry | nCity;
    }

    /// <summary>
    /// Whole seconds between the Unix epoch and ServerTimer.Now. The int cast truncates the
    /// fractional part.
    /// </summary>
    public int GetNowSecond()
    {
        DateTime nowDT = ServerTimer.Now;
        DateTime start = new DateTime(1970, 1, 1);
        double nTime = nowDT.Subtract(start).TotalSeconds;

        int nNowSecond = (int)nTime;

        return nNowSecond;
    }

    /// <summary>
    /// Sends three CI_MyLeagueInfo requests, each carrying the user's CSN, the league ID at one
    /// index of nLeagueID and that index as a byte. They go out in the order 1, 2, 0, with a
    /// friendly-match schedule request between the second and third. It then records the 30-second
    /// block time and stores the target scene without loading it.
    /// </summary>
    public void UpdatePacketRequest(string ToSceneName)
    {
        // 리그중계로 가는 요청 
        var _packet = new NetworkModule.OutPacket( ECLIENTINTER.CI_MyLeagueInfo );
        _packet.Encode4(UserManager.UniqueInstance.UserInfo.CSN);
        _packet.Encode4( (int) UserManager.UniqueInstance.UserInfo.nLeagueID[1] );
        _packet.Encode1(1);
        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket( _packet, Protocol.EINTERCLIENT.NUM_IC );
        
        // 리그중계로 가는 요청 
        var _packet2 = new NetworkModule.OutPacket( ECLIENTINTER.CI_MyLeagueInfo );
        _packet2.Encode4(UserManager.UniqueInstance.UserInfo.CSN);
        _packet2.Encode4( (int) UserManager.UniqueInstance.UserInfo.nLeagueID[2] );
        _packet2.Encode1(2);
        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket( _packet2, Protocol.EINTERCLIENT.NUM_IC );

        
        // 친선경기 유저 정보 갱신
        var _packetFriendly = new NetworkModule.OutPacket(ECLIENTINTER.CI_FriendlyMatchSchedule);
        _packetFriendly.Encode4(UserManager.UniqueInstance.UserInfo.CSN);
        _packetFriendly.Encode4(1);
        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(_packetFriendly, Protocol.EINTERCLIENT.NUM_IC);

        // 리그중계로 가는 요청 
        var _packet3 = new NetworkModule.OutPacket( ECLIENTINTER.CI_MyLeagueInfo );
        _packet3.Encode4(UserManager.UniqueInstance.UserInfo.CSN);
        _packet3.Encode4( (int) UserManager.UniqueInstance.UserInfo.nLeagueID[0] );
        _packet3.Encode1(0);
        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket( _packet3, Protocol.EINTERCLIENT.NUM_IC );
        

        long nNowSecond = GetNowSecond();
        nBlockSendLeagueInfoSecond = nNowSecond + 30;
        strToSceneName = ToSceneName;
    }
    
    /// <summary>
    /// Checks run in this order: the connection, then the predicate, then News exit or same-scene
    /// menu handling, then exit steps for the current scene, and finally the load.
    /// </summary>
    public void CheckChangeInformation(string strSceneName)
    {
        if (MonoSingleton<NetworkManager>.UniqueInstance.IsConnected == false)
        {
            Util.LoadLevelConnectError();
            return;
        }

        if (SceneChangePredicate != null)
        {
            if (SceneChangePredicate(strSceneName) == false)
            {
                return;
            }

            SceneChangePredicate = null;
        }
            

		// Leaving News does not return here. After LeaveNewsScene, no later current-scene test
		// matches, so control reaches the final else below and loads the target.
		if (Application.loadedLevelName == ScreenName.News)
		{
			UserManager.UniqueInstance.NewsInfo.LeaveNewsScene();			
		}
		else if (strSceneName == Application.loadedLevelName)
		{	
            // 메인신, 리그 신에서 각각 TopBar에 메뉴 액션을 호출해줌
            if (strSceneName == ScreenName.Main)
            {
                // Reselecting the current scene loads nothing. On Main it toggles the top-bar
                // menu, and on any other scene it hides the menu.
                MoMainBarMenuBtn.ToggleMainMenu();
            }
            else
            {
                MoMainBarMenuBtn.HideMainMenu();
            }

            return;
        }

        // Team management and Training both end any tour state before loading.
        if( Application.loadedLevelName == "TeamManage" || Application.loadedLevelName == "PVETeamManage")
        {
            UserManager.UniqueInstance.PveInfo.ExitTour();
            Util.LoadLevel( strSceneName );
        }
        else if(Application.loadedLevelName == ScreenName.Training)
        {
            UserManager.UniqueInstance.PveInfo.ExitTour();
            Util.LoadLevel(strSceneName);
        }
        else if( Application.loadedLevelName == ScreenName.Finance )
        {
            // A value of -1 means no ticket price changed. Any other index makes the change wait
            // on a message box, whose two callbacks read strSceneNameExitFinance.
            int changedFaciltiy = UserManager.UniqueInstance.financeInfo.GetChangedTicketPriceIndex();

            if (changedFaciltiy != -1)
            {
                strSceneNameExitFinance = strSceneName;
                int stringId = 140066;
                Util.AddMessageBox(StringTable.UniqueInstance.GetString(stringId), MessageBox.TYPE.OK_CANCEL, SaveFinanceTicketPriceAndExit, NoSaveExitFinance);
            }
            else
            {
                UserManager.UniqueInstance.PveInfo.ExitTour();
                Util.LoadLevel(strSceneName);
            }
        }
        else
        {
            // Going to Match forces the PVE state to in-game instead of ending the tour. Going to
            // Tour keeps the current tour state. Any other target ends the tour.
            if (strSceneName == ScreenName.Match)
            {
                // 경기 항목을 진행하고 나가는 것이 아니라면 강제 변경 해줌.
                UserManager.UniqueInstance.PveInfo.State = StateStageSelect.STATE_PVE_IN_GAME;
            }
            else if (strSceneName == ScreenName.Tour)
            {

            }
            else
            {
                UserManager.UniqueInstance.PveInfo.ExitTour();
            }

            Util.LoadLevel(strSceneName);
        }
    }

    private void NoSaveExitFinance()
    {
        // Loads the stored target without saving the changed ticket price.
        Util.LoadLevel(strSceneNameExitFinance);
    }

    private void SaveFinanceTicketPriceAndExit()
    {
        // Lets the Finance UI controller save the price and load the stored target. If no
        // controller is found, the scene loads without saving.
        MoFinanceUIController financeController = FindObjectOfType(typeof(MoFinanceUIController)) as MoFinanceUIController;

        // MO FINANCE
        if (financeController != null)
        {
            financeController.SaveFinanceTicketPriceAndExit(strSceneNameExitFinance);
        }
        else
        {
            Util.LoadLevel(strSceneNameExitFinance);
        }
    }

    public void ReceiveUpdateFormationPacket()
    {
        // 서버로 부터 해당 패킷을 받았다는 것을 체크한다.
        if (Application.loadedLevelName == "TeamManage" || Application.loadedLevelName == "PVETeamManage" || Application.loadedLevelName == ScreenName.Training)
        {
            // Clears the formation reply flag on the open save popup. Once AllReceivedResultPacket
            // reports that every pending reply has arrived, the popup changes scene. Unlike the
            // autosub and order handlers, this one also acts in Training.
            GameObject objPopup = GameObject.Find("Anchor").transform.FindChild("SaveCancel_Popup").gameObject;
            if (objPopup != null && objPopup.activeSelf == true)
            {
                PositionChangePopup scc = objPopup.GetComponent<PositionChangePopup>();

                scc.bSendedSaveFormation = false;

                if(scc.AllReceivedResultPacket() == true)
                    scc.ChangeScene();
            }
        }
    }

    public void ReceiveUpdateAutosubPacket()
    {
        // 서버로 부터 해당 패킷을 받았다는 것을 체크한다.
        if (Application.loadedLevelName == "TeamManage" || Application.loadedLevelName == "PVETeamManage")
        {
            // Same flow as the formation handler, for the autosub reply, limited to the two
            // team-management scenes.
            GameObject objPopup = GameObject.Find("Anchor").transform.FindChild("SaveCancel_Popup").gameObject;
            if (objPopup != null && objPopup.activeSelf == true)
            {
                PositionChangePopup scc = objPopup.GetComponent<PositionChangePopup>();

                scc.bSendedSaveAutosub = false;

                if (scc.AllReceivedResultPacket() == true)
                    scc.ChangeScene();
            }
        }
    }

    public void ReceiveUpdateOrderPacket()
    {
        // 서버로 부터 해당 패킷을 받았다는 것을 체크한다.
        if (Application.loadedLevelName == "TeamManage" || Application.loadedLevelName == "PVETeamManage")
        {
            // Same flow for the order reply, limited to the two team-management scenes.
            GameObject objPopup = GameObject.Find("Anchor").transform.FindChild("SaveCancel_Popup").gameObject;
            if (objPopup != null && objPopup.activeSelf == true)
            {
                PositionChangePopup scc = objPopup.GetComponent<PositionChangePopup>();

                scc.bSendedSaveOrder = false;

                if (scc.AllReceivedResultPacket() == true)
                    scc.ChangeScene();
            }
        }
    }

    public void ReceiveUpdateTendencyPacket()
    {
    }

        // 뉴스를 보여줄때 변수 값을 변경해주는 함수
    public void VariableString(ref string strTitle, ref string strContent, ref string strTip, NewsData newsData, List<string> lString)
    {
        // Works on a copy of lString, so the caller's list is not consumed. Conversion runs before
        // sequencing, so sequencing moves values that are already converted. The three outputs
        // draw from one shared queue: the title's placeholders take the first entries, the
        // content's the next and the tip's the rest, and each string numbers its own from {0}.
        // Example: with A, B, C, a title with {0} and {1} gets A and B, and a content with {0}
        // gets C. An exception is logged, and any output not yet assigned keeps its previous
        // value.
        TFNews tfNews = newsData.tfNews;

        try
        {
            string tempTitle        = null;
            string tempContent      = null;
            string tempTip          = null;
            List<string> tempString = new List<string>();

            tempTitle   = StringTable.UniqueInstance.GetString(newsData.tfNews.nShortStringID);

            tempContent = StringTable.UniqueInstance.GetString(newsData.tfNews.nDetailStringID);

            tempTip     = StringTable.UniqueInstance.GetString(newsData.tfNews.nAdviceStringID);

            tempString.AddRange(lString);

            if (tfNews.sConversion != Constant.NEWS_DB.DB_NONE)
            {
                ConvertStringData(tfNews.sConversion, tempString);
            }

            if ( tfNews.sSequence != Constant.NEWS_DB.DB_NONE)
            {

                SequenceStringData(tfNews.sSequence, tempString);
            }

            strTitle    = InputParameter(tempTitle, tempString);
            strContent  = InputParameter(tempContent, tempString);
            strTip      = InputParameter(tempTip, tempString);
        }
        catch(Exception e)
        {
            F1Logger.Logger.LogWarning(e.StackTrace);
        }
    }

    // 뉴스 DB에 Conversion이 있는 값에 중에서 SteriTable을 통한 값을 바꾸어줌
    // 실상 여러 테이블에서 Conversion값을 구해야하지만 따로 메소드을 제작 할 만큼 많은 양의 테이블값을 변경할 값은 없어보임.
    // 값이 추가 된다면 Switch문안에 추가 바람.
    public void ConvertStringData(string strConversion, List<string> lTemp)
    {
        // strConversion holds '#'-separated entries of the form (index,type), and the parentheses
        // are stripped. The index picks an entry of lTemp, which is read as an integer ID, and the
        // type decides what text replaces it. Example: an entry with index 2 rewrites lTemp[2].
        // Any parse or lookup exception ends the loop and is logged, and entries already replaced
        // stay replaced.
        try
        {
            string[] strConvData = strConversion.Split('#');

            for (int i = 0; i < strConvData.Length; i++)
            {
                strConvData[i] = strConvData[i].Replace("(", String.Empty);
                strConvData[i] = strConvData[i].Replace(")", String.Empty);

                string[] strTempConv = strConvData[i].Split(',');

                int tableSequenceNum = Convert.ToInt32(strTempConv[0]);
                string strTableType = strTempConv[1];

                string valueString = null;
                switch (strTableType)
                {
                    // String Table 인 경우
                    case Constant.NEWS_DB.DB_CONV.DB_STRING:
                            // The string-table lookup uses the negated number, so an entry of 5
                            // looks up ID -5.
                            valueString = StringTable.UniqueInstance.GetString(-(Convert.ToInt32(lTemp[tableSequenceNum])));
                        break;
                    // Player Data 인 경우
                    case Constant.NEWS_DB.DB_CONV.DB_PLAYER  :
                
                            TFPlayer playerInfo = TFPermanentData.UniqueInstance.GetPlayerInfo(Convert.ToInt32(lTemp[tableSequenceNum]));                
                            if(playerInfo != null)
                                valueString = playerInfo.caConstAttr.sLastName;
                        break;

                    // Position Type 인 경우
                    case Constant.NEWS_DB.DB_CONV.DB_POSITION:
                        // Position, facility and unknown types leave valueString null, so that
                        // list entry becomes null.
                        break;

                    case Constant.NEWS_DB.DB_CONV.DB_TRADE:
                            valueString = StringChangeNewsTrade(Convert.ToInt32(lTemp[tableSequenceNum]));
                        break;

                    // Facility Type
                    case Constant.NEWS_DB.DB_CONV.DB_FACILITY:
                        break;

                    // Finance 인 경우
                    case Constant.NEWS_DB.DB_CONV.DB_FINANCE:
                            FinanceSponsorInfo info = TFPermanentData.UniqueInstance.GetFinanceSponsor(Convert.ToInt32(lTemp[tableSequenceNum]));
                            valueString             = StringTable.UniqueInstance.GetString(info.nNameStringId);
                        break;

                        default:
                        break;
                }

                // Replaces in place, so the list keeps its length and order.
                lTemp[tableSequenceNum] = valueString;
            }
        }
        catch (SystemException e)
        {
            F1Logger.Logger.Log(String.Format("Warning!!!!!!!!!!! Check List Please!!! {0}", e.StackTrace));
        }
    }

    // News 에서 Trade Type을 String 값으로 변경해줌.
    private string StringChangeNewsTrade(int nTradeType)
    {
        // Maps a trade type number to its display string. Any unmatched number gives null.
        string strChangData = null;

        if (nTradeType == Constant.NEWS_DB.DB_TRADE.AUCTION)
        {
            strChangData = Constant.NEWS_DB.News_TradeString.AUCTION;
        }
        else if (nTradeType == Constant.NEWS_DB.DB_TRADE.MARKET)
        {
            strChangData = Constant.NEWS_DB.News_TradeString.MARKET;
        }
        else if (nTradeType == Constant.NEWS_DB.DB_TRADE.SCOUT)
        {
            strChangData = Constant.NEWS_DB.News_TradeString.SCOUT;
        }
        else if (nTradeType == Constant.NEWS_DB.DB_TRADE.YOUTH)
        {
            strChangData = Constant.NEWS_DB.News_TradeString.YOUTH;
        }
        else
        {
            strChangData = null;
        }

        return strChangData;
    }

    // 뉴스 DB에 Sequence에 해당하는 값의 Table 값의 순서를 바꾸어 줌.
    public void SequenceStringData(string strSequance, List<string> lTemp)
    {
        // strSequance holds '#'-separated (from,to) pairs. Each pair copies lTemp[to] into slot
        // from of a new array that grows by one slot per pair. The free slots are then filled with
        // lTemp's entries in their original order. Example: A, B, C with (0,2) gives C, A, B, C,
        // so the moved value also stays in its old place. If free slots outnumber lTemp's entries,
        // as when two pairs share a from index, the exception is logged. lTemp is then left as it
        // was, because it is cleared only after the array is complete.
        try
        {
            string[] strSeqData = strSequance.Split('#');

            int nSeqLength      = strSeqData.Length;

            string[] strTemp    = new string[lTemp.Count + nSeqLength];

            for (int i = 0; i < nSeqLength; i++)
            {
                strSeqData[i]   = strSeqData[i].Replace("(", String.Empty);
                strSeqData[i]   = strSeqData[i].Replace(")", String.Empty);

                string[] strtempSeq = strSeqData[i].Split(',');

                int fromSequenceNumber = Convert.ToInt32(strtempSeq[0]);
                int toSequenceNumber   = Convert.ToInt32(strtempSeq[1]);

                strTemp[fromSequenceNumber] = lTemp[toSequenceNumber];
            }

            int nCount = 0;
            
            for (int i = 0; i < strTemp.Length; i++)
            {
                if (strTemp[i] == null)
                {
                    strTemp[i] = lTemp[nCount];
                    nCount++;
                }
            }

            lTemp.Clear();

            for (int i = 0; i < strTemp.Length; i++)
            {
                lTemp.Add(strTemp[i]);
            }
        }
        catch (SystemException e)
        {
            F1Logger.Logger.Log(String.Format("Warning !!!!!!!!!!!!!!!!!!!!!!! Sequance String Data  {0}", e.StackTrace));
        }
    }

    // String Table에 { 중괄호에 변수값을 입력해줌.
    public string InputParameter(string strTable, List<string> lString)
    {
        // Counts each '{' character as one placeholder, so {0} counts once. That many entries are
        // taken from the front of lString and removed, which is how successive calls share one
        // list.
        int nCurrentIndex = 0;
        int nStrCount = 0;
        while (nCurrentIndex < strTable.Length)
        {
            if (strTable[nCurrentIndex] == '{')
            {
                nStrCount++;
            }
            nCurrentIndex++;
        }

        string[] tempParam = new string[nStrCount];

        for(int i = 0; i < nStrCount; i++)
        {
            try
            {
                // Remove deletes the first element equal to the value, which is the one just read
                // at index 0. When the list runs out, the error is logged and that parameter stays
                // null.
                tempParam[i] = lString[0];
                lString.Remove(tempParam[i]);
            }
            catch(SystemException e)
            {
                F1Logger.Logger.LogWarning("News List String is Wrong Data. Please Check String Table or DB Arg");
                F1Logger.Logger.Log(e.StackTrace);
            }
        }

        try
        {
            strTable = string.Format(strTable, tempParam);

            // Literal backslash-n sequences from the table become real line breaks. This runs only
            // after a successful Format, so on failure the text comes back with no placeholders
            // filled and no breaks converted.
            strTable = strTable.Replace("\\n", "\n");
        }
        catch
        {
            Debug.LogError(strTable);
            for (int i = 0; i < nStrCount; i++)
            {
                Debug.LogError(tempParam[i]);
            }
        }

        return strTable;
    }
}
