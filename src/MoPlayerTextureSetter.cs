/*
 * Shows a player's preferred position, full name and photo for a player id. The running photo
 * request is kept so that a new call can cancel it before starting the next load.
 */
using UnityEngine;
using F1Logger;

public class MoPlayerTextureSetter : MonoBehaviour {

	public MoRole	preferRole;
	public UITexture texPlayer;
	public UILabel labelName;

	private IDlcRequest photoRequest;

	// Use this for initialization
	void Start ()
	{
	
	}

	// Update is called once per frame
	void Update () 
	{
	
	}

	public void SetPlayerInfo( int _nPlayerID )
	{
		// Cancelling first keeps a previous player's photo load from running on beside the new
		// one.
		if ( photoRequest != null && photoRequest.isRunning ) {
			DlcTextureUiBase.Cancle( photoRequest );
		}

		// Id 0 means no player, so the widget is hidden.
		if ( _nPlayerID == 0 ) {
			gameObject.SetActive(false);
			return;
		}

		gameObject.SetActive(true);
		TFPlayer pPlayer = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo( _nPlayerID );
		// For an unknown player the widget stays active and keeps its previous content.
		if ( pPlayer == null )
		{
			F1Logger.Logger.LogWarning("PlayerTextureSetter - SetPlayerInfo, TFPlayer is Null!");
			return;
		}
		
		preferRole.SetPosition((Position)pPlayer.caConstAttr.nPreferPosition1);

		//set name
		string strName	= pPlayer.caConstAttr.sFirstName + " "+ pPlayer.caConstAttr.sLastName;

		Util.ShortenLabelText(labelName, strName);
		
		//이미지는 꺼두고
		texPlayer.gameObject.SetActive(false);

		//콜백 등록하고
		photoRequest = SmallPlayerPhotoUi.Build(texPlayer, _nPlayerID, _OnPhotoLoaded);
	}
	
	/// <summary>
	/// Drops the handle once the load ends, whether or not it succeeded.
	/// </summary>
	void _OnPhotoLoaded( bool success ) {
		photoRequest = null;
	}
}
