/*
 * One candidate row in the star-player list. SetData stores the id and list index, then fills the
 * photo, last name, stat sum and preferred role from TFPermanentData. OnSelected swaps the button
 * sprites between the highlighted and normal look. A click sends OnSelectStarPlayer with the row's
 * id and index to the selection panel found in Awake.
 */
using UnityEngine;
using F1Logger;

public class SelectStarPlayer_Setter : MonoBehaviour {
	#region Variables
	//========================================================
	// variables
	//========================================================
	public int 				nIndex				= 0;
	public int				nPlayerID			= 0;

	//--------------------------------------------------------------------	
	// Inspector
	//--------------------------------------------------------------------
	public UITexture		texturePhoto;
	public UILabel			labelName;	
	public UILabel			labelScore;
	public UIImageButton	buttonSelected;
	public UIRole			rolePrefer;

	//--------------------------------------------------------------------	
	// common
	//--------------------------------------------------------------------
	public GameObject		objectStarPlayerManager	= null;

	#endregion Variables
	
	#region Method

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	void Awake()
	{
		// Found by hierarchy path under Anchor, so renaming or moving that panel breaks the
		// lookup.
		objectStarPlayerManager		= GameObject.Find("Anchor").transform.FindChild("Panel_Step/2_Panel_SelectPlayer").gameObject;
	}
	
	public void SetData( int nID, int aIndex )
	{
		nPlayerID	= nID;
		nIndex		= aIndex;
		
		TFPlayer	tfPlayer	= Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo( nPlayerID );

		// The photo stays hidden here; SetPhoto is what turns it back on with a texture.
		texturePhoto.gameObject.SetActive( false );
		SmallPlayerPhotoUi.Build (texturePhoto, tfPlayer.caConstAttr.nPlayerID);

		labelName.text = tfPlayer.caConstAttr.sLastName;
		labelScore.text	= "" + tfPlayer.caVarAttr.GetStatSum();
		rolePrefer.Set ((Position)tfPlayer.caConstAttr.nPreferPosition1);
	}

	void SetPhoto(Texture _photo)
	{
		texturePhoto.gameObject.SetActive( true );
		texturePhoto.mainTexture = _photo;
	}

	/**
	* @brief 선택 됨. 
	* 
	*/
	public void OnSelected( bool bOn )
	{
		if ( bOn == true )
		{
			// When selected, all three states use the same sprite, so hovering no longer changes
			// the row.
			buttonSelected.normalSprite 	= "account_player_list_c";
			buttonSelected.hoverSprite		= "account_player_list_c";
			buttonSelected.pressedSprite	= "account_player_list_c";
		}//end if
		else
		{
			buttonSelected.normalSprite 	= "account_player_list";
			buttonSelected.hoverSprite 		= "account_player_list_r";
			buttonSelected.pressedSprite 	= "account_player_list_c";
		}//end if

		UISprite 	pSprite	= buttonSelected.transform.FindChild("0_Sprite_Background").GetComponent<UISprite>();
		// The background sprite is copied from the new normal sprite before the button image is
		// refreshed.
		pSprite.spriteName	= buttonSelected.normalSprite;
		buttonSelected.UpdateImage();
	}//end OnSelected
	#endregion Method
	

	#region UI   Event.
	//--------------------------------------------------
	// On Click
	//--------------------------------------------------
	void OnClick()
	{
		CreateUserMessage	msg		= new CreateUserMessage();
		msg.nIndex					= nIndex;
		msg.nPlayerID				= nPlayerID;

		// With RequireReceiver Unity logs an error if the panel has no OnSelectStarPlayer method.
		objectStarPlayerManager.SendMessage( "OnSelectStarPlayer", msg, SendMessageOptions.RequireReceiver );
	}
	#endregion UI Event
}
