/*
 * Builds the squad formation screen from the user's current saved formation. Awake creates a
 * role-penalty tooltip under this object and then calls Reset. Reset clears all 24 slot objects,
 * places each player from the formation into the slot matching their position, and refreshes every
 * slot's display. Slot objects are indexed by Position value, so index i is both the array slot
 * and the key for that slot's default field placement. Other methods search the 24 slots by player
 * serial to toggle a highlight, return a slot object, or show the tooltip for a player playing out
 * of their preferred role.
 */
using UnityEngine;
using System;
using F1Logger;

public class SquadFormationMgr : MonoBehaviour
{
	/// <summary>
	/// Needs at least 24 entries, one per Position value 0–23, since every loop here indexes 0..23;
	/// each entry needs SquadFormationInfo and UIPanel components.
	/// </summary>
	public GameObject[]	FormationObject; 
	public UILabel		DefaultFormationName;
	public GlobalFormationObject GlobalObject;

	/// <summary>
	/// Created and parented in Awake before the first Reset; Reset hides it only when it exists.
	/// </summary>
	private ResizableTooltip rolePenaltyTooltip;
	
	// Use this for initialization
	void Start ()
	{  
	}

	public virtual void Reset()
	{
		// Any exception while rebuilding is logged and not rethrown, so a partly rebuilt formation
		// can stay on screen.
		try
		{
			TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
			UserInfo userInfo =  Singleton<UserManager>.UniqueInstance.UserInfo;
			// Clearing all 24 slots first means slots the current formation doesn't use show no
			// player left over from an earlier build.
			for(uint iPositionStart = 0;iPositionStart < 24;iPositionStart++)
			{
				InitObject(iPositionStart);	
			}
			int iListNum = 0;
			// The saved formation holds 18 entries, and entries whose position is 24 or more are
			// skipped. iListNum counts only placed entries: if entries 0–10 are placed, 11 is
			// skipped and 12 is placed, entry 12 gets list number 11.
			for(int i = 0;i < 18;i++)
			{
				if(teamInfo.m_aFormation[userInfo.nCurrentFormationNum].m_anFormationPlayerPos[i] < 24)
				{
					// AddPosition ignores a null player, which leaves that slot blank.
					PlayerInfo	playerInfo = teamInfo.GetPlayerBySrl(teamInfo.m_aFormation[userInfo.nCurrentFormationNum].m_anFormationPlayerSrl[i]);	
					AddPosition(	playerInfo,
									(int)teamInfo.m_aFormation[userInfo.nCurrentFormationNum].m_anFormationPlayerPos[i],
									iListNum);
					iListNum++;
				}
			}
			// Must follow the fill loop: slots still holding no player are faded to alpha 0, and
			// the rest refresh.
			UpdateFormationInfo();
			
			if (rolePenaltyTooltip != null) {
				rolePenaltyTooltip.gameObject.SetActive(false);
			}
		}
		catch (Exception ex)
		{
			Logger.LogError(ex);
		}
	}
	
	void Awake() {
		// Set up role penalty tooltip.
		rolePenaltyTooltip = ResizableTooltip.Create("rolePenaltyTooltip");
		var tooltipXform = rolePenaltyTooltip.transform;
		tooltipXform.parent = transform;
		tooltipXform.ResetLocal();
		
		// The tooltip has no left limit, a right limit of 120 and 10 units of text padding on each
		// axis.
		rolePenaltyTooltip.leftBoundary = float.NegativeInfinity;
		rolePenaltyTooltip.rightBoundary = 120.0f;
		rolePenaltyTooltip.textBorder = new Vector2(10f, 10f);

		// Reset runs after the tooltip exists, so the first layout is built as soon as the
		// component wakes.
		Reset();
	}
	
