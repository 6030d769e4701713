/*
 * Formats a Color as an uppercase #RRGGBB string with alpha dropped and each channel scaled by
 * 255.
 */
using UnityEngine;

public static class ColorExtension
{
	public static string ToHexString(this Color _color)
	{
		return string.Format("#{0:X2}{1:X2}{2:X2}",
			(byte)(_color.r * 255f),
			(byte)(_color.g * 255f),
			(byte)(_color.b * 255f));
	}
}
