using UnityEngine;

/// <summary>
/// Is one slot of the auto-substitution order list. It shows either an empty panel or the assigned
/// player's last name, with a matching tooltip. It accepts a player dragged from the formation. The
/// drop stores that player's serial at this slot's index in the current formation's
/// m_anAutoSubOrderPlayerSrl and shows or hides the save/cancel controls. These controls are shown
/// while the team data differs from its saved copy. Drag state is read from the scene's
/// "tempFormation" DragTempitem.
/// </summary>
public class SquadAutosubOrderInfo : MonoBehaviour
{
	public PlayerInfo playerInfo;
	public UILabel NameLabel;
	
	public UIPanel EmptyPanel;
	public UIPanel FullPanel;
	public DragTempitem tempDragItemData;
	public UISprite BackLightSprite;
	public Constant.AUTOSUB_ORDER nAutosubOrder;
	public GameObject SaveCancelObject;
	public SquadAutosubOrderController pOrderController;	
	void Start ()
	{
	}
	
	void Update ()
	{
	}
	
	/// <summary>
	/// The scene must contain "tempFormation", or Awake throws.
	/// </summary>
	void Awake()
	{		
		tempDragItemData = GameObject.Find("tempFormation").gameObject.GetComponent<DragTempitem>();
	}
	
	public void UpdateUI()
	{		
		if (playerInfo == null)
		{
			FullPanel.alpha = 0;
			EmptyPanel.alpha = 1;
			NameLabel.text = string.Empty;	
			// Tooltip calls go through SendMessage with DontRequireReceiver, so the slot still
			// works without a tooltip component.
			gameObject.SendMessage("SetTooltipType", Constant.TOOLTIP_TYPE.TOOLTIP_NORMAL, SendMessageOptions.DontRequireReceiver);
  			gameObject.SendMessage("SetTooltipStringID", 91000124, SendMessageOptions.DontRequireReceiver);
		}
		else
		{		
			FullPanel.alpha = 1;
			EmptyPanel.alpha = 0;
			NameLabel.text = playerInfo.caConstAttr.sLastName;			
			
			gameObject.SendMessage("SetTooltipType", Constant.TOOLTIP_TYPE.TOOLTIP_PLAYERINFO, SendMessageOptions.DontRequireReceiver);
			gameObject.SendMessage("SetTooltipData", playerInfo, SendMessageOptions.DontRequireReceiver);
		}
		
	}
	
	public void OnTriggerEnter(Collider other)
  	{
	   //highlight
	   if(tempDragItemData.PlayerPos == Position.RES)
	   {
	   		return;
	   }
	   BackLightSprite.fillAmount = 1;
  	}
	
	public void OnTriggerExit(Collider other)
  	{
	   //low light
	   if(tempDragItemData.PlayerPos == Position.RES)
	   {
	   		return;
	   }
	   BackLightSprite.fillAmount = 0;
  	}
	
	public void OnMoveFrom(FORMATION_DRAG_MESSAGE_OBJECT message)
    {
		// An empty slot leaves nToSrl as the message already had it.
		if(playerInfo != null)
		{
        	message.nToSrl = playerInfo.nPlayerSrl;
		}
     	Debug.Log (" moveFrom from " + message.nFromSrl);
		Debug.Log (" moveFrom to " + message.nToSrl);
		OnSetDragData(message);
	}
	
	public void OnSetDragData(FORMATION_DRAG_MESSAGE_OBJECT Message)
	{
		// Dropping a player onto its own slot changes nothing.
		if(Message.nFromSrl == Message.nToSrl)
		{
			return;
		}					
		TeamInfo pTeamInfo = Singleton< UserManager >.UniqueInstance.TeamInfo;
		UserInfo pUserInfo = Singleton< UserManager >.UniqueInstance.UserInfo;
		PlayerInfo pPlayerInfo = pTeamInfo.GetPlayerBySrl(Message.nFromSrl); 
		
		int nFromPlayerPos = pTeamInfo.m_aFormation[pUserInfo.nCurrentFormationNum].GetPlayerPosBySrl(Message.nFromSrl);
		// -1 means the player is not in the current formation. Reserves are rejected as well.
		if(nFromPlayerPos == -1)
		{
			return;
		}
		if(nFromPlayerPos == (int)Position.RES)
		{
			return;
		}
		// Only slots whose order value is 5 to 9 first remove the player from wherever else he
		// sits in the order list.
		if((int)nAutosubOrder >= 5 && 
			(int)nAutosubOrder <= 9)
		{
			pOrderController.RemovePlayerInSlot(Message.nFromSrl);	
		}
		
		playerInfo = pPlayerInfo;
		pTeamInfo.m_aFormation[pUserInfo.nCurrentFormationNum].m_anAutoSubOrderPlayerSrl[(int)nAutosubOrder] = Message.nFromSrl;		
			
		UpdateUI();
		BackLightSprite.fillAmount = 0;
		
		// The save/cancel controls show only while the team data differs from the saved copy, so a
		// drop that restores the saved state hides them again.
		if(Singleton< UserManager >.UniqueInstance.TeamInfo.IsEqualTotalData() == false)
		{
			if(SaveCancelObject != null)
			{
				SaveCancelObject.SetActive(true);	
			}
		}
		else
		{
			if(SaveCancelObject != null)
			{
				SaveCancelObject.SetActive(false);
			}
		}
	}
}