	/// <summary>
	/// Clears slot i and moves it to its default place from the field-position table keyed by
	/// Position value i, raised 10 on y and set at z -3. If the table has no entry for i, the slot
	/// is cleared but keeps its current transform and alpha.
	/// </summary>
	public virtual void InitObject(uint i)
	{
		GameObject go =  FormationObject[i] as GameObject;
		SquadFormationInfo	pInfo =  go.GetComponent<SquadFormationInfo>();
		pInfo.Init(null);
		pInfo.iSlot = i;
		
		FieldPositionData pPositionVec;
		bool bSearchPosition = PlayerFieldPosition.dictSelectPosition.TryGetValue((Position)i,out pPositionVec);
		if(bSearchPosition == false)
		{
			Debug.Log("INIT OBJEcT ERROR");	
			return;
		}
		
		go.transform.localPosition = new Vector3(pPositionVec.PositionVec.x,pPositionVec.PositionVec.y + 10,-3);
		
		go.GetComponent<UIPanel>().alpha = 1;	
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// Places player pi in slot iIndex and reparents it under the aligned formation. It colors the
	/// background by the player's own Position group: defenders and RES green, midfield blue,
	/// forwards red, keeper yellow, anything else blue. It then fills the slot's name label, number
	/// label and sprite references.
	/// </summary>
	public virtual void AddPosition(PlayerInfo pi,int iIndex,int iListNum)
	{
		if(pi == null)
		{
			Debug.LogWarning("SquadformationMgr PlayerData is NULL!");	
			return;
		}
		GameObject go = FormationObject[iIndex] as GameObject;
		go.transform.parent = GlobalObject.AlignFormation.transform;
		go.transform.localScale = new Vector3(1, 1, 1);
		go.GetComponent<UIPanel>().alpha = 1;
		
		string sSprieName = null;
		
		switch(pi.Position)
		{
		case Position.LB:
		case Position.LCB:
		case Position.CB:
		case Position.RCB:
		case Position.RB:
		case Position.RES:
			sSprieName = "main page_formation_green";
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
			sSprieName = "main page_formation_blue";
			break;
		
		case Position.LS:
		case Position.ST:
		case Position.RS:
			sSprieName = "main page_formation_red";
			break;
		
		case Position.GK:
			sSprieName = "main page_formation_yellow";
			break;
		default:
			sSprieName = "main page_formation_blue";
			break;
		}
		go.transform.Find("Sprite_FormationPositionBackground").gameObject.GetComponent<UISprite>().spriteName = sSprieName;
       
		SquadFormationInfo sfi = go.GetComponent<SquadFormationInfo>();
		if(sfi == null)
		{
			Debug.Log("SQUAD INFO IS NULL");	
		}
		sfi.Init(pi);
		sfi.iListNum = iListNum;
		// DontRequireReceiver keeps these messages from failing when no component on the slot
		// handles them.
		sfi.SendMessage("SetTooltipData", pi, SendMessageOptions.DontRequireReceiver);

		// Set correction pos.
		sfi.SendMessage("SetCorrectionPos", "Formation", SendMessageOptions.DontRequireReceiver);
		
		GameObject label1 = go.transform.Find("Label_FormationPositionName").gameObject;
		sfi.labelFormationName = label1.GetComponent<UILabel>();
		
		// Requires a scene object named Squad with SquadFunction. Names of 4 or more characters
		// become their first 3 plus "...", e.g. "Abcde" becomes "Abc...".
		string sLastName = pi.caConstAttr.sLastName;
		GameObject pObject = GameObject.Find("Squad");
		pObject.GetComponent<SquadFunction>().CheckNameLength(ref sLastName,4);
		sfi.labelFormationName.text = sLastName;
		
		GameObject label2 = go.transform.Find("Label_FormationPositionNumber").gameObject;
		sfi.labelFormationNumber =label2.GetComponent<UILabel>();
		sfi.labelFormationNumber.text 		= pi.nJerseyNumber.ToString();
		
		GameObject sprite = go.transform.Find("Sprite_FormationPositionBackground").gameObject;
		sfi.spriteFormationBackground		= sprite.GetComponent<UISprite>();
		sfi.spriteFormationBackground.spriteName	= sSprieName;

	}
	
	/// <summary>
	/// Fades out slots with no player and refreshes the others.
	/// </summary>
	public virtual void UpdateFormationInfo()
	{
		for(int i = 0;i < 24;i++)
		{
			if(FormationObject[i].GetComponent<SquadFormationInfo>().playerInfo == null)
			{
				FormationObject[i].GetComponent<SquadFormationInfo>().MyPanel.alpha = 0.0f;
			}
			else
			{
				FormationObject[i].GetComponent<SquadFormationInfo>().UpdatePlayerInfo();
			}
		}
	}
	
	/// <summary>
	/// Sets the switch effect on every slot whose player serial matches; empty slots are skipped.
	/// </summary>
	public virtual void SwitchFormationLight(PlayerFormationClickLightMessage Data)
	{
		for(int i = 0;i < 24;i++)
		{
			SquadFormationInfo SFI = FormationObject[i].GetComponent<SquadFormationInfo>();
			if(SFI.playerInfo == null)
			{
				continue;
			}
			if(Data.nPlayerSrl == SFI.playerInfo.nPlayerSrl)
			{
				SFI.SetSwitchEffect(Data.bOn);
			}
		}
	}
	
	/// <summary>
	/// Returns the first slot holding the given serial, or null when no slot does.
	/// </summary>
	public virtual GameObject GetFormationBySrl(long nPlayerSrl)
	{
		for(int i = 0;i < 24;i++)
		{
			SquadFormationInfo SFI = FormationObject[i].GetComponent<SquadFormationInfo>();
			if(SFI.playerInfo == null)
			{
				continue;
			}
			if(nPlayerSrl == SFI.playerInfo.nPlayerSrl)
			{
				return FormationObject[i];
			}
		}
		return null;
	}
	
	public virtual void SwitchAllFormationLight()
	{
		for(int i = 0;i < 24;i++)
		{
			SquadFormationInfo SFI = FormationObject[i].GetComponent<SquadFormationInfo>();
			if(SFI == null)
			{
				continue;
			}
			
		}	
	}

	public void HideRolePenaltyTooltip() {
		rolePenaltyTooltip.Hide();
	}

	/// <summary>
	/// Hides any shown tooltip, then shows it for the player with this serial. It returns without
	/// showing when no slot holds the serial, when the player's Position is 24 or more, or when the
	/// penalty between preferred and assigned position is level _0.
	/// </summary>
	public void ShowRolePenaltyTooltip(long playerSrl) {
		HideRolePenaltyTooltip();

		SquadFormationInfo formationInfo = null;

		for (int i = 0; i < 24; i++) {
			SquadFormationInfo pInfo = FormationObject[i].GetComponent<SquadFormationInfo>();
			if (pInfo.playerInfo == null) {
				continue;
			}

			if (playerSrl == pInfo.playerInfo.nPlayerSrl) {
				formationInfo = pInfo;
				break;
			}
		}

		if (formationInfo == null) {
			return;
		}

		if ((int)formationInfo.playerInfo.Position >= 24) {
			return;
		}

		TFRolePenaltyLevel penaltyLevel = Singleton<TFPermanentData>.UniqueInstance.GetRolePenaltyLevel(formationInfo.playerInfo.GetPreferPosition(), formationInfo.playerInfo.Position);
		if (penaltyLevel == TFRolePenaltyLevel._0) {
			return;
		}

		Transform t = formationInfo.transform;
		// A slot above local y 0 gets the tooltip 10 units above it in floating mode, and others
		// 10 below; e.g. y 80 anchors at 90 and y -40 at -50, with both shifted -100 on z.
		bool above = t.localPosition.y > 0f;
		var targetPos = above ? t.localPosition + new Vector3(0.0f, 10.0f, -100.0f) : t.localPosition + new Vector3(0.0f, -10.0f, -100.0f);
		rolePenaltyTooltip.IsFloating(above).Anchor(targetPos).ShowWithStringId(30134);
	}
}
