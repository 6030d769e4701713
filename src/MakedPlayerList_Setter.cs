/*
 * Shows one row in the built player list. SetData fills the photo, surname, stat sum and preferred
 * position from TFPermanentData, and a click opens a player card popup for that player.
 */
using UnityEngine;

public class MakedPlayerList_Setter : MonoBehaviour
{
	public int nPlayerID;
	
	public UITexture		texturePhoto;
	public UILabel			labelName;
	public UILabel			labelScore;
	public UIRole			rolePrefer;
	
	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
	
	public void SetData(int nID)
	{
		nPlayerID = nID;
		TFPlayer player = TFPermanentData.UniqueInstance.GetPlayerInfo( nPlayerID );
		
		texturePhoto.gameObject.SetActive( false );
		LargePlayerPhotoUi.Build( texturePhoto, player.caConstAttr.nPlayerID );
		labelName.text = player.caConstAttr.sLastName;
		labelScore.text = "" + player.caVarAttr.GetStatSum ();
		rolePrefer.Set( (Position)player.caConstAttr.nPreferPosition1 );
	}
	
	void OnClick()
	{
		GameObject pPrefab = Instantiate(Resources.Load("Prefabs/PlayerCardPopup")) as GameObject;
		// The popup is parented to the first UIAnchor found in the scene and placed at z -100.
		UIAnchor AnchorObject = FindObjectOfType(typeof(UIAnchor)) as UIAnchor;
		pPrefab.transform.parent = AnchorObject.transform;
		pPrefab.transform.localScale = Vector3.one;
		pPrefab.transform.localPosition = new Vector3(0.0f, 0.0f, -100.0f);
	
		pPrefab.SetActive(true);
		PlayerCardPopup setter = pPrefab.GetComponent<PlayerCardPopup>();
		setter.SetData(nPlayerID);
	}
}
