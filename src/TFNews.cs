/// <summary>
/// News entry definition: icons, category, and string ids for the short, detail, advice and link
/// texts.
/// </summary>
public class TFNews
{
	public int nID;
	public int nType;
	public string sNewsIcon;
	public string sNewsBackImg;
	public byte nCategoryType;
	public string sCategoryIcon;
	public int nShortStringID;
	public int nDetailStringID;
	public int nAdviceStringID;
	public string sLinkIcon;
	public int nLinkStringID;
	public string sConversion;
	public string sSequence;
}
