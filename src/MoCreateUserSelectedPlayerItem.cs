/*
 * Fills one role slot of the chosen-star summary: SetInitInfo shows the role title, and SetPlayer
 * later replaces it with the player's photo and full name.
 */
using UnityEngine;

public class MoCreateUserSelectedPlayerItem : MonoBehaviour
{
    public UITexture    texturePhoto;
    public UILabel      labelName;

    public void SetInitInfo(Constant.ECREATE_USER_PLAYER_TYPE eType)
    {
        // Role values other than the three listed leave the label text as it was.
        switch (eType)
        {
            case Constant.ECREATE_USER_PLAYER_TYPE.ATTACKER:
                labelName.text = "Striker";
                break;
            case Constant.ECREATE_USER_PLAYER_TYPE.MIDFIELDER:
                labelName.text = "Midfielder";
                break;
            case Constant.ECREATE_USER_PLAYER_TYPE.DEFENDER:
                labelName.text = "Defender";
                break;
        }
    }

    public void SetPlayer(int _nPlayerId)
    {
        TFPlayer player = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(_nPlayerId);
                
        // An unknown ID leaves the slot unchanged. The photo texture is deactivated first and then
        // handed to LargePlayerPhotoUi.Build, and the name is cut with "..." to fit the label.
        if (player != null)
        {
            texturePhoto.gameObject.SetActive(false);
            LargePlayerPhotoUi.Build(texturePhoto, player.caConstAttr.nPlayerID);
            Util.ShortenLabelText(labelName, Util.GetPlayerFullName(player.caConstAttr.nPlayerID), "...");
        }
    }
}
