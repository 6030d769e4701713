/*
 * Rebuilds the squad screen from the user's team. Players in the sorted team list get a row prefab
 * under PlayerListGrid, and the first eleven can also fill formation slots on the board. Start
 * gathers the eleven Formation fields into FormationObject and then calls UpdateUI, so that array
 * exists before any slot is filled. UpdateUI clears the list and rebuilds all of it.
 * UpdateUIAddPlayer appends one row at index TotalPlayersCount. Both go through AddPlayer and then
 * reposition the grid.
 */
using UnityEngine;


public class Player_UI_Controller : MonoBehaviour {

    #region Declare

    public UIGrid PlayerListGrid;

    public GameObject Formation1;
	public GameObject Formation2;
	public GameObject Formation3;
	public GameObject Formation4;
	public GameObject Formation5;
	public GameObject Formation6;
	public GameObject Formation7;
	public GameObject Formation8;
	public GameObject Formation9;
	public GameObject Formation10;
	public GameObject Formation11;
	/// <summary>
	/// Slots are in list order: FormationObject[i] shows the player at list index i, for i from 0
	/// to 10.
	/// </summary>
	private GameObject[] FormationObject;

    public UIDraggablePanel PlayersDraggablePanel;
    public UIPanel PlayersSliderPanel;

    /// <summary>
    /// Number of rows under the grid, refreshed after every rebuild or append; UpdateUIAddPlayer
    /// uses it as the next list index.
    /// </summary>
    int TotalPlayersCount
    {
        get;
        set;
    }

    float MaxPositionY
    {
        get;
        set;
    }

    float CurrentPositionY
    {
        get;
        set;
    }

	#endregion

	#region Unity Message
	void Start ()
	{
		FormationObject = new GameObject[]{Formation1,
										   Formation2,
										   Formation3,
										   Formation4,
										   Formation5,
										   Formation6,
										   Formation7,
										   Formation8,
										   Formation9,
										   Formation10,
										   Formation11
										  };
		UpdateUI ();
	}
	#endregion

	#region API

	public void UpdateUI()
	{
		Debug.Log ("Player_UI_Controller start");
		TeamInfo ti = Singleton<UserManager>.UniqueInstance.TeamInfo;
		// Sorting in place, with PlayerInfo's default comparer, fixes the order in which rows and
		// formation slots are filled.
		ti.m_lPlayerList.Sort ();

		for( int i = 0 ; i < PlayerListGrid.transform.childCount ; i++)
        {
			Transform c = PlayerListGrid.transform.GetChild(i);
			// Destroy only takes effect at the end of the frame, so the old rows would still count
			// as children at this point.
			DestroyObject(c.gameObject);
		}

        // Detaching right away leaves only the new rows as children, so the childCount below and
        // Reposition never see the old ones.
        PlayerListGrid.transform.DetachChildren();

		// Index i sets both the row name and, for 0 to 10, the formation slot the player goes
		// into.
		for (byte i = 0; i < ti.m_lPlayerList.Count; ++i)
        {
			AddPlayer (i, ti.m_lPlayerList [i]);
		}

		TotalPlayersCount = PlayerListGrid.transform.childCount;
        PlayerListGrid.Reposition();
	}

    // 선수 방출이니 영입 등으로 인한, 선수 목록 업데이트.
    public void UpdateUIAddPlayer(long _nPlayerSrl)
    {
        // 인덱스는 현재 마지막으로 추가한다.
        PlayerInfo pi = Singleton<UserManager>.UniqueInstance.TeamInfo.GetPlayerBySrl(_nPlayerSrl);
        // A serial not found in the team adds no row; the count and layout are still refreshed.
        if (null != pi)
            AddPlayer(TotalPlayersCount, pi);

		TotalPlayersCount = PlayerListGrid.transform.childCount;
        PlayerListGrid.Reposition();
    }

	#endregion

	#region UI Logic

