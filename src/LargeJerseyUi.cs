/*
 * Loads a large jersey texture from DLC by id, using the shop's jersey-tab icon name, crops it to
 * a centered region, and falls back to the jersey1 texture from Resources.
 */
using UnityEngine;

public class LargeJerseyUi : DlcTextureUiBase
{
	private const float width = 301f;
	private const float height = 326f;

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
		// 150.5 and 163 are half of width and height, taken as fractions of a 256-texel side.
		const float u = 150.5f / 256f;
		const float v = 163f / 256f;

		// The offsets center the crop: u ≈ 0.588 gives x ≈ (1 - 0.588) / 2 ≈ 0.206, and v ≈ 0.637
		// gives y ≈ 0.182.
		uiTexture.uvRect = new Rect( (1f-u)/2f, (1f-v)/2f, u, v );
	}

	public static void Destroy(UITexture uiTextue)
	{
		_DestroyDlcUi(uiTextue, GetDefaultTexture());
	}

	public static string GetUri(int id)
	{
		string name = Singleton<ShopManager>.UniqueInstance.GetJerseyIconName(ShopUIController.E_TAB_TYPE_DETAIL.JERSEY, id);
		return string.Format("mobile/jersey/jersey{0}.png", name);
	}

	public static Texture GetDefaultTexture()
	{
		return Resources.Load("mobile/jersey/jersey1") as Texture;
	}	
}
