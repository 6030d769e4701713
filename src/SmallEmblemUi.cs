/*
 * Loads a small emblem texture from DLC by id, from the emblem-tab icon name with a _s suffix,
 * with a blank texture from Resources as default.
 */
using UnityEngine;

public class SmallEmblemUi : DlcTextureUiBase
{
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
		// Resets to the full texture so a crop left on this UITexture does not apply.
		uiTexture.uvRect = new Rect(0, 0, 1, 1);
		return _BuildDlcUi(uiTexture, GetUri(id), GetDefaultTexture(), onLoadCallback);			
	}

	public static void Destroy(UITexture uiTextue)
	{
		_DestroyDlcUi(uiTextue, GetDefaultTexture());
	}
	
	public static string GetUri(int id)
	{
		string name = Singleton<ShopManager>.UniqueInstance.GetJerseyIconName(ShopUIController.E_TAB_TYPE_DETAIL.EMBLEM, id);
		// For example, icon name "3" gives "mobile/emblem/emblem3_s.png".
		return string.Format("mobile/emblem/emblem{0}_s.png", name);
	}

	public static Texture GetDefaultTexture()
	{
		return Resources.Load("blank") as Texture;
	}
	
}
