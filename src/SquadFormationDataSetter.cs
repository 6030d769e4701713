/*
 * Shows one formation in a list item and a larger hover tooltip for it. SetData stores the
 * formation and places up to eleven coloured markers from its 24 position flags, then fills three
 * cost gauges. Start must have found the shared tooltip objects before hovering works. OnHover
 * starts a one-second delay. Update then places the tooltip beside the item, fills it through
 * SetTooltipData from the stored formation and shows it with a dark backdrop. Moving the pointer
 * away hides both at once.
 */
using UnityEngine;

public class SquadFormationDataSetter : MonoBehaviour {

	public TFFormation	pInfo;
	public UILabel 		LabelFormationName;
	public UISprite		SpriteDefenseGage;
	public UISprite		SpriteOffenseGage;
	public UISprite		SpriteMidfieldGage;
	
	
	public GameObject	Formation1;
	public GameObject	Formation2;
	public GameObject	Formation3;
	public GameObject	Formation4;
	public GameObject	Formation5;
	public GameObject	Formation6;
	public GameObject	Formation7;
	public GameObject	Formation8;
	public GameObject	Formation9;
	public GameObject	Formation10;
	public GameObject	Formation11;
	
	/// <summary>
	/// Item markers in the order Formation1 to Formation11. They are built on the first SetData
	/// call rather than in Start, so SetData works even before Start has run.
	/// </summary>
	GameObject[]	FormationObject;
	
	// tooltip object
	public GameObject		FormationTooltip;
	public UIPanel			FormationTooltipPanel;
	public UILabel			FormationTooltipName;
	public UILabel			FormationTooltipDesc;
	public GameObject		TooltipFormation1;
	public GameObject		TooltipFormation2;
	public GameObject		TooltipFormation3;
	public GameObject		TooltipFormation4;
	public GameObject		TooltipFormation5;
	public GameObject		TooltipFormation6;
	public GameObject		TooltipFormation7;
	public GameObject		TooltipFormation8;
	public GameObject		TooltipFormation9;
	public GameObject		TooltipFormation10;
	public GameObject		TooltipFormation11;
	/// <summary>
	/// Tooltip markers, taken in Start from the children of the shared tooltip panel.
	/// </summary>
	GameObject[]			TooltipFormationObject;
	
	public UIPanel			BlackBackgroundPanel;
	/// <summary>
	/// Zero means no hover is pending; any other value is the Time.time at which the tooltip may
	/// open.
	/// </summary>
	float					fTooltipTime = 0;
	
	// Use this for initialization
	void 	Start ()
	{
		// The backdrop and the tooltip are found by name in the scene, so every item instance
		// points at the same shared panels.
		BlackBackgroundPanel = GameObject.Find("Panel_BlackBack").GetComponent<UIPanel>();
		// tooltip init
		FormationTooltip = GameObject.Find("Panel_FormationTooltip");
		FormationTooltipPanel = FormationTooltip.GetComponent<UIPanel>();
		FormationTooltipName = FormationTooltip.transform.Find("Label_FormationName").GetComponent<UILabel>();
		FormationTooltipDesc = FormationTooltip.transform.Find("Label_Explanation").GetComponent<UILabel>();
		
		TooltipFormation1	= FormationTooltip.transform.Find("Panel_FormationObject/Sprite_FormationPosition1").gameObject;
		TooltipFormation2	= FormationTooltip.transform.Find("Panel_FormationObject/Sprite_FormationPosition2").gameObject;
		TooltipFormation3	= FormationTooltip.transform.Find("Panel_FormationObject/Sprite_FormationPosition3").gameObject;
		TooltipFormation4	= FormationTooltip.transform.Find("Panel_FormationObject/Sprite_FormationPosition4").gameObject;
		TooltipFormation5	= FormationTooltip.transform.Find("Panel_FormationObject/Sprite_FormationPosition5").gameObject;
		TooltipFormation6	= FormationTooltip.transform.Find("Panel_FormationObject/Sprite_FormationPosition6").gameObject;
		TooltipFormation7	= FormationTooltip.transform.Find("Panel_FormationObject/Sprite_FormationPosition7").gameObject;
		TooltipFormation8	= FormationTooltip.transform.Find("Panel_FormationObject/Sprite_FormationPosition8").gameObject;
		TooltipFormation9	= FormationTooltip.transform.Find("Panel_FormationObject/Sprite_FormationPosition9").gameObject;
		TooltipFormation10	= FormationTooltip.transform.Find("Panel_FormationObject/Sprite_FormationPosition10").gameObject;
		TooltipFormation11	= FormationTooltip.transform.Find("Panel_FormationObject/Sprite_FormationPosition11").gameObject;
		
		TooltipFormationObject = new GameObject[] { TooltipFormation1, TooltipFormation2, TooltipFormation3, TooltipFormation4, TooltipFormation5, TooltipFormation6, TooltipFormation7, TooltipFormation8, TooltipFormation9, TooltipFormation10, TooltipFormation11 };
	}
	
