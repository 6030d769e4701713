using UnityEngine;

/// <summary>
/// Message carrying the serial of the player whose formation highlight is switched on or off.
/// </summary>
public class PlayerFormationClickLightMessage
{
	public long nPlayerSrl;
	public bool bOn;
}
