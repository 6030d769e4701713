/*
 * Shows a player card's photo and profile fields, then reveals them with fades once a card effect
 * ends. Awake hides the profile items except in the "CreateUser" scene, where they stay visible.
 * SetData fills every item and starts an asynchronous photo load whose callback records success.
 * EndEffect, which is called by name, shows the frame and fades in the items, enables the glow
 * effects only if the photo loaded, and passes EndEffect up to the grandparent.
 */
using UnityEngine;

public class PlayerCardPopupPlayerInfo : MonoBehaviour
{
    [SerializeField] private GameObject objectCommonEffect;
    [SerializeField] private GameObject objectGoodEffect;
    [SerializeField] private UITexture texturePhoto;
    [SerializeField] private GameObject objectPhotoFrame;

    /// <summary>
    /// Indexed by E_INFO_TYPE, so the inspector order must match the enum order exactly. NUM is the
    /// count and has no slot of its own.
    /// </summary>
    [SerializeField] private GameObject[] objectInfos;
    enum E_INFO_TYPE
    {
        ROLE,
        NATION,
        FLAG,
        HEIGHT,
        WEIGHT,
        FOOT_SPRITE,
        FOOT_LABEL,
        AGE,
        NAME,
        NUM,
    }

    /// <summary>
    /// True only while the loaded scene is named "CreateUser". That scene skips the
    /// hidden-then-revealed sequence.
    /// </summary>
    bool fIsCreateUser;
    /// <summary>
    /// Set by the photo load callback and read later by EndEffect to decide whether the glow
    /// effects appear.
    /// </summary>
    bool fSuccess;
    void Awake()
    {
        fIsCreateUser = Application.loadedLevelName == "CreateUser";
        if (!fIsCreateUser)
        {
            for (int i = 0; i < objectInfos.Length; i++)
            {
                objectInfos[i].SetActive(false);
            }
        }
    }

    public void SetData(TFPlayer _player)
    {
        // Computed again here so the flag is right even if SetData runs before Awake has executed.
        fIsCreateUser = Application.loadedLevelName == "CreateUser";
        if (!fIsCreateUser)
            MonoSingleton<SoundManager>.UniqueInstance.PlayEffect(Sound.E_AUDIOCLIP_TYPE.SFX_Player_Card01);

        // The effects and the photo are hidden first, so a reused card does not keep showing the
        // previous player's state.
        objectCommonEffect.SetActive(false);
        objectGoodEffect.SetActive(false);
        texturePhoto.gameObject.SetActive(false);
        // The photo loads asynchronously, and OnLoadPlayerPhoto receives the result.
        LargePlayerPhotoUi.Build(texturePhoto, _player.caConstAttr.nPlayerID, OnLoadPlayerPhoto);
        objectInfos[(int)E_INFO_TYPE.NAME].GetComponent<UILabel>().text = Util.GetPlayerFullName(_player.caConstAttr.nPlayerID);
        objectInfos[(int)E_INFO_TYPE.ROLE].GetComponent<UIRole>().Set((Position)_player.caConstAttr.nPreferPosition1);
        objectInfos[(int)E_INFO_TYPE.FLAG].GetComponent<FlagUi>().id = _player.caConstAttr.nNationality;
        TFCountry country = Singleton<TFPermanentData>.UniqueInstance.GetCountry(_player.caConstAttr.nNationality);
        objectInfos[(int)E_INFO_TYPE.NATION].GetComponent<UILabel>().text = country.sCountryName;
        objectInfos[(int)E_INFO_TYPE.HEIGHT].GetComponent<UILabel>().text = string.Format("{0:N0}cm", _player.caConstAttr.nHeight);
        objectInfos[(int)E_INFO_TYPE.WEIGHT].GetComponent<UILabel>().text = string.Format("{0:N0}kg", _player.caConstAttr.nWeight);
        // EITHER gets its own sprite. Left and right share one sprite that is mirrored for left.
        if (_player.caConstAttr.nPreferredFoot == Foot.EITHER)
        {
            objectInfos[(int)E_INFO_TYPE.FOOT_SPRITE].GetComponent<UISprite>().spriteName = "i_foot1";
            objectInfos[(int)E_INFO_TYPE.FOOT_LABEL].GetComponent<UILabel>().stringId = 300008;
        }
        else
        {
			objectInfos[(int)E_INFO_TYPE.FOOT_SPRITE].GetComponent<UISprite>().spriteName = "i_foot";
            if (_player.caConstAttr.nPreferredFoot == Foot.LEFT)
            {
                // A 180° turn around the Y axis mirrors the foot sprite for a left-footed player.
                objectInfos[(int)E_INFO_TYPE.FOOT_SPRITE].transform.localRotation = Quaternion.Euler(0, 180, 0);
                objectInfos[(int)E_INFO_TYPE.FOOT_LABEL].GetComponent<UILabel>().stringId = 300009;
            }
            else
            {
                // The rotation must be reset here, or a left-footed player shown earlier would
                // leave the sprite mirrored.
                objectInfos[(int)E_INFO_TYPE.FOOT_SPRITE].transform.localRotation = Quaternion.identity;
                objectInfos[(int)E_INFO_TYPE.FOOT_LABEL].GetComponent<UILabel>().stringId = 300010;
            }
        }
        objectInfos[(int)E_INFO_TYPE.AGE].GetComponent<UILabel>().text = _player.caConstAttr.Age.ToString();
    }

    void OnLoadPlayerPhoto(bool success)
    {
        fSuccess = success;
        // In CreateUser no EndEffect reveal takes place, so the frame is shown as soon as the
        // photo finishes loading.
        if (fIsCreateUser)
        {
            objectPhotoFrame.SetActive(true);
        }
    }

    void EndEffect()
    {
        objectPhotoFrame.SetActive(true);
        // A zero-length tween snaps alpha to 0 first, so the 2-second tween after it always fades
        // up from fully transparent.
        TweenAlpha.Begin(objectPhotoFrame, 0f, 0f);
        TweenAlpha.Begin(objectPhotoFrame, 2f, 1f);
        // Both effects appear only when the photo loaded successfully.
        objectCommonEffect.SetActive(fSuccess);
        objectGoodEffect.SetActive(fSuccess);

        for (int i = 0; i < objectInfos.Length; i++)
        {
            objectInfos[i].SetActive(true);
            objectInfos[i].TweenAlphaBegin(0f, 0f);
            // Each item snaps to transparent and then fades in. The time grows 0.05 per index: 0.5
            // for index 0 and 0.95 for index 9.
            objectInfos[i].TweenAlphaBegin(0.5f + i * 0.05f, 1f);
        }

        // Passes the end-of-effect signal two levels up the hierarchy so the owning popup can
        // continue.
        transform.parent.parent.SendMessage("EndEffect");
    }
}