	/// <summary>
	/// Only markers for enabled positions are moved and recoloured; markers past the enabled count
	/// are left as they were.
	/// </summary>
	public void	SetData ( TFFormation pFormation )
	{
		if ( FormationObject == null )
		{
			FormationObject = new GameObject[] { Formation1, Formation2, Formation3, Formation4, Formation5, Formation6, Formation7, Formation8, Formation9, Formation10, Formation11 };
		}
		
		pInfo = pFormation;
		
		// 포메이션 구상 및 진형명 출력
		LabelFormationName.text = pInfo.strName;
		
		// 포메이션 갯수 설정
		// 포메이션 전술 적용 위치 설정
		
		int count = 0;
		// Index i is both the slot in baEnablePosition and a Position value, so the flag array is
		// read as 24 entries in Position order.
		for ( int i = 0; i < 24; ++i )
		{	
			// Stops once eleven markers are used, because only eleven marker objects exist.
			if ( count >= 11 )
				break;
			if ( pInfo.baEnablePosition[i] == 0 )
				continue;
			
			// LB through RB and RES are green, LDM through RAM are blue, LS, ST and RS are red, GK
			// is yellow, and any other value is blue.
			string strImage = null;
			// 포매이션의 색상을 설정
			switch ( ( Position )i )
			{
				// 초록 색상 배치 구역
				case Position.LB:
				case Position.LCB:
				case Position.CB:
				case Position.RCB:
				case Position.RB:
				case Position.RES:
					strImage = "Tool tip_green";
					break;
				// 파랑 색상 배치 구역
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
					strImage = "Tool tip_blue";
					break;
				// 빨강 색상 배치 구역
				case Position.LS:
				case Position.ST:
				case Position.RS:
					strImage = "Tool tip_red";
					break;
				// 골키퍼
				case Position.GK:
					strImage = "Tool tip_yellow";
					break;
				default:
					strImage = "Tool tip_blue";
					break;
			}
			
			FieldPositionData stPosition;
			// Screen coordinates come from PlayerFieldPosition.dictFormationTapPosition, keyed by
			// Position.
			bool bResult = PlayerFieldPosition.dictFormationTapPosition.TryGetValue ( ( Position )i, out stPosition );
			// A position with no entry ends the whole call, so later markers and the gauges are
			// not updated on that pass.
			if ( !bResult )
			{
				Debug.Log ( string.Format ( "PlayerFieldPosition.UniqueInstance.dictFieldPosition.TryGetValue,{0}", ( Position )i ) );
				return;
			}
			FormationObject[count].transform.localPosition = new Vector3 ( stPosition.PositionVec.x, stPosition.PositionVec.y, stPosition.PositionVec.z );
			UISprite pSprite = FormationObject[count].GetComponent<UISprite>();
			pSprite.spriteName = strImage;			
			
			// Costs are out of ten, so a cost of 7 fills 0.7 of a gauge. This runs inside the
			// loop, so with no enabled positions the gauges keep their old fill.
			SpriteDefenseGage.fillAmount = pInfo.bDefenseCost / 10.0f;
			SpriteOffenseGage.fillAmount = pInfo.bOffenceCost / 10.0f;
			SpriteMidfieldGage.fillAmount  = pInfo.bMiddleCost / 10.0f;
			
			// 포매이션 갯수 세기
			++count;
			
		}	
		
	}
	
