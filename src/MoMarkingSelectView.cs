/*
 * Shows the marking order as a set of checkboxes, checking the one for the 1-based initial value.
 * It reports 1 for zonal or 2 for man-on-man to the stored delegate.
 */
using UnityEngine;

public class MoMarkingSelectView : MonoBehaviour, IOrderSelect
{
	[SerializeField]
	private UICheckbox[] _CheckBoxS;
	
	private System.Action<int> _SelectDelegate;
	
	#region IOrderSelect implementation
	void IOrderSelect.Show (int _initialValue, System.Action<int> _selectDelegate)
	{
		// A value of 1 checks box 0, and a value with no matching box leaves every box unchecked.
		int _selectIndex = _initialValue - 1;
		
		for( int i = 0; i < _CheckBoxS.Length; ++i )
		{
			UICheckbox _checkBox = _CheckBoxS[i];
			
			bool _checkState = ( i == _selectIndex );
			_checkBox.isChecked = _checkState;
			_checkBox.startsChecked = _checkState;
		}

		_SelectDelegate = _selectDelegate;
	}
	#endregion
	
	private void _OnCheckZonal()
	{
		if( _SelectDelegate != null )
			_SelectDelegate( 1 );
	}
	
	private void _OnCheckManOnMan()
	{
		if( _SelectDelegate != null )
			_SelectDelegate( 2 );
	}
}
