/*
 * Fills the shared columns of a squad list row: the last name shortened to fit, the jersey number,
 * the position name, and a position badge whose sprite colour follows the position group. When
 * IButtonPosition is assigned, the colours go onto that button and a background sprite. Otherwise
 * a UIRole child named "Position" draws the role. The player serial is kept so that
 * OnClickJerseyNumber can look the player up in the user's team and open a jersey-number popup.
 */
using UnityEngine;
using Constant;

public class PlayerListItemDataCommon : MonoBehaviour 
{
	public UIImageButton IButtonPosition;		// 포지션
	public UILabel LabelPositionName;			// 포지션 이름
	public UILabel LabelName;					// 이름
	public UILabel LabelNumber;					// 등번호
	public UISprite SpritePositionBackground;	// 포지션 배경

	// 포지션 아이콘
	public UIRole Role;

	private SquadFunction squadFunction;

	/// <summary>
	/// Written by Set and read only by OnClickJerseyNumber, so Set must run before a click does
	/// anything.
	/// </summary>
	private long nPlayerSrl;

	public void Set(PlayerInfo pInfo)
	{
		nPlayerSrl = pInfo.nPlayerSrl;

		// The component is found six parents up only once and then cached in the field.
		if(squadFunction == null)
			squadFunction = transform.parent.parent.parent.parent.parent.parent.GetComponent<SquadFunction>();

		// 라벨 사이즈에 맞춰 이름을 줄임
		string sLastName = pInfo.caConstAttr.sLastName;
		// Only the last name goes into the label, with "..." passed as the suffix; the full name
		// is set as the tooltip at the end of Set.
		Util.ShortenLabelText(LabelName, sLastName, "...");

		LabelNumber.text = "" + pInfo.nJerseyNumber;
		LabelNumber.SendMessage("SetTooltipData", LabelNumber.text, SendMessageOptions.DontRequireReceiver);
		
		// 색상과 포지션 이름 지정	포지션에 맞는 색상 구분 
		string positionBtn = null;
		string positionOverBtn = null;
		string positionDownBtn = null;
		string positionDisableBtn = null;
		
		// Each group picks four sprite names: normal, hover, pressed and disabled, where disabled
		// reuses the normal sprite. Any position not listed falls to the default blue set, the
		// same one used for midfielders.
		switch(pInfo.Position)
		{
			// 퇴장선수 
			case Position.RES:
				positionBtn = "formation select_res";
				positionOverBtn = "formation select_res_over";
				positionDownBtn = "formation select_res_down";
				positionDisableBtn = "formation select_res";
				break;
			// 수비 
			case Position.LB:
			case Position.LCB:
			case Position.CB:
			case Position.RCB:
			case Position.RB:
				positionBtn = "formation select_green";
				positionOverBtn = "formation select_green_over";
				positionDownBtn = "formation select_green_down";
				positionDisableBtn = "formation select_green";
				break;
			// 미드필더 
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
				positionBtn = "formation select_blue";
				positionOverBtn = "formation select_blue_over";
				positionDownBtn = "formation select_blue_down";
				positionDisableBtn = "formation select_blue";
				break;
			// 공격수 
			case Position.LS:
			case Position.ST:
			case Position.RS:
				positionBtn = "formation select_red";
				positionOverBtn = "formation select_red_over";
				positionDownBtn = "formation select_red_down";
				positionDisableBtn = "formation select_red";
				break;
			//골키퍼
			case Position.GK:
				positionBtn = "formation select_yellow";
				positionOverBtn = "formation select_yellow_over";
				positionDownBtn = "formation select_yellow_down";
				positionDisableBtn = "formation select_yellow";
				break;
			// 프리롤
			case Position.FR:
				positionBtn = "formation select_purple";
				positionOverBtn = "formation select_purple_over";
				positionDownBtn = "formation select_purple_down";
				positionDisableBtn = "formation select_purple";
				break;
			// 교체 선수
			case Position.SUB1:
			case Position.SUB2:
			case Position.SUB3:
			case Position.SUB4:
			case Position.SUB5:
			case Position.SUB6:
			case Position.SUB7:
			case Position.SUB_OUT:
				positionBtn = "formation select_grey";
				positionOverBtn = "formation select_grey_over";
				positionDownBtn = "formation select_grey_down";
				positionDisableBtn = "formation select_grey";
				break;
				
			default:
				positionBtn = "formation select_blue";
				positionOverBtn = "formation select_blue_over";
				positionDownBtn = "formation select_blue_down";
				positionDisableBtn = "formation select_blue";
				break;
		}

		
		FieldPositionData positionData;
		// If the position has no entry in dictFieldPosition, Set logs it and returns. The position
		// name, badge and name tooltip are then left as they were.
		bool fSuccess = PlayerFieldPosition.dictFieldPosition.TryGetValue(pInfo.Position, out positionData);
		if(!fSuccess)
		{
			Debug.Log(string.Format("PlayerFieldPosition.UniqueInstance.dictFieldPosition.TryGetValue,{0}",pInfo.Position));
			return;
		}
		
		LabelPositionName.text = positionData.PositionName;
		if(IButtonPosition != null)
		{
			IButtonPosition.normalSprite = positionBtn;
			IButtonPosition.hoverSprite = positionOverBtn;
			IButtonPosition.pressedSprite = positionDownBtn;
			IButtonPosition.disabledSprite = positionDisableBtn;
			
			// The background sprite takes the normal button sprite, so both show the same colour.
			SpritePositionBackground.spriteName = positionBtn;
			
			// The position is sent as a byte, so the tooltip receives the enum's numeric value.
			IButtonPosition.SendMessage("SetTooltipData",(byte)pInfo.Position, SendMessageOptions.DontRequireReceiver);		// 포지션
			IButtonPosition.SendMessage("SetCorrectionPos", "SquadRolePosition", SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			// When no Role is assigned in the inspector, it is looked up once from the child named
			// "Position" and then reused.
			if(Role == null)
				Role = gameObject.transform.FindChild("Position").GetComponent<UIRole>();
			
			Role.Set(pInfo.Position);
			
			Role.SendMessage("SetCorrectionPos", "SquadRolePosition", SendMessageOptions.DontRequireReceiver);
		}

		// 선수 이름 , 자신의 이름을 따로 처리함. 
		string piName = pInfo.caConstAttr.sFirstName +" "+ pInfo.caConstAttr.sLastName;
		// The tooltip gets the full first and last name, while the label shows only the shortened
		// last name.
		LabelName.SendMessage("SetTooltipData", piName , SendMessageOptions.DontRequireReceiver);
	}

	void OnClickJerseyNumber()
	{
		// The player is fetched again by serial; if the team no longer holds that serial, no popup
		// opens.
		PlayerInfo pInfo = Singleton<UserManager>.UniqueInstance.TeamInfo.GetPlayerBySrl(nPlayerSrl);
		if(pInfo != null)
		{
			// The popup prefab is loaded from Resources and instantiated on each click, then given
			// the serial and a null second argument.
			GameObject goTemp = Instantiate(Resources.Load("Prefabs/JerseyNumberPopup")) as GameObject;
			goTemp.GetComponent<JerseyNumberPopup>().SetData(nPlayerSrl, null);
		}
	}
}
