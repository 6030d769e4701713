/*
 * Loads a large emblem texture from DLC by id, taking the file name from the shop's emblem-tab
 * icon name and falling back to the emblem1 texture from Resources.
 */
using UnityEngine;

public class LargeEmblemUi : DlcTextureUiBase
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
		// Shows the whole texture, so a crop set earlier on this UITexture does not carry over.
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
		// For example, icon name "3" gives "mobile/emblem/emblem3.png".
		return string.Format("mobile/emblem/emblem{0}.png", name);
	}

	public static Texture GetDefaultTexture()
	{
		return Resources.Load("mobile/emblem/emblem1") as Texture;
	}	
}
