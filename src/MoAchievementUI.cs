using UnityEngine;

public class MoAchievementUI : DlcTextureUiBase
{
	private const float width	= 156f;
	private const float height	= 156f;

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
		return string.Format("mobile/achievements/achievements{0}.png", id);
	}
	
	public static Texture GetDefaultTexture()
	{
		return null;
	}
	
	private static void _SetUVRect(UITexture uiTexture)
	{
		const float u = 156f / 256f;
		const float v = 156f / 256f;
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
#endif
}
