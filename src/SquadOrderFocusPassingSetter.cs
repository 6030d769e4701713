/*
 * Drives the focus-passing slider, which edits entry 2 of the team's temporary orders.
 * OnChangeSlider maps the slider's five stops to levels 1 to 5 and calls SetData. SetData redraws
 * the current formation's markers and reads the order table entry for kind and level to set the
 * arrow and status text. It then moves the slider to the stored level and shows save and cancel
 * while TeamInfo.IsEqualTotalData returns false.
 */
using UnityEngine;
using static Sound;

public class SquadOrderFocusPassingSetter : MonoBehaviour {

	public	GameObject			Formation1;
	public	GameObject			Formation2;
	public	GameObject			Formation3;
	public	GameObject			Formation4;
	public	GameObject			Formation5;
	public	GameObject			Formation6;
	public	GameObject			Formation7;
	public	GameObject			Formation8;
	public	GameObject			Formation9;
	public	GameObject			Formation10;
	public	GameObject			Formation11;
	
	/// <summary>
	/// Built on the first SetData call, so calls made from the tap controller's Awake work before
	/// Start.
	/// </summary>
	GameObject[]				FormationObject;
	
	public UISlider				SliderGage;
	public UILabel				LabelStatus;
	public UISprite				SpriteArrow;
	
	
	public GameObject			SaveCancelObject;
	
	/// <summary>
	/// Keeps the first slider change silent; every later change plays the order sound.
	/// </summary>
	bool						fInit = false;
	// Use this for initialization
	void Start () 
	{	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void Reset ()
	{	
		SetData();	
	}	
	
	public void	OnChangeSlider ()
	{
		if ( !fInit )
		{
			fInit = true;
		}
		else
		{
			MonoSingleton<SoundManager>.UniqueInstance.PlayEffect(E_AUDIOCLIP_TYPE.UI_Formation_Order, false);
		}
		
		// Shows the arrow again, since SetData hides it when the chosen order has no effect image.
		SpriteArrow.alpha = 1.0f;
		
		TeamInfo pTeam = Singleton<UserManager>.UniqueInstance.TeamInfo;
		
		// Only exact stops change the level. A value of 0.25 gives 25 and level 2, while a value
		// off the stops leaves the level as it was.
		float fValue = SliderGage.sliderValue * 100;
		int _value = (int)fValue;
		
		switch ( _value )
		{
		case 0:
			pTeam.m_aTempOrder[2].m_nLevel = 1;
			break;
		case 25:
			pTeam.m_aTempOrder[2].m_nLevel = 2;
			break;
		case 50:
			pTeam.m_aTempOrder[2].m_nLevel = 3;
			break;
		case 75:
			pTeam.m_aTempOrder[2].m_nLevel = 4;
			break;
		case 100:
			pTeam.m_aTempOrder[2].m_nLevel = 5;
			break;
		}
		
		// Redraws from the stored level, which also moves the slider to that level's stop.
		SetData ();
		
	}
	
	public	void	SetData ()
	{
		if ( FormationObject == null )
		{
			FormationObject = new GameObject[] { Formation1, Formation2, Formation3, Formation4, Formation5, Formation6, Formation7, Formation8, Formation9, Formation10, Formation11 };
		}
		
		
		TeamInfo	pTeam = Singleton<UserManager>.UniqueInstance.TeamInfo;
		UserInfo	pUser = Singleton<UserManager>.UniqueInstance.UserInfo;
		
		int count = 0;
		// Walks 18 player slots of the current formation and places up to eleven markers.
		for ( int i = 0; i < 18; ++i )
		{	
			if ( count >= 11 ) break;
			// Slot values of 24 or more are not field positions and are skipped.
			if ( (int)pTeam.m_aFormation[(int)pUser.nCurrentFormationNum].m_anFormationPlayerPos[i] >= 24 ) continue;
			
			string strImage = null;
			// 포매이션의 색상을 설정
			switch ( ( Position )(int)pTeam.m_aFormation[(int)pUser.nCurrentFormationNum].m_anFormationPlayerPos[i] )
			{
				// 초록 색상 배치 구역
				case Position.LB:
				case Position.LCB:
				case Position.CB:
				case Position.RCB:
				case Position.RB:
				case Position.RES:
					strImage = "Tool tip_green";
					break;
				// 파랑 색상 배치 구역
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
					strImage = "Tool tip_blue";
					break;
				// 빨강 색상 배치 구역
				case Position.LS:
				case Position.ST:
				case Position.RS:
					strImage = "Tool tip_red";
					break;
				// 골키퍼
				case Position.GK:
					strImage = "Tool tip_yellow";
					break;
				default:
					strImage = "Tool tip_blue";
					break;
			}
			// The sprite is recoloured before the lookup, so on a failed lookup this marker gets
			// its new colour but keeps its old place.
			UISprite pSprite = FormationObject[count].GetComponent<UISprite>();
			pSprite.spriteName = strImage;			
			
			FieldPositionData stPosition;
			// A missing entry returns at once, so the arrow, status text, slider and save controls
			// are not updated on that call.
			bool bResult = PlayerFieldPosition.dictFormationTapPosition.TryGetValue ( ( Position )(int)pTeam.m_aFormation[(int)pUser.nCurrentFormationNum].m_anFormationPlayerPos[i], out stPosition );
			if ( !bResult )
			{
				Debug.Log ( string.Format ( "PlayerFieldPosition.UniqueInstance.dictFieldPosition.TryGetValue,{0}", ( Position )i ) );
				return;
			}
			FormationObject[count].transform.localPosition = new Vector3 ( stPosition.PositionVec.x, stPosition.PositionVec.y, stPosition.PositionVec.z );
			
			++count;
		}
		
		// Order ids combine kind and level as kind * 10 + level, so kind 3 at level 2 looks up
		// order 32.
		int nOrderIndex = pTeam.m_aTempOrder[2].m_nKind * 10 + pTeam.m_aTempOrder[2].m_nLevel;
		
		TFOrder pOrderInfo = Singleton<TFPermanentData>.UniqueInstance.GetOrder ( nOrderIndex );
		// An effect image of "0" means no arrow, and the arrow stays hidden until the next slider
		// change.
		if ( pOrderInfo.strEffectImage == "0" )
		{
			SpriteArrow.alpha = 0.0f;				
		}
		else
		{
			SpriteArrow.spriteName = pOrderInfo.strEffectImage;
		}
		LabelStatus.stringId = pOrderInfo.nStatusStringID;
		
		float tick = 1.0f / 4.0f;

		// Five levels on a 0 to 1 slider sit a quarter apart, so level 3 puts the slider at 0.5.
		float fValue = ( pTeam.m_aTempOrder[2].m_nLevel - 1 ) * tick;
		
		SliderGage.sliderValue = fValue;
		
		// Save and cancel are shown only while TeamInfo.IsEqualTotalData returns false.
		if ( !Singleton<UserManager>.UniqueInstance.TeamInfo.IsEqualTotalData () )
		{
			SaveCancelObject.SetActive ( true );
		}
		else
		{
			SaveCancelObject.SetActive ( false );
		}
	}
}
