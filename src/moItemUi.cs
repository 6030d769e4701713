/*
 * Turns item ids or icon names into texture paths and loads them into UITextures through the
 * DlcTextureUiBase helpers, with a fixed resource texture as the fallback. GetUri maps four
 * negative ids to built-in icons and any other id to the icon file named in the shop's item info.
 * It returns "mobile/item/<name>.png", or an empty string when no name is found. The static Build
 * overloads reset the UV rect before loading, and the instance overrides pass the same lookup to
 * the base class.
 */
using UnityEngine;

public class MoItemUi : DlcTextureUiBase
{
    /// <summary>
    /// These ids are matched first in GetUri, and any other id is looked up through ShopManager.
    /// </summary>
    public const int ITEM_ID_CASH = -1000;
    public const int ITEM_ID_POINT = -2000;
    public const int ITEM_ID_FP = -3000;
    public const int ITEM_ID_EXP = -4000;

    protected override string _GetUri(int _id)
    {
        return GetUri(_id);
    }

    protected override Texture _GetdefaultTexture()
    {
        return GetDefaultTexture();
    }

    public static void Build(UITexture uiTexture, string iconName)
    {
        // A UV rect from 0 to 1 shows the whole image, whatever rect the texture had before.
        uiTexture.uvRect = new Rect(0, 0, 1, 1);
        // The name is inserted as given, so "i_c_l" becomes "mobile/item/i_c_l.png". Unlike
        // GetUri, an empty name still produces a path.
        DlcTextureUiBase._BuildDlcUi(uiTexture, string.Format("mobile/item/{0}.png", iconName)
            , GetDefaultTexture(), null);
    }

	public static void Build(UITexture uiTexture, int id)
	{
		uiTexture.uvRect = new Rect(0, 0, 1, 1);
		DlcTextureUiBase._BuildDlcUi(uiTexture, GetUri(id)
			, GetDefaultTexture(), null);
	}

    public static void Build(UITexture uiTexture, string iconName, System.Action<bool> _onLoadCallback)
    {
        uiTexture.uvRect = new Rect(0, 0, 1, 1);
		DlcTextureUiBase._BuildDlcUi(uiTexture, string.Format("mobile/item/{0}.png", iconName)
            , GetDefaultTexture(), _onLoadCallback);
    }


	public static string GetUri(int id)
	{
		ItemInfo itemInfo = null;
		string spriteName = string.Empty;

		switch (id)
            {
                case ITEM_ID_CASH:
                    spriteName = "i_c_l";
                    break;
                case ITEM_ID_EXP:
                    spriteName = "i_exp_l";
                    break;
                case ITEM_ID_FP:
                    spriteName = "i_fp_l";
                    break;
                case ITEM_ID_POINT:
                    spriteName = "i_p_l";
                    break;
                default:
			// An id the shop does not know leaves spriteName empty.
			itemInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(id);
                    if (itemInfo!=null)
                    {
                        spriteName = itemInfo.sIconFileName;
                    }
                    break;
            }
		// For example, id -1000 gives "mobile/item/i_c_l.png", while an id with no icon name gives
		// an empty string.
		if (spriteName == string.Empty)
		    return string.Empty;
		
		return string.Format("mobile/item/{0}.png", spriteName);
	}

    public static Texture GetDefaultTexture()
    {
        // Resources.Load returns null when the asset is missing or not a Texture, and the as cast
        // keeps that null.
        return Resources.Load("mobile/item/point1") as Texture;
    }
}
