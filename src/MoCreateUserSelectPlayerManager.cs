/*
 * Runs the star-player picking step of club creation and then builds the starting squad. SetInfo
 * fills a scrollable list with star candidates for one role and selects the first one. Clicks
 * arrive through OnSelectStarPlayer, which records the ID for that role. OnChoiceOK confirms the
 * choice and sends the next step's message name to the "Intro" object. After the defender step,
 * OnChangeCompleteMaking puts the three stars plus random normal players into lSavedPlayer, and
 * Update reveals one entry every 0.17 seconds. InitSelectedPlayer has to run before the first
 * selection, because selection writes into the slots it creates.
 */
using UnityEngine;
using System.Collections.Generic;
using F1Logger;

public class MoCreateUserSelectPlayerManager : MonoBehaviour
{
    /// <summary>
    /// ID last chosen in the star list, which OnChoiceOK writes for the current role; it keeps its
    /// old value when SetInfo gets an empty list.
    /// </summary>
    private int nChoosenPlayerID;
    private int nCurrentIdx;
    public MoCreateUserSelectPlayerInfoItem selectedPlayerInfo;

    public UIGrid gridSelectedPlayerList;
    private GameObject pManager;
    /// <summary>
    /// Role whose list is on screen; set by SetInfo, it picks which slot OnSelectStarPlayer and
    /// OnChoiceOK write and which step message OnChoiceOK sends.
    /// </summary>
    private Constant.ECREATE_USER_PLAYER_TYPE eCurrentStep;

    public UISprite spriteSelectPlayerTypeBG;
    public UILabel labelSelectPlayerType;
    public GameObject scrollBarObj;
    /// <summary>
    /// Visible width of the scrolling list, derived in Awake and reused by SetInfo to place the
    /// grid.
    /// </summary>
    float dragPanelWidth;
    public UIDraggablePanel dragPanel;
    public UIGrid gridSelectPlayerList;
    public GameObject objectSelectStartPlayer;
    public GameObject objectCompleteMaking;

    /// <summary>
    /// Both arrays are indexed directly by the role enum value, as cast in InitSelectedPlayer and
    /// OnSelectStarPlayer, so their length must exceed the largest role value used.
    /// </summary>
    public int[] nrrSelectedStarPlayer = new int[4];
    public MoCreateUserSelectedPlayerItem[] itemSelectedStarPlayer = new MoCreateUserSelectedPlayerItem[4];

    /// <summary>
    /// Clip rectangle computed once in Awake and reapplied by SetInfo, so each new list starts with
    /// the same visible area.
    /// </summary>
    private Vector4 initClipRange;

    /// <summary>
    /// Final squad IDs in order: the attacker, midfielder and defender stars first, then the picks
    /// from MakeOtherPlayerList. FillPlayerListUI shows them in this order and the creation packet
    /// sends them in this order. Nothing in this class clears the list, so each MakeOtherPlayerList
    /// call appends to it.
    /// </summary>
    public List<int> lSavedPlayer = new List<int>();

    /// <summary>
    /// Seconds until the next reveal; it starts at 0, so the first entry appears on the first frame
    /// after the effect is switched on.
    /// </summary>
    private float fUpdateCool;
    private bool bStartMakePlayerEffect;
    /// <summary>
    /// Next lSavedPlayer index to reveal, which is also the index into objectMakedPlayerList.
    /// </summary>
    private int nCurrentMakedPlayerIndex;
    public GameObject[] objectMakedPlayerList;

    /// <summary>
    /// Numbers of normal players MakeOtherPlayerList adds as strikers, centre backs and
    /// goalkeepers; the values are only read through int casts.
    /// </summary>
    private enum EMAKE_PLAYER_COUNT
    {
        STRIKER = 3,
        CB = 3,
        GK = 2
    }
    
