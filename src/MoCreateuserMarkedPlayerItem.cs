/*
 * Fills one slot of the revealed squad with a player's photo, last name, stat sum and preferred
 * role.
 */
using UnityEngine;

public class MoCreateuserMarkedPlayerItem : MonoBehaviour
{
    public int nPlayerID;
    public UITexture    texturePhoto;
    public UISprite     spriteFrame;
    public UILabel      labelName;
    public UILabel      labelScore;
    public UIRole         rolePrefer;

    public void SetData(int nID)
    {
        nPlayerID = nID;

        // The ID must resolve to a player, since its fields are read without a null check.
        TFPlayer player = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(nPlayerID);
        texturePhoto.gameObject.SetActive(false);
        LargePlayerPhotoUi.Build(texturePhoto, player.caConstAttr.nPlayerID);
        labelName.text = player.caConstAttr.sLastName;
        // Concatenating with an empty string turns the integer sum into its decimal text.
        labelScore.text = string.Empty + player.caVarAttr.GetStatSum();
        rolePrefer.Set((Position)player.caConstAttr.nPreferPosition1);
    }

    void OnClick()
    {
    }
}
