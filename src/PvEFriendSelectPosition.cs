/*
 * Builds a friend-select screen from the user's team and starts a PvE match that borrows the
 * selected friend's star player. OnActiveFriendSelectPosition clears the panel, sorts the
 * UserManager team list and calls AddBestEleven for its first eleven entries. AddBestEleven makes
 * a slot button, colours it by position group, places it from PlayerFieldPosition data and records
 * it in dictFriend by player serial. SetSelectImage moves the highlight between those slots.
 * OnStart checks for duplicate players, may ask for confirmation, then SendStart sends a Facebook
 * request whose callback sends the star player request packet and clears the selected friend;
 * OnClose empties dictFriend.
 */
using UnityEngine;
using System.Collections.Generic;

using Facebook;

public class PvEFriendSelectPosition : MonoBehaviour
{
	/// <summary>
	/// Parent of every slot object; AddBestEleven also moves this panel to a fixed local position
	/// on each call.
	/// </summary>
	public GameObject goAlignCenterPanel;	
	
	public TeamInfo tempTeam = null;
	
	public ChangePlayerInfo myPlayer;
	public ChangePlayerInfo friendPlayer;
	
	//Map<Player srl, obj>
	public Dictionary<long, FriendSelectBestEleven> dictFriend = new Dictionary<long, FriendSelectBestEleven>();
	/// <summary>
	/// Serial of the slot that is highlighted now; 0 means none is highlighted, so SetSelectImage
	/// skips turning the old highlight off.
	/// </summary>
	private long nNowSrl;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// The team list must hold at least eleven players, or the List indexer throws. OnClose must
	/// have cleared dictFriend first, because re-adding the same serials with Add throws.
	/// </summary>
	public void OnActiveFriendSelectPosition()
	{		
		gameObject.SetActive(true);
		
		tempTeam = Singleton<UserManager>.UniqueInstance.TeamInfo;
		
		// The child count is read once. Unity defers destroying objects to the end of the frame,
		// so GetChild(index) still finds every old slot while the loop runs.
		int nSlot = goAlignCenterPanel.transform.childCount;
		
		for(int index=0; index<nSlot; index++)
		{
			Transform tf = goAlignCenterPanel.transform.GetChild(index);
			GameObject.DestroyObject(tf.gameObject);
		}

		// Uses PlayerInfo's own ordering; the first eleven entries after sorting become the slots.
		tempTeam.m_lPlayerList.Sort();
		for (byte i = 0; i < 11; i++)
			AddBestEleven(i, tempTeam.m_lPlayerList[i]);
		
		// myPlayer is given a null PlayerInfo and friendPlayer the friend's star player, so
		// PveInfo.SelectedFriend must be set before this runs.
		PlayerInfo pi = null;
		myPlayer.SetChangePlayerInfo(pi);
		
        friendPlayer.SetChangePlayerInfo( Singleton<UserManager>.UniqueInstance.PveInfo.SelectedFriend.m_starPlayer);
	}
	/// <summary>
	/// Creates one slot button for player pi at slot index iIndex. pi must be non-null, and its
	/// serial must not already be in dictFriend.
	/// </summary>
	public void AddBestEleven(int iIndex, PlayerInfo pi)
    {

        GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/SelectPosition/FriendBestEleven_Prefab"));

        //PlayerPosition 조절
        goAlignCenterPanel.transform.localPosition = new Vector3(50, 168, -1);

        // Assigning transform.parent keeps the world transform, so the scale is reset here and the
        // local position is set later from the field position data.
        go.transform.parent = this.goAlignCenterPanel.transform;
        go.transform.localScale = new Vector3(1, 1, 1);
        // D3 pads the index to three digits, so slot 7 is named PlayerPosition007.
        go.name = "PlayerPosition" + iIndex.ToString("D3");

        FriendSelectBestEleven sc = go.transform.GetComponent<FriendSelectBestEleven>();
        sc.pInfo = pi;

        //기존 프리팹의 라벨숫자를 변경하지 않고 "Forward" 의 이름대로 변경함
        sc.labelPlayerName.text = UtilObject.UniqueInstance.CheckFormationNameLength(pi);

        string strNormal, strOver, strDown;

        // Picks the sprite set by position group: defenders and RES get green, midfielders blue,
        // forwards red and GK yellow. Any other position falls back to the blue set.
        switch (pi.Position)
        {
            case Position.LB:
            case Position.LCB:
            case Position.CB:
            case Position.RCB:
            case Position.RB:
            case Position.RES:
                strNormal = "Team_formation_green";
                strOver = "Team_formation_green_over";
                strDown = "Team_formation_green_down";
                break;

            case Position.LDM:
            case Position.LCDM:
            case Position.CDM:
            case Position.RCDM:
            case Position.RDM:
            case Position.LM:
            case Position.LCM:
            case Position.CM:
            case Position.RCM:
            case Position.RM:
            case Position.LAM:
            case Position.LCAM:
            case Position.CAM:
            case Position.RCAM:
            case Position.RAM:
                strNormal = "Team_formation_blue";
                strOver = "Team_formation_blue_over";
                strDown = "Team_formation_blue_down";
                break;

            case Position.LS:
            case Position.ST:
            case Position.RS:
                strNormal = "Team_formation_red";
                strOver = "Team_formation_red_over";
                strDown = "Team_formation_red_down";
                break;

            case Position.GK:
                strNormal = "Team_formation_yellow";
                strOver = "Team_formation_yellow_over";
                strDown = "Team_formation_yellow_down";
                break;

            default:
                strNormal = "Team_formation_blue";
                strOver = "Team_formation_blue_over";
                strDown = "Team_formation_blue_down";
                break;
        }
		
		FieldPositionData fpData;
		// On a miss the method returns after the prefab is already parented and named. That slot
		// then has no position, no sprites and no dictFriend entry, so SetSelectImage can never
		// highlight it.
		bool bExist = PlayerFieldPosition.dictSelectPosition.TryGetValue(pi.Position, out fpData);
		if(!bExist) {
		 F1Logger.Logger.LogWarning(string.Format("PlayerFieldPosition.UniqueInstance.dictFieldPosition.TryGetValue,{0}",pi.Position));
			return;
		}
		
        sc.labelPosName.text = fpData.PositionName;
		
        // Only x and y come from the data; z is forced to 0 within the panel.
        go.transform.localPosition = new Vector3(fpData.PositionVec.x, fpData.PositionVec.y, 0);

        // All three button states and the background are set so the slot shows its group colour at
        // rest.
        sc.imgButton.normalSprite = strNormal;
        sc.imgButton.hoverSprite = strOver;
        sc.imgButton.pressedSprite = strDown;
        sc.spriteBackground.spriteName = strNormal;
        
        // Add throws if two team entries share an nPlayerSrl.
        dictFriend.Add( pi.nPlayerSrl, sc );
    }