	/// <summary>
	/// Repeats SetData's walk over pInfo for the tooltip, with tooltip sprite names and scaled-up
	/// coordinates. It relies on SetData having set pInfo first.
	/// </summary>
	void	SetTooltipData ()
	{
		// 포매이션 구상 정보 설정
		FormationTooltipName.text = pInfo.strName;
		
		// 포메이션 갯수 설정
		// 포메이션 전술 적용 위치 설정
		int count = 0;
		for ( int i = 0; i < 24; ++i )
		{	
			if ( count >= 11 ) break;
			if ( pInfo.baEnablePosition[i] == 0 ) continue;
			
			
			string strImage = null;
			// 포매이션의 색상을 설정
			switch ( ( Position )i )
			{
				case Position.LB:
				case Position.LCB:
				case Position.CB:
				case Position.RCB:
				case Position.RB:
				case Position.RES:
					strImage = "main page_formation_green";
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
					strImage = "main page_formation_blue";
					break;
				case Position.LS:
				case Position.ST:
				case Position.RS:
					strImage = "main page_formation_red";
					break;
				case Position.GK:
					strImage = "main page_formation_yellow";
					break;
				default:
					strImage = "main page_formation_blue";
					break;
			}
			
			FieldPositionData stPosition;
			bool bResult = PlayerFieldPosition.dictFormationTapPosition.TryGetValue ( ( Position )i, out stPosition );
			if ( !bResult )
			{
				Debug.Log ( string.Format ( "PlayerFieldPosition.UniqueInstance.dictFieldPosition.TryGetValue,{0}", ( Position )i ) );
				return;
			}
			// The tooltip field is drawn larger, so x and y are multiplied by 2.3 while z is kept;
			// a position at (40, -60) lands at (92, -138).
			TooltipFormationObject[count].transform.localPosition = new Vector3 ( stPosition.PositionVec.x * 2.3f, stPosition.PositionVec.y * 2.3f, stPosition.PositionVec.z );
			UISprite pSprite = TooltipFormationObject[count].GetComponent<UISprite>();
			pSprite.spriteName = strImage;			
			
			// The description id is the same on every pass, so it is set only when at least one
			// enabled position is placed.
			FormationTooltipDesc.stringId = pInfo.nDescStringID;
			
			// 포매이션 갯수 세기
			++count;
			
		}
		
	}
	
	// Update is called once per frame
	void 	Update () 
	{
		// Does work only while a hover is pending or the tooltip is open.
		if ( fTooltipTime != 0.0f )
		{
			// Waits until the one-second delay set by OnHover has passed.
			if ( fTooltipTime > Time.time ) return;
			
			// Once the tooltip is visible it stays where it is, so it is placed only once per
			// hover.
			if ( FormationTooltipPanel.alpha == 1.0f ) return;
			
			// Reads the UIPanel on the item's grandparent and adds its negated clip-range y, so
			// the tooltip follows the scrolled item.
			UIPanel	scroolView_panel = gameObject.transform.parent.parent.GetComponent<UIPanel>();
			float	h = scroolView_panel.clipRange.y*-1.0f;
			
			Vector3 itemPos = this.transform.localPosition;
			itemPos.y += 10.0f;
			itemPos.y += h;
			
			// Keeps the tooltip between -130 and 100. An item at y -150 with clip-range y -200
			// gives -150 + 10 + 200 = 60. An item at 0 gives 210, which is clamped to 100.
			if ( itemPos.y > 100.0f )
			{
				itemPos.y = 100.0f;
			}
			else if ( itemPos.y < -130.0f )
			{
				itemPos.y = -130.0f;
			}
			
			// Only y changes; the tooltip keeps its x position.
			Vector3 pos = FormationTooltip.transform.localPosition;
			pos.y = itemPos.y;
			FormationTooltip.transform.localPosition = pos;
			Debug.Log ( "x:"+(FormationTooltip.transform.position.x).ToString() + ",y:"+(FormationTooltip.transform.position.y).ToString() );
			Debug.Log ( "lx:"+(FormationTooltip.transform.localPosition.x).ToString() + ",ly:"+(FormationTooltip.transform.localPosition.y).ToString() );
			
			// Content is filled before the panels are made visible.
			SetTooltipData ();	
			
			FormationTooltipPanel.alpha = 1.0f;
			BlackBackgroundPanel.alpha = 1.0f;
		}
	}
	
	void 	OnHover( bool IsOver )
	{
		
		// Hover events are ignored until Start has found the tooltip.
		if ( FormationTooltip == null )
		{
			return;
		}
		
		if ( IsOver )
		{
			// Repeated hover-in events keep the first deadline instead of pushing it back.
			if ( fTooltipTime == 0.0f )
			{
				// A hover at Time.time 5.0 lets the tooltip open from 6.0.
				fTooltipTime = Time.time + 1.0f;
			}
		}
		else
		{
			// Moving away clears the pending time and hides the tooltip and backdrop, even if the
			// tooltip never opened.
			fTooltipTime = 0.0f;
			FormationTooltipPanel.alpha = 0.0f;
			BlackBackgroundPanel.alpha = 0.0f;
		}
	}
	
}
