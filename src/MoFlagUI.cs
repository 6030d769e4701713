using UnityEngine;

public class MoFlagUi : DlcTextureUiBase
{
	private const float width	= 62f;
	private const float height	= 42f;
	
	protected override string _GetUri(int _id)
	{
		return GetUri(_id);
	}
	
	protected override Texture _GetdefaultTexture()
	{
		return GetDefaultTexture();
	}
	
	public static IDlcRequest Build(UITexture uiTexture, int id, System.Action<bool> onLoadCallback = null)
	{
		_SetUVRect(uiTexture);
		return _BuildDlcUi(uiTexture, GetUri(id), GetDefaultTexture(), onLoadCallback);			
	}
	
	public static IDlcRequest BuildIgnoringUv(UITexture uiTexture, int id, System.Action<bool> onLoadCallback = null)
	{
		return _BuildDlcUi(uiTexture, GetUri(id), GetDefaultTexture(), onLoadCallback);			
	}
	
	public static void Destroy(UITexture uiTextue)
	{
		_DestroyDlcUi(uiTextue, GetDefaultTexture());
	}
	
	public static string GetUri(int id)
	{
		return string.Format("mobile/flag/{0}.png", id);
	}
	
	public static Texture GetDefaultTexture()
	{
		return Resources.Load("blank") as Texture;
	}
	
	private static void _SetUVRect(UITexture uiTexture)
	{
		const float u = 62f / 64f;
		const float v = 42f / 64f;
		uiTexture.uvRect = new Rect( ( 1f - u ) / 2f, ( 1f - v ) / 2f, u, v );
	}

#if UNITY_EDITOR
	[ContextMenu( "Refit" )]
	public void _Refit()
	{
		transform.localScale = new Vector3( width, height, 1f );			
		_uiTexture = gameObject.GetComponent<UITexture>();
		if (_uiTexture == null) _uiTexture = gameObject.AddComponent<UITexture>();
		_SetUVRect( _uiTexture );
	}

	[ContextMenu( "FitToWidth" )]
	public void _FitToWidth()
	{
		float width = transform.localScale.x;
		float height = width / MoFlagUi.width * MoFlagUi.height;
		transform.localScale = new Vector3( width, height, 1f );			
		_uiTexture = gameObject.GetComponent<UITexture>();
		if (_uiTexture == null) _uiTexture = gameObject.AddComponent<UITexture>();
		_SetUVRect( _uiTexture );
	}
#endif
}