    void Awake()
    {
        // Step messages go to this object by name; if no "Intro" object exists, pManager is null
        // and OnChoiceOK throws when it sends.
        pManager = GameObject.Find("Intro");
        bStartMakePlayerEffect = false;
        nCurrentMakedPlayerIndex = 0;

        GameUiRoot uiRoot = GameObject.Find("UI Root (2D)").GetComponent<GameUiRoot>();
        // The base width is clamped into [minWidth, maxWidth]. For example, a base of 960 inside
        // that range stays 960 and puts the grid at x = -480 + 78 = -402. After the 20 subtracted
        // below, it gives a 940-wide scrollbar starting at x = -470 and a 940 × 188 clip range.
        dragPanelWidth = uiRoot.baseWidth;
        if(dragPanelWidth < uiRoot.minWidth)
        {
            dragPanelWidth = uiRoot.minWidth;
        }
        else if(dragPanelWidth > uiRoot.maxWidth)
        {
            dragPanelWidth = uiRoot.maxWidth;
        }
        gridSelectPlayerList.transform.localPosition = new Vector3(dragPanelWidth * -0.5f + 78.0f, 0.0f, 0.0f);
        // The 20 removed here narrows the scrollbar background, its position and the clip range,
        // but not the grid offset already set above.
        dragPanelWidth -= 20;
        dragPanel.horizontalScrollBar.background.transform.localScale = new Vector3(dragPanelWidth, dragPanel.horizontalScrollBar.background.transform.localScale.y, 0.0f);
        scrollBarObj.transform.localPosition = new Vector3(dragPanelWidth * -0.5f, scrollBarObj.transform.localPosition.y, scrollBarObj.transform.localPosition.z);

        initClipRange = new Vector4(0, 0, dragPanelWidth, 188);
    }

    // Update is called once per frame
    void Update()
    {
        if (bStartMakePlayerEffect)
        {
            fUpdateCool -= Time.deltaTime;
            // The cooldown is reset to 0.17 rather than added to, so a long frame delays the next
            // reveal instead of revealing several at once; at most one entry appears per frame.
            if (fUpdateCool <= 0)
            {
                // FillPlayerListUI switches bStartMakePlayerEffect off itself once every entry is
                // shown, which ends this countdown.
                FillPlayerListUI();
                fUpdateCool = 0.17f;
            }
        }
    }

    public void InitSelectedPlayer()
    {
        // Children are destroyed and then detached because Destroy only takes effect at the end of
        // the frame; without DetachChildren the dying items would still sit under the grid when
        // Reposition runs.
        for (int i = 0; i < gridSelectedPlayerList.transform.childCount; i++)
        {
            Transform child = gridSelectedPlayerList.transform.GetChild(i);
            Object.DestroyObject(child.gameObject);
        }
        gridSelectedPlayerList.transform.DetachChildren();

        // Creates one slot for each role value from 1 to DEFENDER and labels it with SetInitInfo.
        // Each slot is stored at its role value, so selection can find it by casting the current
        // role.
        for (int i = 1; i <= (int)Constant.ECREATE_USER_PLAYER_TYPE.DEFENDER; ++i)
        {
            GameObject obj = Instantiate(Resources.Load("Prefabs/CreateUser/SelectedPlayerItem")) as GameObject;
            obj.transform.parent = gridSelectedPlayerList.transform;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;
            obj.SetActive(true);

            MoCreateUserSelectedPlayerItem item = obj.GetComponent<MoCreateUserSelectedPlayerItem>();
            item.SetInitInfo((Constant.ECREATE_USER_PLAYER_TYPE)i);
            itemSelectedStarPlayer[i] = item;

            // The prefab's own UIPanel is removed so the item is drawn by the enclosing panel of
            // the grid.
            UIPanel panel = obj.GetComponent<UIPanel>();
            if (panel)
            {
                Destroy(panel);
            }
        }

        gridSelectedPlayerList.Reposition();
    }

