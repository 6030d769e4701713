/*
 * Shows a mentality marker for the slider index picked in the base class, from very defensive at
 * index 0 to very offensive at index 4.
 */
using UnityEngine;

public class MoMentalitySelectIllust : MoOrderSelectIllustBase
{
	[SerializeField]
	private UISprite _Marker;

	private readonly static string[] _MentalitySpriteNameS = new string[]
	{
		"order_mentality_verydefensive",
		"order_mentality_defensive",
		string.Empty, // default
		"order_mentality_offensive",
		"order_mentality_veryoffensive"
	};

	protected override void _OnSelectedIndex (int _index)
	{
		string _spriteName = _MentalitySpriteNameS[_index];
		
		// The middle index has no sprite, so the marker is hidden there. Otherwise the marker is
		// sized to its sprite.
		if( string.IsNullOrEmpty( _spriteName ) )
		{
			_Marker.gameObject.SetActive( false );
		}
		else
		{
			_Marker.gameObject.SetActive( true );
			_Marker.spriteName = _spriteName;
			_Marker.MakePixelPerfect();
		}
		
	}
}
