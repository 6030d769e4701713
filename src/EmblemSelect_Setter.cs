/*
 * Holds one emblem entry in the picker grid: it shows an emblem and its name, and a click reports
 * its id and grid index to the emblem panel's OnSelectEmblem.
 */
using UnityEngine;

public class EmblemSelect_Setter : MonoBehaviour
{
	public ItemInfo pInfo;
	public int	nIndex;
	
	public UITexture			texEmblem;
	public UILabel				labelName;
	public UIImageButton		buttonSelected;
	public GameObject			objectEmblemManager;
	
	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
	
	void Awake()
	{
		// The panel is found by a path under the object named Anchor, so renaming either object
		// makes this lookup fail.
		objectEmblemManager = GameObject.Find("Anchor").transform.FindChild("Panel_Step/3_Panel_SelectEmblem").gameObject;
	}
	
	public void SetData(ItemInfo pItemInfo, int aIndex)
	{
		pInfo = pItemInfo;
		nIndex = aIndex;
		
		LargeEmblemUi.Build( texEmblem, pInfo.nJerseyEmblemId );
		labelName.text = StringTable.UniqueInstance.GetString( pInfo.nNameStringId );
	}
	
	public void OnSelected(bool bOn)
	{
		if (bOn)
		{
			buttonSelected.normalSprite		= "account_emblem_list_c";
			buttonSelected.hoverSprite		= "account_emblem_list_c";
			buttonSelected.pressedSprite	= "account_emblem_list_c";
		}
		else
		{
			buttonSelected.normalSprite		= "account_emblem_list";
			buttonSelected.hoverSprite		= "account_emblemr_list_r";
			buttonSelected.pressedSprite	= "account_emblem_list_c";
		}
		// The child sprite 2_Sprite_Selected is set to the normal sprite so it matches the
		// button's state.
		UISprite sp = buttonSelected.transform.FindChild("2_Sprite_Selected").GetComponent<UISprite>();
		sp.spriteName = buttonSelected.normalSprite;
		
		buttonSelected.UpdateImage();
	}
	
	void OnClick()
	{
		CreateUserMessage message = new CreateUserMessage();
		message.nIndex = nIndex;
		message.nPlayerID = pInfo.nItemId;
		// RequireReceiver makes Unity log an error if no OnSelectEmblem receiver is found.
		objectEmblemManager.SendMessage("OnSelectEmblem", message, SendMessageOptions.RequireReceiver);
	}
}
