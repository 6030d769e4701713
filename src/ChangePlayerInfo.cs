using UnityEngine;

/// <summary>
/// Panel that shows one player card, either the user's own player or a borrowed friend's star, with
/// stats, skill and photo.
/// </summary>
public class ChangePlayerInfo : MonoBehaviour
{

    public UILabel labelTitle;
    public UIRole role;
    public UILabel labelName;
    public UILabel labelAtk;
    public UILabel labelDef;
    public UILabel labelPM;
    public UILabel labelSkillLv;
    public UISprite spriteSkill;
    public UITexture playerPhoto;
    public GameObject goValue;

    public PlayerInfo selectPlayer = null;
    public int nPlayerID = 0;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// CheckLineup에서 종료시 PlayerInfo를 변경할 때 호출되는 함수
    /// 선택된 정보를 넘겨주는 함수
    /// </summary>
    /// <param name="pInfo"></param>
    public void SetChangePlayerInfo(PlayerInfo pInfo)
    {
        if (pInfo != null)
        {
            // The title and the kind of position shown must be set before the data, since role.Set
            // draws using the type chosen here.
            CheckMyInfo(true);
            SetMyPlayerData(pInfo);
            goValue.SetActive(true);

            // Only the own-player path records selectPlayer; FriendSelectBestEleven reads its
            // nPlayerSrl right after this call.
            selectPlayer = pInfo;
        }
        else
        {
            SetNonePlayerInfo();
            selectPlayer = null;
        }
    }

    /// <summary>
    /// PvE 친구초대시 친구 선수를 선택했을 때 호출되는 함수
    /// 선택된 정보를 넘겨주는 함수
    /// </summary>
    /// <param name="pInfo"></param>
    public void SetChangePlayerInfo(StarPlayerInfo pInfo)
    {

        if (pInfo != null)
        {
            CheckMyInfo(false);
            SetFriendPlayerData(pInfo);
            goValue.SetActive(true);

            // The friend path keeps only the player id; selectPlayer is left as it was.
            nPlayerID = pInfo.m_nPlayerId;
        }
        else
        {
            SetNonePlayerInfo();
        }
    }

    /// <summary>
    /// Clears the name and hides the photo and stat group; the skill icon and level keep their last
    /// values.
    /// </summary>
    private void SetNonePlayerInfo()
    {
        labelName.text = string.Empty;
        playerPhoto.gameObject.SetActive(false);
        goValue.SetActive(false);
    }

    /// <summary>
    /// 내 정보인지 아닌지에 따라 각각의 UI변경
    /// </summary>
    /// <param name="_bMyInfo"></param>
    private void CheckMyInfo(bool _bMyInfo)
    {
        if (_bMyInfo == true)
        {
            labelTitle.text = "My Player";
            role.type = UIRole.E_TYPE.POSITION;
        }
        else
        {
            labelTitle.text = "Friend Player";
            role.type = UIRole.E_TYPE.PREFER_POSITION;
        }
    }

    /// <summary>
    /// 내 PlayerInfo에 따라 UI 변경
    /// </summary>
    /// <param name="pInfo"></param>
    private void SetMyPlayerData(PlayerInfo pInfo)
    {
        role.Set(pInfo.Position);

        string strLastName = Util.GetCombineString(pInfo.caConstAttr.sFirstName, " ", pInfo.caConstAttr.sLastName);

        Util.ShortenLabelText(labelName, strLastName);

        CheckLabelColor(pInfo.caVarAttr.GetOffenseStatSum(), pInfo.caVarAttr.GetDefenseStatSum(), pInfo.caVarAttr.GetPMStatSum());

        CheckSkill(pInfo.nSkillID);

        SmallPlayerPhotoUi.Build(playerPhoto, pInfo.nPlayerID);
    }

    /// <summary>
    /// 친구의 PlayerInfo에 따라 UI 변경
    /// </summary>
    /// <param name="pInfo"></param>
    private void SetFriendPlayerData(StarPlayerInfo pInfo)
    {
        // A friend's player is shown by preferred position, matching the PREFER_POSITION type set
        // in CheckMyInfo(false).
        role.Set((Position)pInfo.tfPlayer.caConstAttr.nPreferPosition1);

        // The name comes from the permanent data table by id; an unknown id leaves the name label
        // empty.
        TFPlayer tfInfo = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(pInfo.m_nPlayerId);

        if (tfInfo != null)
        {
            string strLastName = Util.GetCombineString(tfInfo.caConstAttr.sFirstName, " ", tfInfo.caConstAttr.sLastName);

            Util.ShortenLabelText(labelName, strLastName);
        }
        else
        {
            labelName.text = string.Empty;
        }

        CheckLabelColor(pInfo.m_nAtkSum, pInfo.m_nDefSum, pInfo.m_nPMSum);

        CheckSkill((int)pInfo.m_nSkillID);

        SmallPlayerPhotoUi.Build(playerPhoto, pInfo.m_nPlayerId);
    }

    /// <summary>
    /// 능력치에 따라 List에서 설정한 색깔로 변경
    /// </summary>
    /// <param name="_nAtk"></param>
    /// <param name="_nDef"></param>
    /// <param name="_PM"></param>
    private void CheckLabelColor(int _nAtk, int _nDef, int _PM)
    {
        labelAtk.text = _nAtk.ToString();
        // The first argument selects which colour list applies; the same list is used for all
        // three stats.
        Util.SetScoreLabelColor(2, ref labelAtk, _nAtk);

        labelDef.text = _nDef.ToString();
        Util.SetScoreLabelColor(2, ref labelDef, _nDef);

        labelPM.text = _PM.ToString();
        Util.SetScoreLabelColor(2, ref labelPM, _PM);
    }

    /// <summary>
    /// 스킬 정보에 따라 UI 변경
    /// </summary>
    /// <param name="_nSkillID"></param>
    private void CheckSkill(int _nSkillID)
    {
        F1SimulationEngine.TFSkillLevel skillLevelInfo = Singleton<TFPermanentData>.UniqueInstance.GetSkillLevelInfo(_nSkillID);

        if (skillLevelInfo != null)
        {
            spriteSkill.gameObject.SetActive(true);
            labelSkillLv.gameObject.SetActive(true);
            spriteSkill.spriteName = skillLevelInfo.sIconS;
        }
        else
        {
            spriteSkill.gameObject.SetActive(false);
            labelSkillLv.gameObject.SetActive(false);
        }

        // The skill level is the last two digits of the skill id, e.g. id 1207 gives level 7.
        int nSkillLv = _nSkillID % 100;


        // The text is written even when the level label was just hidden, so it is ready if a later
        // skill is found.
        labelSkillLv.text = "Lv." + nSkillLv;
    }
}
