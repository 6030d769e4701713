#define NGUI
using UnityEngine;

#if NGUI
using NguiWidgetType = UISprite;
#endif


[ExecuteInEditMode]
public class MoOverlayedWindow : MonoBehaviour 
{
	public const int titleHeight = 72;
	
	[SerializeField] private NguiWidgetType _WindowAnchoredCenter;
	[SerializeField] private UILabel _TitleLabelAnchoredCenter;
	[SerializeField] private UIButtonMessage _CloseMessage;
	// message without target setting just call closetarget's method
	public GameObject _CloseTarget;
	public string _CloseMethod;
	public bool _FitTitleToWindow;
	public float _CloseButtonOffsetToRight;
	
	public float _WindowOutGrow;
	
	[SerializeField] bool _repositionWhenEnabled = true;
	
	public string Title 
	{
		get { return _TitleLabelAnchoredCenter.text; }
		set { _TitleLabelAnchoredCenter.text = value; }
	}
	
	public UISprite Window { get { return _WindowAnchoredCenter; } }
	
	void OnEnable()
	{
		if( _repositionWhenEnabled )
			Reposition();
		
		MoPopupManager.Show( gameObject );
	}
	
	void OnDisable()
	{
		MoPopupManager.Hide( gameObject );
	}
	
	void Hide()
	{
		if( _CloseTarget == null || string.IsNullOrEmpty( _CloseMethod ) )
			return;
		
		_CloseTarget.SendMessage( _CloseMethod, SendMessageOptions.DontRequireReceiver );
	}
	
	public void Activate()
	{
		if( gameObject.activeSelf == true )
			Reposition();
		else
			gameObject.SetActive( true );
	}

	public void Reposition()
	{
		if( _FitTitleToWindow == false )
			return;

		// reposition label
		Vector3 wscale = _WindowAnchoredCenter.transform.localScale;
		float titleY = ( wscale.y - titleHeight ) * 0.5f - _WindowOutGrow;
		
		Transform titleTrans = _TitleLabelAnchoredCenter.transform;
		Vector3 titleLP = titleTrans.localPosition;
		titleLP.y = titleY + _WindowOutGrow * 0.25f + 1;
		titleTrans.localPosition = titleLP;
					
		if( _CloseMessage == null )
			return;
		
		Transform buttonTrans = _CloseMessage.transform;
		float windowWidth = wscale.x - 2f * _WindowOutGrow;
		
		Bounds bound = NGUIMath.CalculateRelativeWidgetBounds(transform, buttonTrans);
		Vector3 buttonLP = buttonTrans.localPosition;
		buttonLP.y = titleLP.y;
		buttonLP.x += windowWidth * 0.5f;
		buttonLP.x -= _CloseButtonOffsetToRight;
		buttonLP.x -= bound.max.x;
		buttonTrans.localPosition = buttonLP;
		
		_CloseMessage.target = _CloseTarget;
		_CloseMessage.functionName = _CloseMethod;
	}

	[ContextMenu("Reposition Now")]
	void RepositionNow()
	{
		Reposition();
	}
	
	[ContextMenu("Set Close Button Message")]
	void SetCloseButtonMessage()
	{
		if( _CloseMessage == null )
			return;
		
		_CloseMessage.target = _CloseTarget;
		_CloseMessage.functionName = _CloseMethod;
	}	
}
