/*
 * Drives the two-stop marking slider for entry 6 of the temporary orders. Slider end 0 sets level
 * 1 and end 1 sets level 2. SetData then shows that order's status text, moves the slider to the
 * level's stop and toggles save and cancel on TeamInfo.IsEqualTotalData.
 */
using UnityEngine;
using static Sound;

public class SquadOrderMarkingSetter : MonoBehaviour {
	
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
		
		// Only the two ends count; any value in between leaves the level unchanged.
		switch ( _value )
		{
		case 0:
			pTeam.m_aTempOrder[6].m_nLevel = 1;
			break;
		case 100:
			pTeam.m_aTempOrder[6].m_nLevel = 2;
			break;
		}
		
		SetData ();
		
	}
	
	
	public	void	SetData ()
	{
		TeamInfo pTeam = Singleton<UserManager>.UniqueInstance.TeamInfo;
		// Kind * 10 + level, so kind 7 at level 2 reads order 72.
		int nOrderIndex = pTeam.m_aTempOrder[6].m_nKind * 10 + pTeam.m_aTempOrder[6].m_nLevel;
		
		TFOrder pOrderInfo = Singleton<TFPermanentData>.UniqueInstance.GetOrder ( nOrderIndex );
		LabelStatus.stringId = pOrderInfo.nStatusStringID;
			
		float tick = 1.0f;

		// With a step of one, level 1 maps to 0 and level 2 maps to 1.
		float fValue = ( pTeam.m_aTempOrder[6].m_nLevel - 1 ) * tick;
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
