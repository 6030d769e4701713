/*
 * Slider for an order value whose steps and labels come from the local string table, converting
 * between 1-based order values and 0-based slider steps.
 */
using UnityEngine;

public class MoOrderSelectView : LocalStringTableAdapter, IOrderSelect
{
	[SerializeField]
	private UISlider _Slider;
	[SerializeField]
	private UILabel _ValueLabel;
	
	private System.Action<int> _SelectDelegate;
	
	public int _OrderCount
	{
		get { return _LocalStringTable.Count; }
	}

	#region IOrderSelect implementation
	void IOrderSelect.Show (int _initialValue, System.Action<int> _selectDelegate)
	{
		// Example: with 5 strings, an initial value of 3 gives (3 − 1) / 4 = 0.5. On change, 0.5 ×
		// 4 rounds to index 2, the label shows string 2 and the delegate receives 3.
		_Slider.sliderValue = (float)( _initialValue - 1 ) / (float)( _OrderCount - 1 );
		
		_SelectDelegate = _selectDelegate;
	}
	#endregion
	
	private string _GetValueString( int _index )
	{
		return LocalString( _index );
	}
	
	private void Awake()
	{
		_Slider.numberOfSteps = _LocalStringTable.Count;
		_Slider.onValueChange += _OnSliderValueChange;
	}
	
	private void _OnSliderValueChange( float _value )
	{
		int _index = Mathf.RoundToInt( _value * ( _OrderCount - 1 ) );
		_ValueLabel.text = _GetValueString( _index );
			
		if( _SelectDelegate != null )
			_SelectDelegate( _index + 1 );
	}
}
