using UnityEngine;

public class StaticSpriteUiBase : MonoBehaviour
{
	[SerializeField] protected UISprite _uiSprite;

	protected int _id = -1;
	public int id
	{
		get
		{
			return _id;
		}

		set
		{
			if ( _id != value )
			{
				_id = value;
				_uiSprite.spriteName = _GetSpriteName( value );
			}
		}
	}

	protected virtual string _GetSpriteName(int id)
	{
		return null;
	}

	protected virtual UIAtlas _GetAtlas()
	{
		return null;
	}

	protected void Awake()
	{
		if ( _uiSprite == null )
			_uiSprite = GetComponent<UISprite>();
		if ( _uiSprite == null )
			_uiSprite = gameObject.AddComponent<UISprite>();

		if ( _uiSprite.atlas == null )
			_uiSprite.atlas = _GetAtlas();
	}

#if UNITY_EDITOR
	[ContextMenu("초기화")]
	protected void _Initialize()
	{
		_uiSprite = GetComponent<UISprite>();
		if ( _uiSprite == null )
			_uiSprite = gameObject.AddComponent<UISprite>();
		_uiSprite.atlas = _GetAtlas();
	}
#endif
}
