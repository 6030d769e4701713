/*
 * One row in the star player list: photo, last name, stat total and preferred position. A click
 * sends its index and player ID to the "2_Panel_SelectPlayer" object's OnSelectStarPlayer handler,
 * which can call OnSelected to restyle the row.
 */
using UnityEngine;

public class MoCreateUserSelectPlayerItem : MonoBehaviour
{
	public int nIndex = 0;
	
	public int nPlayerID = 0;
	
	public UISprite background;
	public UITexture texturePhoto;
	
	public UILabel labelName;
	public UILabel labelScore;
    
	public UIImageButton buttonSelected;
	public UIRole rolePrefer;

	public GameObject objectSelectStarPlayerManager;

	void Awake()
	{
		// Looks up the panel under the "Anchor" object by child name.
		objectSelectStarPlayerManager = GameObject.Find("Anchor").transform.FindChild("2_Panel_SelectPlayer").gameObject;
		if(objectSelectStarPlayerManager == null)
		{
			Debug.LogError("why?");
		}
	}

	/// <summary>
	/// aIndex is the row's position and is passed back on click along with the player ID.
	/// </summary>
	public void SetData(int nID, int aIndex)
	{
		nPlayerID = nID;
		nIndex = aIndex;
		
		TFPlayer pPlayer = TFPermanentData.UniqueInstance.GetPlayerInfo( nPlayerID );
		
		texturePhoto.gameObject.SetActive(false);
		SmallPlayerPhotoUi.Build(texturePhoto, pPlayer.caConstAttr.nPlayerID);
		
		labelName.text = pPlayer.caConstAttr.sLastName;
		// The score shown is the sum of the player's stats.
		labelScore.text = "" + pPlayer.caVarAttr.GetStatSum();
		
		rolePrefer.Set((Position)pPlayer.caConstAttr.nPreferPosition1);
	}
	
	
	private void SetPhoto(Texture _photo)
	{
		texturePhoto.gameObject.SetActive(true);
		texturePhoto.mainTexture = _photo;
		
	}
	
	/// <summary>
	/// The selected style uses "player_list_c" in every state. Unselected rows look plain but show
	/// it on hover and press.
	/// </summary>
	public void OnSelected(bool bOn)
	{
		if(bOn == true)
		{
			buttonSelected.normalSprite = "player_list_c"; 
			buttonSelected.hoverSprite = "player_list_c"; 
			buttonSelected.pressedSprite = "player_list_c";             
		}
		else
		{
			buttonSelected.normalSprite = "player_list"; 
			buttonSelected.hoverSprite = "player_list_c"; 
			buttonSelected.pressedSprite = "player_list_c";             
		}
		// The background follows the button's normal sprite, so both change together.
		background.spriteName = buttonSelected.normalSprite;
		buttonSelected.UpdateImage();		
	}
	
	private void OnClick()
	{
        CreateUserMessage pData = new CreateUserMessage();
        pData.nIndex = this.nIndex;
        pData.nPlayerID = this.nPlayerID;

        objectSelectStarPlayerManager.SendMessage("OnSelectStarPlayer", pData, SendMessageOptions.DontRequireReceiver);
	}
}
