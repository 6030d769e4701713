/*
 * Fills the player profile panel from a MoPlayerInfoPopup.Message: name, stat-sum grade, role,
 * photo, nationality, level, height, weight, body type, foot, age, 30-day contract price, an
 * offense/defense/playmaking triangle and the attribute-reset button. The message is kept so that
 * OnEnable redraws it when the panel is shown again. The country flag is placed left of the
 * country name, and Update repositions the flag layout once the flag object becomes active. Layout
 * positions switch between two presets depending on whether the player belongs to the user.
 */
using UnityEngine;
using F1SimulationEngine;

public class MoPlayerProfile : LocalStringTableAdapter {
	[SerializeField] UILabel playerName;
    [SerializeField] UILabel grade;
    [SerializeField] MoRole role;
    [SerializeField] UITexture texPhoto;
    [SerializeField] UILabel countryName;
    [SerializeField] UITexture countryFlag;
    [SerializeField] HorizontalLayout flagLayout;
    [SerializeField] UILabel level;
    [SerializeField] UILabel height;
    [SerializeField] UILabel weight;
    [SerializeField] UILabel bodyType;
    [SerializeField] UISprite footMarker;
    [SerializeField] UILabel foot;
    [SerializeField] UILabel age;
    [SerializeField] UILabel contractPrice;
    [SerializeField] BuildFilledCircleMesh triangleController;
    [SerializeField] Color enableFootColor;
    [SerializeField] Color disableFootColor;
    [SerializeField] ButtonResetAttributePoint resetAttributePoint;
    
	//-------------- pos -------
	[System.Serializable]
	public class ProfilePosSetter
	{
		public Transform trans;
		/// <summary>
		/// Index 0 is used for the user's own players and index 1 for other players.
		/// </summary>
		public Vector3[] pos = new Vector3[2];
	}
	[SerializeField] ProfilePosSetter[] posSetter;
    
    //-------------------------
	private bool bNationalActive = false;
	private MoPlayerInfoPopup.Message playerInfoMsg;

	//============================
	public void Activate(MoPlayerInfoPopup.Message _playerInfoMsg)
	{
		UpdatePlayerInfo(_playerInfoMsg);
	}
	
	void OnEnable()
	{
		if( playerInfoMsg != null )
			UpdatePlayerInfo(playerInfoMsg);
	}
	
	public void UpdatePlayerInfo (MoPlayerInfoPopup.Message _playerInfoMsg) {
		playerInfoMsg = _playerInfoMsg;
		
		PlayerInfo playerInfo = _playerInfoMsg.playerInfo;
		// The variable attributes are cloned for the stat sums below, while the grade reads the
		// originals.
		TFPlayerVarAttr tmpVar = playerInfo.caVarAttr.Clone();
		TFPlayerConstAttr constInfo = playerInfo.caConstAttr;
		
		playerName.text = constInfo.GetFullName();
        grade.text = playerInfo.caVarAttr.GetStatSum().ToString();
                
		Util.SetScoreLabelColor(3, ref grade, playerInfo.caVarAttr.GetStatSum());        
        
        role.SetPosition( (Position) constInfo.nPreferPosition1);        
		texPhoto.gameObject.SetActive(false);
		LargePlayerPhotoUi.Build( texPhoto, playerInfo.caConstAttr.nPlayerID, null );
		
		SetNationality(constInfo.nNationality);
		
		level.text = playerInfo.GetPlayerLevel().ToString();
		// LocalString(0) and LocalString(1) are format strings that take the raw integer height
		// and weight.
		height.text = string.Format(LocalString(0), constInfo.nHeight);
		weight.text = string.Format(LocalString(1), constInfo.nWeight);
		bodyType.text = playerInfo.GetBodyTypeString();
		SetFoot( constInfo.nPreferredFoot );
		age.text = constInfo.Age.ToString();
		
		int remainday, costpoint, costcash;
		// Shows the 30-day contract total; the out values are ignored.
		int cost = playerInfo.GetContractPrice(Constant.CONTRACT_TYPE.CONTRACT_TYPE_30, out remainday, out costpoint, out costcash);
		contractPrice.text = Util.GetCostLabelString(cost);
		
		SetStats(tmpVar.GetOffenseStatSum(), tmpVar.GetDefenseStatSum(), tmpVar.GetPMStatSum());
		
		resetAttributePoint.gameObject.SetActive(_playerInfoMsg.isUserPlayer);
		resetAttributePoint.Set(playerInfo);
		// set position
		int posindex = _playerInfoMsg.isUserPlayer ? 0 : 1;
		for (int i = 0; i < posSetter.Length; ++i)
		{
			posSetter[i].trans.localPosition = posSetter[i].pos[posindex];
		}
	}
	
	void SetNationality( int _nationality )
	{
		TFCountry nationality = Singleton<TFPermanentData>.UniqueInstance.GetCountry(_nationality);
		countryName.text = nationality.sCountryName;
		
		Transform countryNameTransform = countryName.transform;

		// compute label width
		float nameWidth = countryName.relativeSize.x;
		nameWidth *= countryNameTransform.localScale.x;
	
		bNationalActive = false;
		countryFlag.gameObject.SetActive(false);
		MoFlagUi.Build(countryFlag, _nationality, null);
		
		Transform t = countryFlag.transform;
		Vector3 lp = t.localPosition;
		// The flag sits 20 units further left than the label's origin minus its width; a label at
		// x=100 with width 70 puts the flag at x=10.
		lp.x = countryNameTransform.localPosition.x - nameWidth - 20;
		t.localPosition = lp;
	}
	
	void Update()
	{
		// This runs every frame but acts once per SetNationality: the first time the flag object
		// is seen active, the layout is repositioned and the flag is marked done.
		if (bNationalActive == false && countryFlag.gameObject.activeSelf == true)
		{
			flagLayout.Reposition();
			bNationalActive = true;
		}
	}
	
	void SetFoot(Foot foot) 
	{
		switch(foot) 
		{
		case Foot.EITHER:
			footMarker.spriteName = "icon_feet";
			this.foot.text = LocalString(4);
			break;
		case Foot.LEFT:
			footMarker.spriteName = "icon_left";
			this.foot.text = LocalString(3);
			break;
		// Any value other than EITHER or LEFT, right foot included, falls here and uses
		// LocalString(2).
		default:
			footMarker.spriteName = "icon_light";
			this.foot.text = LocalString(2);
			break;
		}
	}
	
	void SetStats(int attack, int defense, int pnm) 
	{
		// Each stat sum is scaled by 1/6 before it goes to the triangle, so 300 gives 50; the mesh
		// is rebuilt once after all three flags are set.
		float magicnumber = 0.16666666f;       // 1/6
		triangleController.SetAttackFlag(true, attack * magicnumber );
		triangleController.SetDefenseFlag(true, defense  * magicnumber);
		triangleController.SetPMFlag(true, pnm * magicnumber);
		
		triangleController.RecalculateMesh();
	}	
}