    public void SetInfo(Constant.ECREATE_USER_PLAYER_TYPE eType)
    {
        try
        {
            // The list is fetched before any field or widget changes, so if this lookup throws,
            // the previous step's UI stays as it was and the exception is caught below.
            List<int> listPlayerID = Singleton<TFPermanentData>.UniqueInstance.GetStarPlayerList(eType);
            eCurrentStep = eType;

            // Roles outside the three cases leave the previous background sprite and title string
            // in place.
            switch (eCurrentStep)
            {
                case Constant.ECREATE_USER_PLAYER_TYPE.ATTACKER:
                    spriteSelectPlayerTypeBG.spriteName = "striker_bg";
                    labelSelectPlayerType.stringId = 30021;
                    break;
                case Constant.ECREATE_USER_PLAYER_TYPE.MIDFIELDER:
                    spriteSelectPlayerTypeBG.spriteName = "midfielder_bg";
                    labelSelectPlayerType.stringId = 30022;
                    break;
                case Constant.ECREATE_USER_PLAYER_TYPE.DEFENDER:
                    spriteSelectPlayerTypeBG.spriteName = "defender_bg";
                    labelSelectPlayerType.stringId = 30023;
                    break;
            }

            // Same destroy-then-detach pattern as InitSelectedPlayer, so Reposition only sees the
            // new items.
            for (int i = 0; i < gridSelectPlayerList.transform.childCount; i++)
            {
                Transform child = gridSelectPlayerList.transform.GetChild(i);
                Object.DestroyObject(child.gameObject);
            }
            gridSelectPlayerList.transform.DetachChildren();

            for (int i = 0; i < listPlayerID.Count; i++)
            {
                GameObject obj = Instantiate(Resources.Load("Prefabs/CreateUser/SelectPlayerItem")) as GameObject;
                obj.transform.parent = gridSelectPlayerList.transform;
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = Vector3.zero;
                obj.SetActive(true);

                MoCreateUserSelectPlayerItem item = obj.GetComponent<MoCreateUserSelectPlayerItem>();
                item.SetData(listPlayerID[i], i);

                UIPanel panel = obj.GetComponent<UIPanel>();
                if (panel)
                {
                    Destroy(panel);
                }
            }

            // Restoring the clip range and panel position scrolls the new list back to its left
            // edge. With the 940-wide example from Awake, the grid lands at x = -470 - 10 + 76 =
            // -404.
            UIPanel uiPanel = dragPanel.gameObject.GetComponent<UIPanel>();
            if (uiPanel)
            {
                uiPanel.clipRange = initClipRange;
            }

            gridSelectPlayerList.Reposition();
            dragPanel.transform.localPosition = Vector3.zero;
            gridSelectPlayerList.transform.localPosition = new Vector3(dragPanelWidth * -0.5f - 10.0f + 76.0f, 0.0f, 0.0f);

            // The first candidate is selected as if clicked at index 0; with an empty list nothing
            // is selected and nChoosenPlayerID keeps the previous choice.
            if (listPlayerID.Count > 0)
            {
                CreateUserMessage message = new CreateUserMessage();
                message.nIndex = 0;
                message.nPlayerID = listPlayerID[0];

                OnSelectStarPlayer(message);
            }
        }
        catch (System.Exception e)
        {
            Logger.LogError(e.Message);
            Logger.LogError(e.StackTrace);
        }
    }

    public void OnSelectStarPlayer(CreateUserMessage pMessage)
    {
        // The detail panel and nChoosenPlayerID update even when no list item carries this ID.
        nChoosenPlayerID = pMessage.nPlayerID;
        selectedPlayerInfo.SetData(pMessage.nPlayerID);
        nCurrentIdx = pMessage.nIndex;
        
        // Highlighting is decided by player ID, not by nIndex, so every item with the same ID is
        // highlighted and all others are cleared.
        for (int i = 0; i < gridSelectPlayerList.transform.childCount; i++)
        {
            GameObject obj = gridSelectPlayerList.transform.GetChild(i).gameObject;
            MoCreateUserSelectPlayerItem item = obj.GetComponent<MoCreateUserSelectPlayerItem>();
            item.OnSelected(item.nPlayerID == pMessage.nPlayerID);
        }

        // Selection already fills the role's array entry and summary slot; OnChoiceOK writes the
        // same values again before moving on. Any other step value writes nothing.
        if (eCurrentStep == Constant.ECREATE_USER_PLAYER_TYPE.ATTACKER)
        {
            nrrSelectedStarPlayer[(int)Constant.ECREATE_USER_PLAYER_TYPE.ATTACKER] = nChoosenPlayerID;
            itemSelectedStarPlayer[(int)Constant.ECREATE_USER_PLAYER_TYPE.ATTACKER].SetPlayer(nChoosenPlayerID);            
        }
        else if (eCurrentStep == Constant.ECREATE_USER_PLAYER_TYPE.MIDFIELDER)
        {
            nrrSelectedStarPlayer[(int)Constant.ECREATE_USER_PLAYER_TYPE.MIDFIELDER] = nChoosenPlayerID;
            itemSelectedStarPlayer[(int)Constant.ECREATE_USER_PLAYER_TYPE.MIDFIELDER].SetPlayer(nChoosenPlayerID);
        }
        else if (eCurrentStep == Constant.ECREATE_USER_PLAYER_TYPE.DEFENDER)
        {
            nrrSelectedStarPlayer[(int)Constant.ECREATE_USER_PLAYER_TYPE.DEFENDER] = nChoosenPlayerID;
            itemSelectedStarPlayer[(int)Constant.ECREATE_USER_PLAYER_TYPE.DEFENDER].SetPlayer(nChoosenPlayerID);
        }
    }

