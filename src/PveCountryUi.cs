/*
 * Loads a PvE tour country texture from DLC by id, named after the country's sprite name in
 * lowercase, with a blank texture from Resources as default.
 */
using UnityEngine;

public class PveCountryUi : DlcTextureUiBase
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
		// No UV rect is set, so any crop already on the UITexture stays.
		return _BuildDlcUi(uiTexture, GetUri(id), GetDefaultTexture(), onLoadCallback);			
	}

	public static void Destroy(UITexture uiTextue)
	{
		_DestroyDlcUi(uiTextue, GetDefaultTexture());
	}

	public static string GetUri( int id )
	{
		TFTourCountry country = Singleton<TFPermanentData>.UniqueInstance.GetTourCountry(id);
		// Lowercasing makes "AbC" and "abc" map to the same file, "pve_country/abc.png".
		string uri = string.Format("pve_country/{0}.png", country.sSpriteName.ToLower());
		return uri;
	}

	public static Texture GetDefaultTexture()
	{
		return Resources.Load("blank", typeof(Texture)) as Texture;
	}	
}
