/*
 * Shows, hides and lays out the widgets under a horizontal layout, can push player info into each
 * widget it shows, and repositions the layout after showing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MoPlayerRow : MonoBehaviour
{	
	[SerializeField]
	private HorizontalLayout _Layout;
	
	public Transform Parent
	{
		get { return _Layout.transform; }
	}
	
	internal Transform _Parent
	{
		get { return _Layout.transform; }
	}
	
	/// <summary>
	/// Because of ExecuteInEditMode, this also runs in the editor.
	/// </summary>
	private void Awake()
	{
		_Layout.OnWidgetBound = MoBoundedWidget.CalculateWidgetBound;
	}
	
	public void Hide()
	{
		XformExtension.VisitChildren( this.Parent, WidgetToolkit.Hide );
	}
	
	public void Show( int[,] _rangeS, PlayerInfo _info = null )
	{
		if( _info == null)
		{
			XformExtension.VisitChildren( this.Parent, _rangeS, WidgetToolkit.Show );
		}
		else
		{
			// Activates each widget in the ranges and sends it a SetPlayerInfo message with the
			// player, so any component on that widget with such a method receives it.
			XformExtension.VisitChildren( this.Parent, _rangeS, new WidgetToolkit.ShowAndPlayerInfoSetter( _info ).Run );
		}
		Reposition();
	}
	
	public void Show()
	{
		XformExtension.VisitChildren( this.Parent, WidgetToolkit.Show );
		Reposition();
	}
	
	/// <summary>
	/// Visits only the layout's direct children, including inactive ones.
	/// </summary>
	public void VisitAll( System.Action<GameObject> _action )
	{
		Transform _parent = _Parent;
		for( int i = 0; i < _parent.childCount; ++i )
		{
			_action( _parent.GetChild(i).gameObject );
		}
	}
	
	public void Reposition()
	{
		// Sets the bound callback again before each layout pass.
		_Layout.OnWidgetBound = MoBoundedWidget.CalculateWidgetBound;
		_Layout.Reposition();
	}
	
	protected static class WidgetToolkit 
	{
		public static void Show( Transform _widget )
		{
			_widget.gameObject.SetActive( true );
		}
		
		public static void Hide( Transform _widget )
		{
			_widget.gameObject.SetActive( false );
		}
		
		public struct ShowAndPlayerInfoSetter
		{
			private PlayerInfo _Info;
			
			public ShowAndPlayerInfoSetter( PlayerInfo _info )
			{
				_Info = _info;
			}
			public void Run( Transform _widget )
			{
				_widget.gameObject.SetActive( true );
				_widget.SendMessage( "SetPlayerInfo", _Info );
			}
		}
	}
}
