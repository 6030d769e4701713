using UnityEngine;

public class MoLargeSkillUi : DlcTextureUiBase
{
	private const float width = 240f;
	private const float height = 161f;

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

	public static void Destroy(UITexture uiTextue)
	{
		_DestroyDlcUi(uiTextue, GetDefaultTexture());
	}	
	
	public static string GetUri(int id)
	{
		var level = Singleton<TFPermanentData>.UniqueInstance.GetSkillLevelInfo(id);
		return string.Format("mobile/skill/{0}.png", level.sIconL);
	}

	public static Texture GetDefaultTexture()
	{
		return Resources.Load("blank") as Texture;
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

	private static void _SetUVRect(UITexture uiTexture)
	{
		const float u = 240f / 256f;
		const float v = 161f / 256f;
		uiTexture.uvRect = new Rect( ( 1f - u ) / 2f, ( 1f - v ) / 2f, u, v );
	}
}