	#endregion
    /// <summary>
    /// Builds one list row for pi, then fills formation slot ListIndex if the index is below 11 and
    /// the position is in the field table; a null pi only logs.
    /// </summary>
    private void AddPlayer(int ListIndex, PlayerInfo pi)
    {
        if (pi == null)
        {
            Debug.Log("Player_UI_Controller PlayerInfo is NULL!");
            return;
        }

        // Stamina outside 0–100 is logged and written back to pi as 0, so the row's bar and
        // tooltip show 0.
        if (pi.nStamina < 0 || pi.nStamina > 100)
        {
            Debug.LogWarning(string.Format("Player_UI_Controller -> AddPlayer : Invalid Stamina({0})", pi.nStamina));
            pi.nStamina = 0;
        }

        GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Player_Prefab"));
        go.transform.parent = PlayerListGrid.transform;
        Vector3 v = go.transform.localPosition;
        // Zero z keeps the row on the grid's plane after reparenting.
        go.transform.localPosition = new Vector3(v.x, v.y, 0f);

        // Three-digit padding, e.g. index 7 gives Player007, keeps the names the same length so
        // they sort alphabetically in index order up to 999.
        go.name = "Player" + ListIndex.ToString("D3");
        Player_UI_Setter plUISetter = go.GetComponent<Player_UI_Setter>();
        plUISetter.UpdateUI(pi);

        go.transform.localScale = new Vector3(1, 1, 1);

        string posBackgroundSpriteName;
        // Picks the slot background by position group: defenders and RES green, the midfield range
        // blue, LS/ST/RS red, GK yellow, anything else blue.
        switch (pi.Position)
        {
            case Position.LB:
            case Position.LCB:
            case Position.CB:
            case Position.RCB:
            case Position.RB:
            case Position.RES:
                posBackgroundSpriteName = "main page_formation_green";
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
                posBackgroundSpriteName = "main page_formation_blue";
                break;
            case Position.LS:
            case Position.ST:
            case Position.RS:
                posBackgroundSpriteName = "main page_formation_red";
                break;
            case Position.GK:
                posBackgroundSpriteName = "main page_formation_yellow";
                break;
            default:
                posBackgroundSpriteName = "main page_formation_blue";
                break;
        }

		go.transform.localScale = new Vector3(1, 1, 1);
        // Only the first eleven rows have a formation slot; later rows stop once the list row is
        // built.
        if (ListIndex >= 11)
            return;

		FieldPositionData fieldPosData;
		
		// Field coordinates come from the static position table; a position missing from it leaves
		// the slot as it was.
		bool b = PlayerFieldPosition.dictFieldPosition.TryGetValue (pi.Position, out fieldPosData);
		
		if (false == b) {
			Debug.Log (string.Format("PlayerFieldPosition.UniqueInstance.dictFieldPosition.TryGetValue,{0}", pi.Position));
			return;
		}

		Vector3 transPos = FormationObject [ListIndex].transform.localPosition;
		transPos.x = fieldPosData.PositionVec.x;
		transPos.y = fieldPosData.PositionVec.y;
		// x and y come from the table, while z is set to -10 whatever the slot had before.
		transPos.z = -10f;

		FormationObject [ListIndex].transform.localPosition = transPos;

		FormationObject [ListIndex].GetComponent< MainSquadFormationInfo > ().SetPlayerData (pi);

		GameObject formationLabel = FormationObject [ListIndex].transform.Find ("Label_FormationPositionName").gameObject;
		UILabel ulText = formationLabel.GetComponent<UILabel> ();
		
		string playerName = null;
		
		playerName = UtilObject.UniqueInstance.CheckFormationNameLength (pi);
		
		ulText.text = playerName;
		
		GameObject formationLabelNum = FormationObject [ListIndex].transform.Find ("Label_FormationPositionNumber").gameObject;
		UILabel ulTextNum = formationLabelNum.GetComponent<UILabel> ();
		// Concatenating with the empty string turns the number into text, e.g. 9 becomes "9".
		ulTextNum.text = string.Empty + pi.nJerseyNumber;
		
		GameObject posBack = FormationObject [ListIndex].transform.Find ("Sprite_FormationPositionBackground").gameObject;
		UISprite usBack = posBack.GetComponent<UISprite> ();
		usBack.spriteName = posBackgroundSpriteName;
		
		
		GameObject curtendency = FormationObject [ListIndex].transform.Find ("Sprite_Tendency").gameObject;
		UISprite usTend = curtendency.GetComponent<UISprite> ();
		
		// Only the sprite name matters here, because the visibility set inside two cases is
		// overridden by the check below.
		switch ( (Constant.TENDENCY_GRADE)pi.nTendency )
		{
		case Constant.TENDENCY_GRADE.TENDENCY_GRADE_OFFENSIVE1:
			usTend.spriteName = "formation_D_offensive";
			break;
		case Constant.TENDENCY_GRADE.TENDENCY_GRADE_OFFENSIVE2:
			usTend.spriteName = "formation_D_very offensive";
			break;
		case Constant.TENDENCY_GRADE.TENDENCY_GRADE_DEFENSIVE1:
			usTend.spriteName = "formation_D_defensive";
			break;
		case Constant.TENDENCY_GRADE.TENDENCY_GRADE_DEFENSIVE2:
			usTend.spriteName = "formation_D_very defensive";
			usTend.gameObject.SetActive(true);
			break;
		case Constant.TENDENCY_GRADE.TENDENCY_GRADE_NORMAL:
			usTend.spriteName = "0";
			usTend.gameObject.SetActive(false);
			break;
		default :
			break;
		}
		
		// Final visibility: any tendency other than normal shows the icon, including values no
		// case matched, which keep their previous sprite.
		if( pi.nTendency != (int)Constant.TENDENCY_GRADE.TENDENCY_GRADE_NORMAL)
		{
			usTend.gameObject.SetActive(true);
		}
		else
		{
			usTend.gameObject.SetActive(false);
		}
    }
    #region Protected
    #endregion
}
