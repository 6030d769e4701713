// Stand-in of the ArabicSupport library: text is returned as it is, with no glyph shaping.
namespace ArabicSupport
{
	public static class ArabicFixer
	{
		public static string Fix(string str, bool showTashkeel, bool useHinduNumbers)
		{
			return str;
		}
	}
}