    /// <summary>
    /// Slot objects stay in the panel until the next activation destroys them. Only the dictionary
    /// is emptied here so that the same serials can be added again.
    /// </summary>
    public void OnClose()
    {
		myPlayer.goValue.SetActive(false);
       	friendPlayer.goValue.SetActive(false);
       	friendPlayer.playerPhoto.gameObject.SetActive(false);
        gameObject.SetActive(false);
        dictFriend.Clear();
    }
	
	private void FBCallback( FBResult result )
	{
		NetworkModule.OutPacket packet = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_StarPlayerInfoRequest);
		long lPlayerSrl = Singleton<UserManager>.UniqueInstance.PveInfo.SelectedFriend.m_starPlayer.m_nPlayerSrl;
		int iCSN = Singleton<UserManager>.UniqueInstance.PveInfo.SelectedFriend.m_nCSN;
		
		packet.Encode8( lPlayerSrl );
		// The position of the player chosen on the user's side, narrowed to ushort.
		packet.Encode2( (ushort)myPlayer.selectPlayer.Position );
		packet.Encode4( iCSN );
		
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket( packet, Protocol.EINTERCLIENT.NUM_IC );
		Singleton<UserManager>.UniqueInstance.PveInfo.SelectedFriend = null;

		UtilObject.UniqueInstance.CheckChangeInformation("Match");
	}
	
	/// <summary>
	/// The message is the manager name followed by string 200066 from the string table. It goes to
	/// the selected friend's Facebook ID, and FBCallback runs on the reply.
	/// </summary>
	public void SendStart()
	{
		UserInfo UserInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
		
		string addMsg = Singleton<StringTable>.UniqueInstance.GetString(200066);
		string strMsg = UserInfo.StrManagerName + addMsg;
		
		MonoSingleton<FacebookController>.UniqueInstance.OnSendFacebookRequest(
		    Singleton<UserManager>.UniqueInstance.PveInfo.SelectedFriend.m_strFacebookID,
		    strMsg, 		    
			FBCallback);
	}
	
	/// <summary>
	/// Nothing is sent unless a player has been chosen and IsSamePlayerTeam finds no duplicate.
	/// </summary>
	public void OnStart()
	{		
		if(myPlayer.selectPlayer != null)
		{
			bool bSamePlayer = IsSamePlayerTeam();
						
			if(bSamePlayer)
				return;
			
			// If the free data entry exists with m_nArg1 of 10 or more, a message box is shown
			// with SendStart as its first callback. For example, 9 sends at once and 10 asks
			// first; a missing entry also sends at once.
			FreeData bf = Singleton<UserManager>.UniqueInstance.freeDataManager.GetFreeData(FreeData.E_ID.GET_FP_COUNT_BY_BARROW_PLAYER_FROM_FRIEND);
			
			if(bf != null && bf.m_nArg1 >= 10)
			{
				Util.AddMessageBox(9200002, MessageBox.TYPE.OK_CANCEL, SendStart, null);
			}
			else
				SendStart();	
		}
		else
			F1Logger.Logger.LogWarning(string.Format("PvEFriendSelectPosition.cs selectPlayer is NULL!"));
	}

	/// <summary>
	/// Scans the user's team for the friend's player ID. When the user's chosen player has that
	/// same ID, one match is allowed, since that is the slot being swapped; a second match is a
	/// duplicate. For example, with friend and chosen both 500, one team entry of 500 returns false
	/// and two return true. If the chosen player is 300, any entry of 500 returns true. Each true
	/// result first shows message 200064.
	/// </summary>
	private bool IsSamePlayerTeam()
	{
		List<PlayerInfo> playerList = Singleton<UserManager>.UniqueInstance.TeamInfo.m_lPlayerList;
		bool bMyPlayerIsSame = false;
		
		for(int index = 0; index < playerList.Count; index++)
		{
			//내 것과 바꿀 플레이어가 포지션 선택칸에 등록된경우//이중체크
			if(playerList[index].nPlayerID == myPlayer.selectPlayer.nPlayerID && myPlayer.selectPlayer.nPlayerID == friendPlayer.nPlayerID)
			{
				if(bMyPlayerIsSame == true)
				{
					//중복
					Util.AddMessageBox(200064, MessageBox.TYPE.OK);
					return true;
				} 
				else
				{
					bMyPlayerIsSame = true;
				}
			}
			else if(playerList[index].nPlayerID == friendPlayer.nPlayerID)
			{
				Util.AddMessageBox(200064, MessageBox.TYPE.OK);
				return true;
		
			} // 포지션에 비슷한 선수가 존재하거나, 상대 선수와 같은 선수가 포로존 칸있음
		}
		
		return false;
	}
	
	
	/// <summary>
	/// Turns off the old highlight, then highlights the slot for _nSrl. If _nSrl is not in
	/// dictFriend, the old highlight is already off and nNowSrl keeps its old value.
	/// </summary>
	public void SetSelectImage(long _nSrl)
	{
        FriendSelectBestEleven obj = null;
        if (nNowSrl != 0){
        dictFriend.TryGetValue(nNowSrl, out obj);
        	if (obj != null)
        	{
            	obj.SetSelectImage(false);
            }
		}
        
        // TryGetValue sets obj to null on a miss, so a stale value from the lookup above cannot
        // carry over.
        dictFriend.TryGetValue(_nSrl, out obj);

        if (obj != null)
        {
            obj.SetSelectImage(true);
            nNowSrl = _nSrl;
        }
	}
}
