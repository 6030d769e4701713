/*
 * Fills the player-information panel from a PlayerInfo in UpdateUI: name, level, role, nationality
 * and flag, body data, foot, age, contract price, stat total, height popup, photo and reset
 * button. Awake hides the photo texture, and the end of UpdateUI passes it to
 * LargePlayerPhotoUi.Build.
 */
using UnityEngine;
using NetworkModule;

public class PlayerInformation_PlayerInformationController : MonoBehaviour 
{
    public PlayerInfo pInfo;

    public UITexture texturePhoto;

    public UILabel labelName;
    public UILabel labelLevel;
    public UIRole rolePrefer;

    public UISprite spriteNationalFlag;
    public UILabel labelNationalName;
    public UILabel labelHeight;
    public UILabel labelWeight;
    public UILabel labelBodyType;
    public FootSetter footSetter;
    public UILabel labelAge;
    public UILabel labelContractPrice;
    public UILabel labelTotalScore;

    public PlayerInformation_HeightPopupSetter objectHeightPopup;

    public ButtonResetAttributePoint resetAttributePoint;

	// Use this for initialization
    void Awake()
    {
        texturePhoto.gameObject.SetActive(false);
    }
    void Update()
    {
    }

    public void UpdateUI( PlayerInfo playerInfo)
    {
        pInfo = playerInfo;

        string szName = pInfo.caConstAttr.sFirstName + " " + pInfo.caConstAttr.sLastName;

        // The name is passed by reference with a limit of 22, so it may come back changed before
        // it is shown.
        UtilObject.UniqueInstance.CheckNameLength(ref szName, 22);

        labelName.text = szName;

        int nTotalScore = pInfo.caVarAttr.GetStatSum();

        labelLevel.text = pInfo.GetPlayerLevel() + string.Empty;
        rolePrefer.Set((Position)pInfo.caConstAttr.nPreferPosition1);

        TFCountry National = Singleton<TFPermanentData>.UniqueInstance.GetCountry(pInfo.caConstAttr.nNationality);
        labelNationalName.text = National.sCountryName;

        spriteNationalFlag.spriteName = pInfo.caConstAttr.nNationality + string.Empty;
        // 스프라이트 크기와 폰트 위치 계산해서 재배치
        Vector2 fontSize = labelNationalName.relativeSize;
        // The label's width is its relative size times its local x scale. The flag goes 18 units
        // further left than that width, 1 unit up and at z −3. With relativeSize.x 4 and scale 20
        // the width is 80, so a label at x 100 puts the flag at x 2.
        float fFontLossyScaleX = labelNationalName.transform.localScale.x;
        float fFontSizeX = fontSize.x * fFontLossyScaleX;

        Vector3 pos = labelNationalName.transform.localPosition;
        pos.x -= (fFontSizeX + 18);
        pos.y += 1;
        pos.z = -3;
        spriteNationalFlag.transform.localPosition = pos;

        labelHeight.text = pInfo.caConstAttr.nHeight + "cm";
        labelWeight.text = pInfo.caConstAttr.nWeight + "kg";
        labelBodyType.text = pInfo.GetBodyTypeString();

        if (footSetter != null)
        {
            footSetter.SetFootData(pInfo.caConstAttr.nPreferredFoot);
        }
        else
        {
            F1Logger.Logger.LogWarning("FootSetter is Null!");
        }

        labelAge.text = pInfo.caConstAttr.Age + string.Empty;

        int wp, nMonth, nWeek;
        // The price shown is for the 30 contract type; the three out values are filled only
        // because the call requires them.
        labelContractPrice.text = pInfo.GetContractPrice(Constant.CONTRACT_TYPE.CONTRACT_TYPE_30,out wp,out nMonth,out nWeek) + string.Empty;
        labelTotalScore.text = nTotalScore + string.Empty;

        objectHeightPopup.UpdateUI(pInfo);

        LargePlayerPhotoUi.Build(texturePhoto, pInfo.caConstAttr.nPlayerID, null);
        resetAttributePoint.Set(pInfo);

    }
}
