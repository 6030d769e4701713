/*
 * Holds the text, colour, scale and position for one tooltip label, defaulting to white, scale
 * 13x13 and z -1. The constructor that takes only position and text keeps the default colour and
 * scale.
 */
using UnityEngine;

public class TooltipLabel
{
	public string TooltipStrLabel;

	public Color TooltipColorLabel = new Color(1f, 1f, 1f, 1f);

	public Vector3 TooltipVecScaleLabel = new Vector3(13f, 13f, 1f);

	public Vector3 TooltipVecPosLabel = new Vector3(0f, 0f, -1f);

	public TooltipLabel()
	{
	}

	public TooltipLabel(Vector3 vScale, Vector3 vPos, Color colorLabel, string strString)
	{
		this.TooltipVecScaleLabel = vScale;
		this.TooltipVecPosLabel = vPos;
		this.TooltipColorLabel = colorLabel;
		this.TooltipStrLabel = strString;
	}

	public TooltipLabel(Vector3 vPos, string strString)
	{
		this.TooltipVecPosLabel = vPos;
		this.TooltipStrLabel = strString;
	}
}
