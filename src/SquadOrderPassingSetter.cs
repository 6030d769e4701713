/*
 * Drives the three-stop passing slider for entry 5 of the temporary orders. A slider change sets
 * the level and calls SetData. SetData shows the matching order's status text, moves the slider to
 * the level's stop and shows save and cancel while TeamInfo.IsEqualTotalData returns false.
 */
using UnityEngine;
using static Sound;

public class SquadOrderPassingSetter : MonoBehaviour 
{
	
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
		
		// The stops are 0, 0.5 and 1, giving levels 1, 2 and 3; any other value leaves the level
		// unchanged.
		switch ( _value )
		{
		case 0:
			pTeam.m_aTempOrder[5].m_nLevel = 1;
			break;
		case 50:
			pTeam.m_aTempOrder[5].m_nLevel = 2;
			break;
		case 100:
			pTeam.m_aTempOrder[5].m_nLevel = 3;
			break;
		}
		
		SetData ();
		
	}
	
	
			public	void	SetData ()
	{
		TeamInfo pTeam = Singleton<UserManager>.UniqueInstance.TeamInfo;
		// The order id is kind * 10 + level, so kind 6 at level 3 reads order 63.
		int nOrderIndex = pTeam.m_aTempOrder[5].m_nKind * 10 + pTeam.m_aTempOrder[5].m_nLevel;
		
		TFOrder pOrderInfo = Singleton<TFPermanentData>.UniqueInstance.GetOrder ( nOrderIndex );
		LabelStatus.stringId = pOrderInfo.nStatusStringID;
			
		float tick = 1.0f / 2.0f;

		// Three levels sit half a slider apart, so level 2 puts the slider at 0.5 and level 3 at
		// 1.
		float fValue = ( pTeam.m_aTempOrder[5].m_nLevel - 1 ) * tick;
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
