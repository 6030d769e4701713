/*
 * Draws the current formation's enabled positions on a field board at start. It also turns slider
 * changes into step indexes, which subclasses handle in _OnSelectedIndex.
 */
using UnityEngine;

public class MoOrderSelectIllustBase : MonoBehaviour
{
	[SerializeField]
	private MoFormationFieldBoard _FieldBoard;
	[SerializeField]
	private UISlider _Slider;
	
	protected virtual void _OnSelectedIndex( int _index )
	{
		
	}
	
	protected void Awake()
	{
		_Slider.onValueChange += _OnSliderValueChange;
	}

	protected void Start()
	{
		UserManager _userManager = Singleton<UserManager>.UniqueInstance;
		byte _currentFormationNumber = _userManager.UserInfo.nCurrentFormationNum;
		int _formationID = _userManager.TeamInfo.m_aFormation[_currentFormationNumber].m_nFormationID;
		var _formationMap = Singleton<TFPermanentData>.UniqueInstance.GetFormationMap();
		_FieldBoard.SetFormation( _formationMap[_formationID].baEnablePosition );
	}
	
	private void _OnSliderValueChange( float _slider )
	{
		// Example: with 5 steps, a value of 0.75 gives round(0.75 × 4) = 3.
		int _index = Mathf.RoundToInt( _slider * ( _Slider.numberOfSteps - 1 ) );
		
		_OnSelectedIndex( _index );
	}
}
