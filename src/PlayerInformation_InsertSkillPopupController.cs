/*
 * Lists the skills a player can buy in a scrolling grid and sends the purchase request.
 * SetInsertSkillData clears the old rows, creates one row for each skill that fits the player,
 * then sorts and stacks them. A row's confirm path later reaches OnInsertSkill on this object
 * through SendMessage, which sends CI_BuySkill and hides the popup.
 */
using UnityEngine;
using System.Collections.Generic;
using F1SimulationEngine;

public class PlayerInformation_InsertSkillPopupController : MonoBehaviour
{
    public PlayerInfo pInfo;

    public UIGrid SkillListGrid;
    public UIDraggablePanel SkillDraggablePanel;
    public UIPanel skillPanel;

    // 나중에 위치 조정을 위해 추가.
    public UIScrollBar scrollbarSkill;


    bool bIsUpdate;
    /// <summary>
    /// Rows of the current list in display order after sorting; each SetInsertSkillData clears it
    /// and fills it again.
    /// </summary>
    List<PlayerInformation_InsertSkillPopupDataSetter> listTransform;
    [SerializeField]
    private GameObject skillPrefab;
    [SerializeField]
    private float skillPrefabHeight = 140f;

	// Use this for initialization
	void Awake () 
    {
        listTransform = new List<PlayerInformation_InsertSkillPopupDataSetter>();
        // The prefab can be set in the inspector, and it is loaded from Resources only when it was
        // left empty.
        if (skillPrefab == null)
        {
            skillPrefab = Resources.Load("Prefabs/PlayerInformation/PlayerInformation_InsertSkillPrefab") as GameObject;
        }
        
    }

    // Update is called once per frame
    void Update()
    {

        if (!bIsUpdate)
        {
            return;
        }

        listTransform.Sort(PlayerInformation_InsertSkillPopupDataSetter.SortBySpecific);
        for (int i = 0; i < listTransform.Count; i++)
        {
            listTransform[i].transform.parent = SkillListGrid.transform;
            // Rows are stacked downward one skillPrefabHeight apart, so with 140 the third row (i
            // = 2) sits at y = −280, the same places LayoutSkillList gives.
            listTransform[i].transform.localPosition = new Vector3(0f, -skillPrefabHeight * i, -1f);
            listTransform[i].transform.localScale = Vector3.one;
        }

        bIsUpdate = false;
    }

    public void SetInsertSkillData(PlayerInfo pPlayerInfo)
    {
        pInfo = pPlayerInfo;

        ClearSkillList();

        BuildSkillList();

        LayoutSkillList();
    }

    public void OnInsertSkill(int nSkillID)
    {
        NetworkModule.OutPacket sendPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_BuySkill);

        // The packet body is the player serial as 8 bytes, followed by the skill id as 4 bytes.
        sendPacket.Encode8(pInfo.nPlayerSrl);
        sendPacket.Encode4(nSkillID);

        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(sendPacket, Protocol.EINTERCLIENT.NUM_IC);

        // 스킬윈도우 닫아주기
        gameObject.SetActive(false);
    }

    public void OnCloseInsertSkillPopup()
    {
        gameObject.SetActive(false);
    }

    void ClearSkillList()
    {
        listTransform.Clear();

        scrollbarSkill.scrollValue = 0f;
        for (int i = 0; i < SkillListGrid.transform.childCount; i++)
        {
            Transform child = SkillListGrid.transform.GetChild(i);
            
            // Destroy only takes effect later in the frame, so DetachChildren is needed to empty
            // the grid at once, before the new rows are parented to it.
            DestroyObject(child.gameObject);
        }
        SkillListGrid.transform.DetachChildren();
    }

    void BuildSkillList()
    {
        Dictionary<int, TFSkillLevel> buyingSkillList = Singleton<TFPermanentData>.UniqueInstance.GetBuyingSkillList();
        
        int nIndex = 0;

        // 스킬 리스트를 포지션에 맞춰서 재배치한다.
        foreach (var v in buyingSkillList)
        {
            //////////////////////////////////////////////////////////////////////////
            // 스킬 총 열거하여 생성 (수정)
            //////////////////////////////////////////////////////////////////////////
            if (v.Value.bAllSpecificPosition == false
                && PlayerInformation_InsertSkillPopupDataSetter.IsSpecificSkill(pInfo, v.Value) == false)
            {
                // The skill is skipped when it is tied to particular positions and none of them is
                // the player's preferred one; skills for every position always stay.
                continue;
            }

            GameObject objectSkill = (GameObject)GameObject.Instantiate(skillPrefab);

            objectSkill.name = v.Value.sName;

            PlayerInformation_InsertSkillPopupDataSetter SkillDataSetter = objectSkill.GetComponent<PlayerInformation_InsertSkillPopupDataSetter>();
            SkillDataSetter.UpdateUI(pInfo, v.Value);
            UIPanel panel = objectSkill.GetComponent<UIPanel>();

            // The row's own UIPanel is removed so its widgets are drawn and clipped by the panel
            // above it in the scroll list, not on their own.
            GameObject.Destroy(panel);

            listTransform.Add(SkillDataSetter);

            nIndex++;
        }
    }

    /// <summary>
    /// 스킬 소팅순으로 배치.
    /// </summary>
    void LayoutSkillList()
    {
        listTransform.Sort(PlayerInformation_InsertSkillPopupDataSetter.SortBySpecific);
        Vector3 vecPos = new Vector3(0f, 0f, -1f);
        for (int i = 0; i < listTransform.Count; i++)
        {
            listTransform[i].transform.parent = SkillListGrid.transform;
            listTransform[i].transform.localPosition = vecPos;
            listTransform[i].transform.localScale = Vector3.one;

            vecPos.y -= skillPrefabHeight;
        }
    }
}
