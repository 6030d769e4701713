/*
 * Drives the four-stop tackling slider for entry 4 of the temporary orders. A slider change sets
 * the level and calls SetData. SetData shows the matching order's status text, moves the slider to
 * the level's stop and shows save and cancel while TeamInfo.IsEqualTotalData returns false.
 */
using UnityEngine;
using static Sound;

public class SquadOrderTacklingSetter : MonoBehaviour {
	
	public UISlider				SliderGage;
	public UILabel				LabelStatus;
	public GameObject			SaveCancelObject;
	
	bool					fInit = false;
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
		
		TeamInfo pTeam = Singleton<UserManager>.UniqueInstance.TeamInfo;
		
		float fValue = SliderGage.sliderValue * 100;
		int _value = (int)fValue;
		
		// Thirds truncate to 33 and 66, so the stops 0, 1/3, 2/3 and 1 give levels 1 to 4; other
		// values leave the level unchanged.
		switch ( _value )
		{
		case 0:
			pTeam.m_aTempOrder[4].m_nLevel = 1;
			break;
		case 33:
			pTeam.m_aTempOrder[4].m_nLevel = 2;
			break;
		case 66:
			pTeam.m_aTempOrder[4].m_nLevel = 3;
			break;
		case 100:
			pTeam.m_aTempOrder[4].m_nLevel = 4;
			break;
		}
		
		SetData ();
	}
	
	public	void	SetData ()
	{
		TeamInfo pTeam = Singleton<UserManager>.UniqueInstance.TeamInfo;
		// The order id is kind * 10 + level, so kind 5 at level 4 reads order 54.
		int nOrderIndex = pTeam.m_aTempOrder[4].m_nKind * 10 + pTeam.m_aTempOrder[4].m_nLevel;
		
		TFOrder pOrderInfo = Singleton<TFPermanentData>.UniqueInstance.GetOrder ( nOrderIndex );
		LabelStatus.stringId = pOrderInfo.nStatusStringID;
			
		float tick = 1.0f / 3.0f;

		// Level 3 gives 2 * 1/3, placing the slider about two thirds along.
		float fValue = ( pTeam.m_aTempOrder[4].m_nLevel - 1 ) * tick;
		SliderGage.sliderValue = fValue;
		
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
