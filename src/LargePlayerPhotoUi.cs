using UnityEngine;

public class LargePlayerPhotoUi : DlcTextureUiBase
{
	private const float width = 202f;
	private const float height = 243f;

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

	private static void _SetUVRect(UITexture uiTexture)
	{
		const float u = 202f / 256f;
		const float v = 243f / 256f;
		uiTexture.uvRect = new Rect( (1f-u)/2f, (1f-v)/2f, u, v );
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

	public static void Destroy(UITexture uiTextue)
	{
		_DestroyDlcUi(uiTextue, GetDefaultTexture());
	}	
	
	public static string GetUri(int id)
	{
		return string.Format("mobile/player/{0}.png", id);
	}

	public static Texture GetDefaultTexture()
	{
		return Resources.Load("blank") as Texture;
	}	
		
}
