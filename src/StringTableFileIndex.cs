/// <summary>
/// String ids grouped by the string file they come from. such5_squadText_txt.ECommon holds the
/// squad list dividers, the same ids SquadPlayer_UI_Controller passes as numbers.
/// </summary>
public static class StringTableFileIndex
{
	public static class such5_squadText_txt
	{
		public enum ECommon
		{
			SQUADDEFAULT = 30048,
			SQUADRESERVE = 30049,
		}
	}
}