    public void OnChoice()
    {
        // Confirmation goes through an OK/Cancel message box (string 30024). OnChoiceOK is passed
        // only as the OK handler, so cancelling keeps the current step and selection.
        Util.AddMessageBox(30024, MessageBox.TYPE.OK_CANCEL, OnChoiceOK, null, null);
    }

    public void OnChoiceOK()
    {
        // Re-stores the chosen ID for the current role, then sends the next step's message.
        // Attacker leads to the midfielder list, midfielder to the defender list, and defender to
        // the squad-building step. With DontRequireReceiver, a missing handler raises no error.
        if (eCurrentStep == Constant.ECREATE_USER_PLAYER_TYPE.ATTACKER)
        {
            nrrSelectedStarPlayer[(int)Constant.ECREATE_USER_PLAYER_TYPE.ATTACKER] = nChoosenPlayerID;
            itemSelectedStarPlayer[(int)Constant.ECREATE_USER_PLAYER_TYPE.ATTACKER].SetPlayer(nChoosenPlayerID);
            pManager.SendMessage("OnStepSelectMidfielderPlayer", SendMessageOptions.DontRequireReceiver);            
        }
        else if (eCurrentStep == Constant.ECREATE_USER_PLAYER_TYPE.MIDFIELDER)
        {
            nrrSelectedStarPlayer[(int)Constant.ECREATE_USER_PLAYER_TYPE.MIDFIELDER] = nChoosenPlayerID;
            itemSelectedStarPlayer[(int)Constant.ECREATE_USER_PLAYER_TYPE.MIDFIELDER].SetPlayer(nChoosenPlayerID);
            pManager.SendMessage("OnStepSelectDefenderPlayer", SendMessageOptions.DontRequireReceiver);         
        }
        else if (eCurrentStep == Constant.ECREATE_USER_PLAYER_TYPE.DEFENDER)
        {
            nrrSelectedStarPlayer[(int)Constant.ECREATE_USER_PLAYER_TYPE.DEFENDER] = nChoosenPlayerID;
            itemSelectedStarPlayer[(int)Constant.ECREATE_USER_PLAYER_TYPE.DEFENDER].SetPlayer(nChoosenPlayerID);
            pManager.SendMessage("OnStepMakedPlayerList", SendMessageOptions.DontRequireReceiver);       
        }
    }

    public void OnChangeCompleteMaking()
    {
        // nCurrentMakedPlayerIndex is not reset here, so the reveal continues from wherever it
        // last stopped.
        objectSelectStartPlayer.SetActive(false);
        objectCompleteMaking.SetActive(true);
        MakeOtherPlayerList();
        bStartMakePlayerEffect = true;
    }

