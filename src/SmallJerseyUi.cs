/*
 * Loads a small jersey texture from DLC by id, from the jersey-tab icon name with a _s suffix,
 * crops it to the centered 143 by 155 part of a 256-texel texture, and defaults to a blank
 * Resources texture.
 */
using UnityEngine;

public class SmallJerseyUi : DlcTextureUiBase
{
	private const float width = 143f;
	private const float height = 155f;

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
		const float u = 143f / 256f;
		const float v = 155f / 256f;
		// Worked numbers: u ≈ 0.559 gives x ≈ 0.221, and v ≈ 0.605 gives y ≈ 0.197, so the crop
		// sits in the middle.
		uiTexture.uvRect = new Rect( (1f-u)/2f, (1f-v)/2f, u, v );
	}

	public static void Destroy(UITexture uiTextue)
	{
		_DestroyDlcUi(uiTextue, GetDefaultTexture());
	}

	public static string GetUri(int id)
	{
		string name = Singleton<ShopManager>.UniqueInstance.GetJerseyIconName(ShopUIController.E_TAB_TYPE_DETAIL.JERSEY, id);
		return string.Format("mobile/jersey/jersey{0}_s.png", name);
	}

	public static Texture GetDefaultTexture()
	{
		return Resources.Load("blank") as Texture;
	}	
}
