/*
 * One jersey button in the selection grid. It displays a jersey and reports clicks to the jersey
 * manager, which calls OnSelected back to restyle it.
 */
using UnityEngine;

public class MoCreateUserSelectJerseyItem : MonoBehaviour
{
	public ItemInfo pInfo;
	
	public UITexture texJersey;
	
	public UILabel labelName;
	
	public UIImageButton buttonSelected;
	
	public UISprite buttonBackground;

	public GameObject objectJerseyManager;
	public MoCreateUserJerseyManager jerseyManager;

	void Awake()
	{
		// Finds the manager by object name, so the panel must exist with that name before the item
		// wakes.
		objectJerseyManager = GameObject.Find("4_Panel_SelectJersey");
		jerseyManager = objectJerseyManager.GetComponent<MoCreateUserJerseyManager>();
	}

	public void SetData( ItemInfo pItemInfo )
	{
		pInfo = pItemInfo;
		SmallJerseyUi.Build(texJersey, pInfo.nJerseyEmblemId);
		labelName.text = StringTable.UniqueInstance.GetString(pInfo.nNameStringId);
	}

	/// <summary>
	/// A chosen item uses its side's sprite in every state. An unchosen one looks plain but shows
	/// the side's sprite on hover and press.
	/// </summary>
	public void OnSelected(bool bHome, bool bOn)
	{
		if( bHome == true )
		{
			if( bOn == true )
			{
				buttonSelected.normalSprite = "player_list_home"; 
				buttonSelected.hoverSprite = "player_list_home"; 
				buttonSelected.pressedSprite = "player_list_home"; 
			}
			else
			{
				buttonSelected.normalSprite = "player_list"; 
				buttonSelected.hoverSprite = "player_list_home"; 
				buttonSelected.pressedSprite = "player_list_home"; 
			}
		}
		else
		{
			if( bOn == true )
			{
				buttonSelected.normalSprite = "player_list_away"; 
				buttonSelected.hoverSprite = "player_list_away"; 
				buttonSelected.pressedSprite = "player_list_away"; 
			}
			else
			{
				buttonSelected.normalSprite = "player_list"; 
				buttonSelected.hoverSprite = "player_list_away"; 
				buttonSelected.pressedSprite = "player_list_away"; 
			}
		}
		// Applies the sprites just set.
		buttonSelected.UpdateImage();

	}
	
	public void OnClick()
	{
		CreateUserMessage pData = new CreateUserMessage();
		// The side comes from the manager's current tab at click time, not from this item.
		pData.bIsHome = jerseyManager.bIsHome;
		pData.nItemID = pInfo.nItemId;

		objectJerseyManager.SendMessage("OnSelectJersey" , pData  , SendMessageOptions.DontRequireReceiver);
	}	
}