    private void MakeOtherPlayerList()
    {
        // The three stars go first, so the duplicate scan in InsertPlayerToSavedList also keeps
        // them from being picked again.
        lSavedPlayer.Add(nrrSelectedStarPlayer[(int)Constant.ECREATE_USER_PLAYER_TYPE.ATTACKER]);
        lSavedPlayer.Add(nrrSelectedStarPlayer[(int)Constant.ECREATE_USER_PLAYER_TYPE.MIDFIELDER]);
        lSavedPlayer.Add(nrrSelectedStarPlayer[(int)Constant.ECREATE_USER_PLAYER_TYPE.DEFENDER]);

        // Strikers come from one pool joined from the LS, RS and ST lists. ST is passed as the
        // position only to choose the attacker exclusion check.
        List<int> lCstrikers = new List<int>();
        lCstrikers.AddRange(Singleton<TFPermanentData>.UniqueInstance.GetNormalPlayerList(Position.LS));
        lCstrikers.AddRange(Singleton<TFPermanentData>.UniqueInstance.GetNormalPlayerList(Position.RS));
        lCstrikers.AddRange(Singleton<TFPermanentData>.UniqueInstance.GetNormalPlayerList(Position.ST));

        InsertPlayerToSavedList(lCstrikers, ref lSavedPlayer, Position.ST, (int)EMAKE_PLAYER_COUNT.STRIKER);

        // One normal player is added for each of the nine midfield positions except the star
        // midfielder's first preferred position. For example, a star preferring CM gives eight
        // midfield picks, and a star preferring none of the nine gives nine. GetPlayerInfo must
        // return a player here, since its fields are read directly.
        TFPlayer selectedMidfielder = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(nrrSelectedStarPlayer[(int)Constant.ECREATE_USER_PLAYER_TYPE.MIDFIELDER]);
        if (selectedMidfielder.caConstAttr.nPreferPosition1 != (int)Position.LAM)
        {
            InsertPlayerToSavedList(Singleton<TFPermanentData>.UniqueInstance.GetNormalPlayerList(Position.LAM), ref lSavedPlayer, Position.LAM, 1);
        }
        if (selectedMidfielder.caConstAttr.nPreferPosition1 != (int)Position.CAM)
        {
            InsertPlayerToSavedList(Singleton<TFPermanentData>.UniqueInstance.GetNormalPlayerList(Position.CAM), ref lSavedPlayer, Position.CAM, 1);
        }
        if (selectedMidfielder.caConstAttr.nPreferPosition1 != (int)Position.RAM)
        {
            InsertPlayerToSavedList(Singleton<TFPermanentData>.UniqueInstance.GetNormalPlayerList(Position.RAM), ref lSavedPlayer, Position.RAM, 1);
        }
        if (selectedMidfielder.caConstAttr.nPreferPosition1 != (int)Position.LM)
        {
            InsertPlayerToSavedList(Singleton<TFPermanentData>.UniqueInstance.GetNormalPlayerList(Position.LM), ref lSavedPlayer, Position.LM, 1);
        }
        if (selectedMidfielder.caConstAttr.nPreferPosition1 != (int)Position.CM)
        {
            InsertPlayerToSavedList(Singleton<TFPermanentData>.UniqueInstance.GetNormalPlayerList(Position.CM), ref lSavedPlayer, Position.CM, 1);
        }
        if (selectedMidfielder.caConstAttr.nPreferPosition1 != (int)Position.RM)
        {
            InsertPlayerToSavedList(Singleton<TFPermanentData>.UniqueInstance.GetNormalPlayerList(Position.RM), ref lSavedPlayer, Position.RM, 1);
        }
        if (selectedMidfielder.caConstAttr.nPreferPosition1 != (int)Position.LDM)
        {
            InsertPlayerToSavedList(Singleton<TFPermanentData>.UniqueInstance.GetNormalPlayerList(Position.LDM), ref lSavedPlayer, Position.LDM, 1);
        }
        if (selectedMidfielder.caConstAttr.nPreferPosition1 != (int)Position.CDM)
        {
            InsertPlayerToSavedList(Singleton<TFPermanentData>.UniqueInstance.GetNormalPlayerList(Position.CDM), ref lSavedPlayer, Position.CDM, 1);
        }
        if (selectedMidfielder.caConstAttr.nPreferPosition1 != (int)Position.RDM)
        {
            InsertPlayerToSavedList(Singleton<TFPermanentData>.UniqueInstance.GetNormalPlayerList(Position.RDM), ref lSavedPlayer, Position.RDM, 1);
        }


        TFPlayer selectedDefender = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(nrrSelectedStarPlayer[(int)Constant.ECREATE_USER_PLAYER_TYPE.DEFENDER]);
        // Full backs follow the same rule with LB and RB, and the centre-back count drops from 3
        // to 2 when the star defender prefers CB. With a CM star midfielder and a CB star
        // defender, the squad holds at most 3 + 3 + 8 + 2 + 2 + 2 = 20 IDs; short pools give
        // fewer.
        if (selectedDefender.caConstAttr.nPreferPosition1 != (int)Position.LB)
        {
            InsertPlayerToSavedList(Singleton<TFPermanentData>.UniqueInstance.GetNormalPlayerList(Position.LB), ref lSavedPlayer, Position.LB, 1);
        }
        if (selectedDefender.caConstAttr.nPreferPosition1 != (int)Position.RB)
        {
            InsertPlayerToSavedList(Singleton<TFPermanentData>.UniqueInstance.GetNormalPlayerList(Position.RB), ref lSavedPlayer, Position.RB, 1);
        }

        int nSelectCBCount = (int)EMAKE_PLAYER_COUNT.CB;
        if (selectedDefender.caConstAttr.nPreferPosition1 == (int)Position.CB)
        {
            nSelectCBCount--;
        }        

        InsertPlayerToSavedList(Singleton<TFPermanentData>.UniqueInstance.GetNormalPlayerList(Position.CB), ref lSavedPlayer, Position.CB, nSelectCBCount);

        List<int> cGoalKeepers = Singleton<TFPermanentData>.UniqueInstance.GetNormalPlayerList(Position.GK);

        InsertPlayerToSavedList(cGoalKeepers, ref lSavedPlayer, Position.GK, (int)EMAKE_PLAYER_COUNT.GK);
    }

