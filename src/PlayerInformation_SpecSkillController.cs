using UnityEngine;

public class PlayerInformation_SpecSkillController : MonoBehaviour
{
    public PlayerInfo pInfo;
    public GameObject pSkillOn;
    public GameObject pSkillOff;
    public PlayerInformation_SkillOnController SkillOnController;
    public PlayerInformation_SpecSkillInsertButton SkillInsertButton;

    // Use this for initialization
    void Start()
    {
    }
 
    // Update is called once per frame
    void Update()
    {
    }

    //탭을 리셋시키면서 스킬 탭을 갈시 다이얼로그UI표시후 진행
    public void OnSkillUpdate(PlayerInfo pPlayerInfo)
    {
        // The insert button gets the player even when there is no skill, so a skill can still be
        // added.
        pInfo = pPlayerInfo;
        
        SkillInsertButton.SetPlayerInfo(pInfo);

        //스킬이 있으면  
        if (pPlayerInfo.nSkillID != 0)
        {
            pSkillOn.SetActive(true);
            SkillOnController.UpdateUI(pInfo);
            pSkillOff.SetActive(false);
        }
        else//스킬이 없으면
        {
            pSkillOn.SetActive(false);
            pSkillOff.SetActive(true);
        }
    }
}
