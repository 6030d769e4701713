/*
 * Shared helper that loads a player's large photo by player id.
 */
using UnityEngine;

public static class PlayerExpTradePlayerUI
{
	public static void SetPlayerPhoto(LargePlayerPhotoUi _photo, int _playerId)
	{
		LargePlayerPhotoUi.Build(_photo.uiTexture, _playerId, null);
	}
}