    /// <summary>
    /// Adds nCount distinct random IDs from sourceList; an empty list returns at once, and a list
    /// with too few usable IDs adds as many as it can.
    /// </summary>
    public void InsertPlayerToSavedList(List<int> sourceList, ref List<int> savedList, Position ePos, int nCount)
    {
        int nMakeCount = 0;
        if (sourceList.Count == 0)
        {
            return;
        }
        
        // The list is copied because the loop below reorders it; the copy keeps the caller's list
        // in its original order.
        sourceList = new List<int>(sourceList);
        int nRemain = sourceList.Count;
        // Partial shuffle: each pass moves a random untried element to the end of the shrinking
        // range and tests it. Each ID is therefore tried at most once, and the loop ends after
        // nCount additions or when all have been tried. Example: [10, 20, 30] with Random.Range(0,
        // 3) returning 0 gives [30, 20, 10], nRemain 2 and candidate 10.
        while (nMakeCount < nCount && nRemain > 0)
        {
            int nIdx = Random.Range(0, nRemain);
            nRemain--;
            int nPicked = sourceList[nIdx];
            sourceList[nIdx] = sourceList[nRemain];
            sourceList[nRemain] = nPicked;
            // The candidate now sits just outside the range still to be drawn, so skipping it with
            // continue never draws it again.
            nIdx = nRemain;

            bool bDuplicateCheck = false;

            //중복 이전 선수 넣지않게하기
            if (Position.LDM <= ePos && ePos <= Position.RAM)
            {
                // These range tests rely on the numeric order of Position. LB up to just before
                // LDM counts as defence, LDM through RAM as midfield, and the three values after
                // RAM as attack; a match with that role's star is skipped without counting.
                if (nrrSelectedStarPlayer[(int)Constant.ECREATE_USER_PLAYER_TYPE.MIDFIELDER] == sourceList[nIdx])
                {
                    continue;
                }
            }
            else if (Position.LB <= ePos && ePos < Position.LDM)
            {
                if (nrrSelectedStarPlayer[(int)Constant.ECREATE_USER_PLAYER_TYPE.DEFENDER] == sourceList[nIdx])
                {
                    continue;
                }
            }
            else if (Position.RAM < ePos && ePos <= Position.RAM + 3)
            {
                if (nrrSelectedStarPlayer[(int)Constant.ECREATE_USER_PLAYER_TYPE.ATTACKER] == sourceList[nIdx])
                {
                    continue;
                }
            }

            //이전에 등록한 사람인지 검사
            for (int i = 0; i < savedList.Count; ++i)
            {
                // Linear scan over everything saved so far; a match is skipped without counting
                // toward nCount.
                if (savedList[i] == sourceList[nIdx])
                {                    
                    bDuplicateCheck = true;
                    break;
                }
            }
            if (bDuplicateCheck == false)
            {
                savedList.Add(sourceList[nIdx]);
                nMakeCount++;
            }
        }
    }

    public void FillPlayerListUI()
    {
        // Once the index passes the last entry, the effect is turned off instead of reading past
        // the list. objectMakedPlayerList needs at least lSavedPlayer.Count entries, or the lookup
        // below throws.
        if (nCurrentMakedPlayerIndex >= lSavedPlayer.Count)
        {
            bStartMakePlayerEffect = false;
            return;
        }

        MoCreateuserMarkedPlayerItem item = objectMakedPlayerList[nCurrentMakedPlayerIndex].GetComponent<MoCreateuserMarkedPlayerItem>();

        item.SetData(lSavedPlayer[nCurrentMakedPlayerIndex]);

        objectMakedPlayerList[nCurrentMakedPlayerIndex].SetActive(true);

        nCurrentMakedPlayerIndex++;
    }
}
