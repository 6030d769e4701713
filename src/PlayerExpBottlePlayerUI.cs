/*
 * Loads a player's large photo into the texture of a given photo widget.
 */
using UnityEngine;

public static class PlayerExpBottlePlayerUI
{
    public static void SetPlayerPhoto(LargePlayerPhotoUi _photo, int _playerId)
    {
        LargePlayerPhotoUi.Build(_photo.uiTexture, _playerId);
    }
}
