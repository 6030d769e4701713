/*
 * Drives the four-stop pressing slider for entry 3 of the temporary orders. A slider change sets
 * the level and calls SetData. SetData redraws the current formation's markers, picks the order
 * for kind and level, places the arrow by the order's status description and sets the status text.
 * It then moves the slider to the stored level and shows save and cancel while
 * TeamInfo.IsEqualTotalData returns false.
 */
using UnityEngine;
using static Sound;

public class SquadOrderPressingSetter : MonoBehaviour {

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
	/// Built on the first SetData call from Formation1 to Formation11, so it does not depend on
	/// Start.
	/// </summary>
	GameObject[]				FormationObject;
	
	public UISlider				SliderGage;
	public UILabel				LabelStatus;
	public UISprite				SpriteArrow;
	
	public GameObject			SaveCancelObject;
	
	/// <summary>
	/// Keeps the first slider change silent; later changes play the order sound.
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
		
		// Undoes a hide left by an earlier order that had no effect image.
		SpriteArrow.alpha = 1.0f;
		
		TeamInfo pTeam = Singleton<UserManager>.UniqueInstance.TeamInfo;
		
		float fValue = SliderGage.sliderValue * 100;
		// Truncation maps thirds to whole numbers. A value of 1/3 gives 33.3, which becomes 33 and
		// level 2; 2/3 gives 66 and level 3. Any other value leaves the level as it was.
		int _value = (int)fValue;
		
		switch ( _value )
		{
		case 0:
			pTeam.m_aTempOrder[3].m_nLevel = 1;
			break;
		case 33:
			pTeam.m_aTempOrder[3].m_nLevel = 2;
			break;
		case 66:
			pTeam.m_aTempOrder[3].m_nLevel = 3;
			break;
		case 100:
			pTeam.m_aTempOrder[3].m_nLevel = 4;
			break;
		}
		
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
		// Places up to eleven markers from 18 formation slots.
		for ( int i = 0; i < 18; ++i )
		{	
			if ( count >= 11 ) break;
			// Slot values of 24 or above are skipped.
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
			// The marker colour is set before the position lookup.
			UISprite pSprite = FormationObject[count].GetComponent<UISprite>();
			pSprite.spriteName = strImage;			
			
			FieldPositionData stPosition;
			// A failed lookup returns, leaving the arrow, status text, slider and save controls
			// untouched.
			bool bResult = PlayerFieldPosition.dictFormationTapPosition.TryGetValue ( ( Position )(int)pTeam.m_aFormation[(int)pUser.nCurrentFormationNum].m_anFormationPlayerPos[i], out stPosition );
			if ( !bResult )
			{
				Debug.Log ( string.Format ( "PlayerFieldPosition.UniqueInstance.dictFieldPosition.TryGetValue,{0}", ( Position )i ) );
				return;
			}
			FormationObject[count].transform.localPosition = new Vector3 ( stPosition.PositionVec.x, stPosition.PositionVec.y, stPosition.PositionVec.z );
			
			++count;
		}
		
		// Kind * 10 + level, so kind 4 at level 3 reads order 43.
		int nOrderIndex = pTeam.m_aTempOrder[3].m_nKind * 10 + pTeam.m_aTempOrder[3].m_nLevel;
		
		TFOrder pOrderInfo = Singleton<TFPermanentData>.UniqueInstance.GetOrder ( nOrderIndex );
		// An effect image of "0" hides the arrow.
		if ( pOrderInfo.strEffectImage == "0" )
		{
			SpriteArrow.alpha = 0.0f;				
		}
		else
		{
			// "Own Half" puts the arrow below centre at y -30, at half the full height (58 against
			// 116).
			if ( pOrderInfo.strStatusDesc == "Own Half" )
			{
				SpriteArrow.transform.localPosition = new Vector3 ( -1, -30, 0 );
				SpriteArrow.transform.localScale = new Vector3 ( 97, 58, 1 );
				SpriteArrow.spriteName = pOrderInfo.strEffectImage;
			}
			else if ( pOrderInfo.strStatusDesc == "Opposite Half" )
			{
				// "Opposite Half" uses the same half-height arrow placed above centre at y 28.
				SpriteArrow.transform.localPosition = new Vector3 ( -1, 28, 0 );
				SpriteArrow.transform.localScale = new Vector3 ( 97, 58, 1 );
				SpriteArrow.spriteName = pOrderInfo.strEffectImage;
			}
			else
			{
				// Any other description gets a full-height arrow (116) centred at y 0.
				SpriteArrow.transform.localPosition = new Vector3 ( -1, 0, 0 );
				SpriteArrow.transform.localScale = new Vector3 ( 97, 116, 1 );
				SpriteArrow.spriteName = pOrderInfo.strEffectImage;
			}
		}
		LabelStatus.stringId = pOrderInfo.nStatusStringID;
		
		// Four levels sit a third apart, so level 4 gives 1.0 and level 2 about 0.333.
		float tick = 1.0f / 3.0f;

		float fValue = ( pTeam.m_aTempOrder[3].m_nLevel - 1 ) * tick;
		
		SliderGage.sliderValue = fValue;
		
		// Save and cancel show only while IsEqualTotalData returns false.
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
