/*
 * Fills a player card's info panel from a TFPlayer. SetData plays a sound and starts loading the
 * photo and flag through callbacks. It also writes the name, role, nation, height, weight,
 * preferred foot and age into the objectInfos slots. Awake hides those slots until EndEffect,
 * which is called by name. EndEffect shows the glow effects only if the photo loaded, fades the
 * slots in one after another and passes EndEffect up to the grandparent.
 */
using UnityEngine;

public class MoPlayerCardPopupPlayerInfo : MonoBehaviour
{
    [SerializeField]
    private GameObject objectCommonEffect;

    [SerializeField]
    private GameObject objectGoodEffect;

    [SerializeField]
    private UITexture texturePhoto;

    [SerializeField]
    private GameObject objectFlagFrame;

    /// <summary>
    /// Indexed by E_INFO_TYPE, so the order in the Inspector must match the enum; NUM is the slot
    /// count.
    /// </summary>
    [SerializeField]
    private GameObject[] objectInfos;

    /// <summary>
    /// Set by the photo callback and read in EndEffect. It stays false if EndEffect runs before the
    /// photo reports back.
    /// </summary>
    private bool fSuccess;

    private enum E_INFO_TYPE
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

    private void Awake()
    {
        for (int i = 0; i < objectInfos.Length; i++) {
            objectInfos[i].SetActive(false);
        }
    }

    public void SetData(TFPlayer _player)
    {
        MonoSingleton<SoundManager>.UniqueInstance.PlayEffect( Sound.E_AUDIOCLIP_TYPE.SFX_Player_Card01, false );
        
        objectCommonEffect.SetActive(false);
        objectGoodEffect.SetActive(false);

        texturePhoto.gameObject.SetActive( false );
        LargePlayerPhotoUi.Build( texturePhoto, _player.caConstAttr.nPlayerID, OnLoadPlayerPhoto );

        objectInfos[(int)E_INFO_TYPE.NAME].GetComponent<UILabel>().text = Util.GetPlayerFullName(_player.caConstAttr.nPlayerID);
		objectInfos[(int)E_INFO_TYPE.ROLE].GetComponent<UIRole>().Set((Position)_player.caConstAttr.nPreferPosition1);

        UITexture flag = objectInfos[(int)E_INFO_TYPE.FLAG].GetComponent<UITexture>();
        MoFlagUi.Build(flag, _player.caConstAttr.nNationality, OnLoadFlag);
        
        TFCountry nationInfo = Singleton<TFPermanentData>.UniqueInstance.GetCountry(_player.caConstAttr.nNationality);
        // Long country names are cut to fit the label and end with "...".
        UILabelExtension.ShortenText(objectInfos[(int)E_INFO_TYPE.NATION].GetComponent<UILabel>(),
                                     nationInfo.sCountryName, "...");

        // N0 prints a whole number with group separators, for example 183 becomes "183cm".
        objectInfos[(int)E_INFO_TYPE.HEIGHT].GetComponent<UILabel>().text = string.Format("{0:N0}cm", _player.caConstAttr.nHeight);
        objectInfos[(int)E_INFO_TYPE.WEIGHT].GetComponent<UILabel>().text = string.Format("{0:N0}kg", _player.caConstAttr.nWeight);

        // Both feet use foot2. A single foot uses foot1, mirrored by a 180 degree Y turn for the
        // right foot. The left foot resets the rotation so a reused object keeps no earlier
        // mirroring.
        if (_player.caConstAttr.nPreferredFoot == Foot.EITHER) {
            objectInfos[(int)E_INFO_TYPE.FOOT_SPRITE].GetComponent<UISprite>().spriteName = "foot2";
            objectInfos[(int)E_INFO_TYPE.FOOT_LABEL].GetComponent<UILabel>().text = "Either";
        }
        else {
            objectInfos[(int)E_INFO_TYPE.FOOT_SPRITE].GetComponent<UISprite>().spriteName = "foot1";

            if (_player.caConstAttr.nPreferredFoot == Foot.RIGHT) {
                objectInfos[(int)E_INFO_TYPE.FOOT_SPRITE].transform.localRotation = Quaternion.Euler(0, 180, 0);
                objectInfos[(int)E_INFO_TYPE.FOOT_LABEL].GetComponent<UILabel>().text = "Right";
            }
            else {
                objectInfos[(int)E_INFO_TYPE.FOOT_SPRITE].transform.localRotation = Quaternion.identity;
                objectInfos[(int)E_INFO_TYPE.FOOT_LABEL].GetComponent<UILabel>().text = "Left";
            }
        }
        objectInfos[(int)E_INFO_TYPE.AGE].GetComponent<UILabel>().text = _player.caConstAttr.Age.ToString();
    }

    private void OnLoadPlayerPhoto( bool success )
    {
        fSuccess = success;
    }
    
    /// <summary>
    /// The success value is ignored; the flag frame is shown either way.
    /// </summary>
    private void OnLoadFlag( bool success )
    {
        objectFlagFrame.SetActive(true);
    }

    /// <summary>
    /// Private, so it is reached only by name, for example through SendMessage.
    /// </summary>
    private void EndEffect()
    {
        objectCommonEffect.SetActive( fSuccess );
        objectGoodEffect.SetActive( fSuccess );
        // The first call sets the frame's alpha to 1 at once, and the second fades it to 0 over
        // 1.05 seconds.
        TweenAlpha.Begin( objectFlagFrame, 0f, 1f );
        TweenAlpha.Begin( objectFlagFrame, 1.05f, 0f );

        for (int i = 0; i < objectInfos.Length; i++) {
            objectInfos[i].SetActive(true);

            // Each slot jumps to alpha 0, then fades in over a time that grows by 0.05 per slot:
            // 0.5 seconds for slot 0 and 0.9 for slot 8.
            objectInfos[i].TweenAlphaBegin(0, 0);
            objectInfos[i].TweenAlphaBegin(0.5f + i * 0.05f, 1);
        }
        
        // Passes the end of the reveal two levels up the hierarchy.
        transform.parent.parent.SendMessage("EndEffect");
    }
}
