using UnityEngine;
using System.Collections;

public class ResizableTooltip : MonoBehaviour
{
	[SerializeField] private UISprite		textBg;
	[SerializeField] private UILabel		text;
	public Vector2							textBorder;
	[SerializeField] private UISprite		arrow;
	[SerializeField] private float			extrusionOfArrow;
	[SerializeField] private bool			isFloating = true;
	public float							leftBoundary = float.NegativeInfinity;
	public float							rightBoundary = float.PositiveInfinity;
	public bool								fadeout = false;
	public Vector3							fadeoutOffset = Vector3.zero;
	
	private Vector3							anchorBase;
	private Vector3							anchor;
	

	public UILabel Text
	{
		get
		{
			return text;
		}
	}

	public static ResizableTooltip Create( string name )
	{
		string resourceName = "Prefabs/M_ResizableTooltip";
		GameObject tooltipResource = Resources.Load( resourceName ) as GameObject;
		if ( tooltipResource == null )
		{
			return null;
		}

		GameObject tooltipInstance = Instantiate( tooltipResource ) as GameObject;
		if ( tooltipInstance == null )
		{
			return null;
		}

		if ( !string.IsNullOrEmpty( name ) )
			tooltipInstance.name = name;

		return tooltipInstance.GetComponent<ResizableTooltip>();
	}

	public ResizableTooltip IsFloating( bool isFloating )
	{
		this.isFloating = isFloating;
		return this;
	}

	public ResizableTooltip Anchor( Vector3 aAnchor )
	{
		anchorBase = aAnchor;
		return this;
	}

	public void Show(string message)
	{
		_ResetXform();
		_ResetAnimation();
		gameObject.SetActive(true);
		
		text.text = message;
		Bounds textBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, text.transform);
		Vector3 textCenter = textBounds.center;
		text.transform.localPosition = new Vector3(-textCenter.x, -textCenter.y, -5f);
		
		Vector3 textBgHalfSize = textBounds.extents;
		textBgHalfSize.x = Mathf.Round(textBgHalfSize.x) + textBorder.x;
		textBgHalfSize.y = Mathf.Round(textBgHalfSize.y) + textBorder.y;
		textBg.transform.localScale = new Vector3(textBgHalfSize.x * 2f, textBgHalfSize.y * 2f, 1f);
		
		_ArrangeRoot(textBgHalfSize.y);
		_AdjustText(textBgHalfSize.x);

		if (fadeout)
			StartCoroutine("_FadeOut");
	}
			
	public void Hide()
	{
		_ResetXform();
		_ResetAnimation();	
		gameObject.SetActive(false);
	}

	public void ShowWithStringId( int stringId )
	{
		Show( StringTable.Get( stringId ) );
	}

	private void _ResetXform()
	{
		transform.localPosition = Vector3.zero;
		text.transform.localPosition = Vector3.zero;
		textBg.transform.localPosition = Vector3.zero;
		arrow.transform.localPosition = Vector3.zero;
	}

	private void _ResetAnimation()
	{
		StopCoroutine("_FadeOut");
		gameObject.GetComponent<UIPanel>().alpha = 1f;
	}

	private void _ArrangeRoot(float textBgHalfHeight)
	{
		float halfArrowHeight = arrow.transform.localScale.y - extrusionOfArrow;
		float arrowYPos = -(textBgHalfHeight - halfArrowHeight);
		Debug.Log(arrowYPos);
		Quaternion rotation = Quaternion.identity;
		Vector3 rootOffset = Vector3.zero;
		rootOffset.y += textBgHalfHeight + extrusionOfArrow;
		
		if (!isFloating)
		{
			arrowYPos = -arrowYPos;
			rootOffset = -rootOffset;
			rotation = Quaternion.AngleAxis(180f, new Vector3(0, 0, 1));
		}
		
		Transform arrowTransform = arrow.transform;
		arrowTransform.SetLocalPositionY(arrowYPos);
		arrowTransform.localRotation = rotation;
		
		anchor = anchorBase + rootOffset;
		transform.localPosition = anchor;
	}

	private void _AdjustText(float textBgHalfWidth)
	{
		float adjustX = 0f;
		uint itemCount = 0;
		
		float leftX = anchor.x - textBgHalfWidth;
		if (leftX < leftBoundary - float.Epsilon)
		{
			adjustX += leftBoundary - leftX;
			itemCount++;
		}
		
		float rightX = anchor.x + textBgHalfWidth;
		if (rightX > rightBoundary + float.Epsilon)
		{
			adjustX += rightBoundary - rightX;
			itemCount++;
		}
		
		if (itemCount == 0)
			return;
		
		Debug.Log(adjustX);
		Vector3 adjustOffset = new Vector3(adjustX / itemCount, 0, 0);
		Transform backgroundTransform = textBg.transform;
		backgroundTransform.MoveLocalPostion(adjustOffset);
		backgroundTransform.localRotation = isFloating ? Quaternion.identity : Quaternion.AngleAxis(180f, new Vector3(0, 0, 1));
		text.transform.MoveLocalPostion( adjustOffset );
	}
	
	private IEnumerator _FadeOut()
	{
		Vector3 OriginalPos = anchor;
		Vector3 targetPos = anchor;
		targetPos += isFloating ? fadeoutOffset : -fadeoutOffset;
		TweenAlpha.Begin(gameObject, 0f, 1f);
		TweenPosition.Begin(gameObject, 0f, OriginalPos);
		yield return new WaitForSeconds(0.5f);
		for(int j = 0; j < 2; j++)
		{
			for(int i = 0 ; i < 2 ; i++)
			{
				TweenPosition.Begin(gameObject, 0.15f, targetPos);
				yield return new WaitForSeconds(0.15f);
				TweenPosition.Begin(gameObject, 0.15f, OriginalPos);
				yield return new WaitForSeconds(0.15f);
			}
			yield return new WaitForSeconds(0.2f);
		}
		yield return new WaitForSeconds(1.5f);
		TweenAlpha.Begin(gameObject, 0.5f, 0f);
		gameObject.SetActive(false);
	}

#if UNITY_EDITOR
	[ContextMenu( "TEST" )]
	void _TEST()
	{
		this.Anchor( Vector3.zero ).Show( text.text );
	}
#endif
}
