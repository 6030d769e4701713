/*
 * Holds one jersey entry in the picker grid. It shows the jersey and its name, and turns home or
 * away button clicks into OnSelectJersey messages for the jersey panel. It also redraws its three
 * buttons to show whether it is the home pick, the away pick or neither.
 */
using UnityEngine;

public class JerseySelect_Setter : MonoBehaviour
{
	public ItemInfo pInfo;
	
	public UITexture			texJersey;
	public UILabel				labelName;
	public UIImageButton		buttonSelected;
	public GameObject			objectJerseyManager;
	
	public UIImageButton		buttonHome;
	public UIImageButton		buttonAway;
	void Start ()
	{
	
	}
	
	void Update ()
	{
		// The panel is looked up again each frame until it is found, in case it did not exist yet
		// when Awake ran.
		if (objectJerseyManager == null)
			objectJerseyManager = GameObject.Find("4_Panel_SelectJersey");
	}
	
	void Awake()
	{
		objectJerseyManager = GameObject.Find("4_Panel_SelectJersey");
	}
	public void SetData(ItemInfo pItemInfo)
	{
		pInfo = pItemInfo;
		LargeJerseyUi.Build( texJersey, pInfo.nJerseyEmblemId );
		labelName.text = StringTable.UniqueInstance.GetString( pInfo.nNameStringId );
	}
	
	public void OnSelectedInner(bool bIsHome)
	{
		CreateUserMessage message = new CreateUserMessage();
		message.nItemID = pInfo.nItemId;
		message.bIsHome = bIsHome;
		// The message is cast to object for SendMessage; RequireReceiver logs an error if the
		// panel has no OnSelectJersey.
		objectJerseyManager.SendMessage("OnSelectJersey", (object)message, SendMessageOptions.RequireReceiver);
	}
	
	/// <summary>
	/// bOn marks this jersey as chosen and bHome picks the slot; when bOn is false, bHome is
	/// ignored and all three buttons get their plain sprites.
	/// </summary>
	public void OnSelected(bool bHome, bool bOn)
	{
		if (bOn)
		{
			if (bHome)
			{
				// The chosen slot's button keeps one sprite in every state, while the other button
				// keeps separate normal, hover and pressed sprites.
				buttonSelected.normalSprite		= "account_jersey_list_home";
				buttonSelected.hoverSprite		= "account_jersey_list_home";
				buttonSelected.pressedSprite	= "account_jersey_list_home";
				
				buttonHome.normalSprite		= "bt_account_emblem_home";
				buttonHome.hoverSprite		= "bt_account_emblem_home";
				buttonHome.pressedSprite	= "bt_account_emblem_home";
				
				buttonAway.normalSprite		= "bt_account_emblem";
				buttonAway.hoverSprite		= "bt_account_emblem_r";
				buttonAway.pressedSprite	= "bt_account_emblem_away";
			}
			else
			{
				buttonSelected.normalSprite		= "account_jersey_list_away";
				buttonSelected.hoverSprite		= "account_jersey_list_away";
				buttonSelected.pressedSprite	= "account_jersey_list_away";
				
				buttonHome.normalSprite		= "bt_account_emblem";
				buttonHome.hoverSprite		= "bt_account_emblem_r";
				buttonHome.pressedSprite	= "bt_account_emblem_home";
				
				buttonAway.normalSprite		= "bt_account_emblem_away";
				buttonAway.hoverSprite		= "bt_account_emblem_away";
				buttonAway.pressedSprite	= "bt_account_emblem_away";
			}
		}
		else
		{
			buttonSelected.normalSprite		= "account_jersey_list";
			buttonSelected.hoverSprite		= "account_jersey_list";
			buttonSelected.pressedSprite	= "account_jersey_list";
			
			buttonHome.normalSprite		= "bt_account_emblem";
			buttonHome.hoverSprite		= "bt_account_emblem_r";
			buttonHome.pressedSprite	= "bt_account_emblem_home";
			
			buttonAway.normalSprite		= "bt_account_emblem";
			buttonAway.hoverSprite		= "bt_account_emblem_r";
			buttonAway.pressedSprite	= "bt_account_emblem_away";
		}
		
		buttonSelected.UpdateImage();
		buttonHome.UpdateImage();
		buttonAway.UpdateImage();
	}
}
