/*
 * Shows a sponsor logo through the DLC texture base, using a path built from the id and a bundled
 * default texture, and crops it with a centred UV rect. The static Build applies the crop, then
 * hands the path and default to _BuildDlcUi. The context-menu helpers resize the object to the 175
 * by 121 ratio and reapply the crop.
 */
using UnityEngine;

public class MoSponsorUi : DlcTextureUiBase
{
	const float width = 175.0f;
	const float height = 121.0f;
	
	protected override string _GetUri(int _id)
	{
		return MoSponsorUi.GetUri(_id);
	}

	protected override	Texture _GetdefaultTexture()
	{
		return MoSponsorUi.GetDefaultTexture();
	}
	
	public static void Build(UITexture uiTexture, int id)
	{
		_SetUVRect(uiTexture);
		_BuildDlcUi(uiTexture, GetUri(id), GetDefaultTexture(), null);
	}

	static void _SetUVRect(UITexture uiTexture)
	{
		// The rect keeps the middle part of the texture with equal margins, e.g. horizontally (1 -
		// 0.68359375) / 2 = 0.158203125 on each side.
		float uvWidth = 0.68359375f;
		float uvHeight = 0.47265625f;

		uiTexture.uvRect = new Rect((1.0f - uvWidth) / 2.0f,
		                            (1.0f - uvHeight) / 2.0f,
		                            uvWidth, uvHeight);
	}
	
	[ContextMenu("Refit")]
	public void _Refit()
	{
		base.transform.localScale = new Vector3 (width, height, 1.0f);
		_uiTexture = base.gameObject.GetComponent <UITexture> ();
		if (_uiTexture == null) _uiTexture = base.gameObject.AddComponent<UITexture> ();
		
		_SetUVRect (_uiTexture);
	}
	
	[ContextMenu("FitToWidth")]
	public void _FitToWidth()
	{
		float w = base.transform.localScale.x;
		float h = (w / width) * height;
		
		base.transform.localScale = new Vector3 (w, h, 1.0f);
		_uiTexture = base.gameObject.GetComponent <UITexture> ();
		if (_uiTexture == null) _uiTexture = base.gameObject.AddComponent<UITexture> ();
		
		_SetUVRect (_uiTexture);
	}

	public static string GetUri(int id)
	{
		return string.Format ("mobile/sponsor_logo/sponsor_{0}.png", id);
	}

	public static Texture GetDefaultTexture()
	{
		return Resources.Load("mobile/sponsor_logo/sponsor_1001") as Texture;
	}
}
