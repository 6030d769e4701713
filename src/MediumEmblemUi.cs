/*
 * Loads a medium emblem texture from DLC by id, using the same emblem file as the large emblem,
 * with the emblem/emblem1 texture from Resources as default.
 */
using UnityEngine;

public class MediumEmblemUi : DlcTextureUiBase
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
		// Unlike the large and small emblem builders, this leaves the UV rect as the UITexture
		// already has it.
		return _BuildDlcUi(uiTexture, GetUri(id), GetDefaultTexture(), onLoadCallback);			
	}

	public static void Destroy(UITexture uiTextue)
	{
		_DestroyDlcUi(uiTextue, GetDefaultTexture());
	}

	public static string GetUri(int id)
	{
		string name = Singleton<ShopManager>.UniqueInstance.GetJerseyIconName(ShopUIController.E_TAB_TYPE_DETAIL.EMBLEM, id);
		return string.Format("mobile/emblem/emblem{0}.png", name);
	}

	public static Texture GetDefaultTexture()
	{
		return Resources.Load("emblem/emblem1") as Texture;
	}	
}
