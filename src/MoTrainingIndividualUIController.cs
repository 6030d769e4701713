/*
 * Drives the individual-training screen through three serializable helper panels: a column of main
 * training types, a right-hand panel that steps from a prompt to a player list to sub-type
 * choices, and a report grid. MoTrainingManager calls OnEnterInitial and then
 * OnEnterSelectTraining, so Reset runs twice on entry. Clicks go from OnMainTypeClicked to
 * ShowPlayers, then from OnSelectPlayerNextClicked to ShowSubTypes. OnEnterReport hides both
 * selection panels and builds the report one frame later from the players chosen in the right
 * panel, pairing each stored copy with that player's entry in the current team list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoTrainingIndividualUIController : MonoBehaviour
{
    public MoTrainingManager trainingManager;

    public MoTrainingIndividualMainTypeController mainTypeCtrler;
    public MoTrainingIndividualRightPart rightPartCtrler;
    public MoTrainingIndividualReportController reportCtrler;

    #region Utils

    [System.Serializable]
    public class MoTrainingIndividualMainTypeController
    {
        public GameObject go;
        public MoTrainingIndividualMainType[] mainTypeList;

        /// <summary>
        /// Shows the column and clears every check, then refreshes the lock and cooldown markers;
        /// this runs on initial entry and on each return to selection.
        /// </summary>
        public void Reset()
        {
            go.SetActive(true);
            ClearCheckedSprites();
            UpdateLock();
            UpdateCooldown();
        }

        public void ClearCheckedSprites()
        {
            for (int i = 0; i < mainTypeList.Length; ++i)
            {
                mainTypeList[i].IsChecked = false;
            }
        }

        /// <summary>
        /// Turns on the event marker of each main type whose trainingType equals the nKind of an
        /// active event's training entry. Ids with no training entry are skipped, and markers are
        /// only switched on here, never off.
        /// </summary>
        private void UpdateEvent()
        {
            List<int> ids = Singleton<TFEventManager>.UniqueInstance.GetActiveEventOpenClientSceneIDs(Constant.EventOpenClientScene.IndividualTraining);

            for (int i = 0; i < ids.Count; ++i)
            {
                TFIndividualTraining info = Singleton<TFPermanentData>.UniqueInstance.GetIndividualTrainingInfo(ids[i]);
                if (info == null)
                    continue;

                for (int j = 0; j < mainTypeList.Length; ++j)
                {
                    if (mainTypeList[j].trainingType == info.nKind)
                    {
                        mainTypeList[j].goEvent.SetActive(true);
                    }
                }
            }
        }

        /// <summary>
        /// Hides all cooldown markers, then shows one for each team training entry whose cooldown
        /// has not yet passed. An entry ending exactly at now still counts, because only earlier
        /// times are skipped.
        /// </summary>
        public void UpdateCooldown()
        {
            for (int i = 0; i < mainTypeList.Length; ++i)
            {
                mainTypeList[i].cooltimeUpdater.gameObject.SetActive(false);
            }

            List<IndividualTrainingInfo> infos = Singleton<UserManager>.UniqueInstance.TeamInfo.m_lIndividualTrainingList;
            DateTime now = ServerTimer.Now;
            for (int i = 0; i < infos.Count; ++i)
            {
                TFIndividualTraining trainingInfo = Singleton<TFPermanentData>.UniqueInstance.GetIndividualTrainingInfo((ushort)infos[i].TrainingID);
                if (trainingInfo == null)
                    continue;

                if (infos[i].cooldownDateTime < now)
                    continue;

                // mainTypeList is indexed by nKind - 1, so kinds are taken as 1-based and the list
                // must be ordered by kind: nKind 2 maps to slot 1, and an nKind of 0 or above
                // Length throws. The updater gets the entry's index i in the team list and
                // nRetryTime times 60, so 5 becomes 300.
                mainTypeList[trainingInfo.nKind - 1].cooltimeUpdater.gameObject.SetActive(true);
                mainTypeList[trainingInfo.nKind - 1].cooltimeUpdater.SetData(MoTrainingCooltimeUpdater.TrainingType.Individual, i, trainingInfo.nRetryTime * 60);
            }
        }

        public void UpdateLock()
        {
            for (int i = 0; i < mainTypeList.Length; ++i)
            {
                mainTypeList[i].CheckLock();
            }
        }
    }

    [System.Serializable]
    public class MoTrainingIndividualRightPart
    {
        /// <summary>
        /// The three mutually exclusive contents of the right panel; SetVisible keeps exactly one
        /// of the three objects active.
        /// </summary>
        public enum SelectState
        {
            SelectMessage,
            SelectPlayer,
            SelectSubType
        }

        public GameObject go;

        public GameObject selectMsgObject;
        public GameObject selectPlayerObject;
        public GameObject selectSubTypeObject;

        /// <summary>
        /// Looked up in Init from the sub-type and player objects, so every method below except
        /// SetVisible needs Init to have run first.
        /// </summary>
        MoTrainingIndividualDataController dataController;
        MoTrainingIndividualPlayerList playerListController;

        SelectState _state;
        public SelectState CurState { get { return _state; } }

        /// <summary>
        /// The dictionary the player list fills, keyed by player serial; the report reads it as
        /// each player's state before training.
        /// </summary>
        public Dictionary<long, PlayerInfo> SelectedPlayerList { get { return playerListController.selectedPlayerList; } }

        public void Init()
        {
            dataController = selectSubTypeObject.GetComponent<MoTrainingIndividualDataController>();
            playerListController = selectPlayerObject.GetComponent<MoTrainingIndividualPlayerList>();
            // InitAllPlayer is called only here, so re-entering selection through
            // OnEnterSelectTraining reuses the list that was already built.
            playerListController.InitAllPlayer();

            SetVisible(SelectState.SelectMessage);
        }

        public void SetVisible(SelectState state)
        {
            _state = state;

            selectMsgObject.SetActive(_state == SelectState.SelectMessage);
            selectPlayerObject.SetActive(_state == SelectState.SelectPlayer);
            selectSubTypeObject.SetActive(_state == SelectState.SelectSubType);
        }

        /// <summary>
        /// When clearCheck is true, earlier player selections are dropped; the back path from
        /// sub-types calls SetVisible directly and keeps them.
        /// </summary>
        public void ShowPlayers(Constant.INDIVIDUAL_TRAINING_KIND type, bool clearCheck)
        {
            SetVisible(SelectState.SelectPlayer);

            if (clearCheck)
                playerListController.ClearCheckedSprites();

            playerListController.ResetScroll();
        }

        public void ShowSubTypes(Constant.INDIVIDUAL_TRAINING_KIND type)
        {
            SetVisible(SelectState.SelectSubType);
            // The sub-type list is given the number of selected players.
            dataController.UpdateList(type, playerListController.selectedPlayerList.Count);
        }

        public void UpdatePlayerInfo()
        {
            playerListController.UpdatePlayerInfo();
        }
    }

    [System.Serializable]
    public class MoTrainingIndividualReportController
    {
        public GameObject go;

        public UIGrid grid;
        public GameObject reportItemPrefab;

        /// <summary>
        /// Set by UpdateTeam when it removes rows; OnReposition consumes it, so the grid is relaid
        /// at most once per batch of removals.
        /// </summary>
        bool fNeedReposition = false;

        public void Init(Dictionary<long, PlayerInfo> selectedPlayerList)
        {
            for (int i = 0; i < grid.transform.childCount; ++i)
            {
                GameObject.DestroyObject(grid.transform.GetChild(i).gameObject);
            }
            grid.transform.DetachChildren();

            List<PlayerInfo> teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo.m_lPlayerList;
            // Walking the team list rather than the dictionary keeps rows in team order and uses
            // current data. Players not in the selection are skipped, and prevInfo is the selected
            // copy from before training.
            for (int i = 0; i < teamInfo.Count; ++i)
            {
                PlayerInfo info = teamInfo[i];

                PlayerInfo prevInfo = null;
                if (selectedPlayerList.TryGetValue(info.nPlayerSrl, out prevInfo) == false)
                    continue;

                GameObject inst = (GameObject)GameObject.Instantiate(reportItemPrefab);

                inst.transform.parent = grid.transform;
                inst.transform.localPosition = Vector3.zero;
                inst.transform.localScale = new Vector3(1, 1, 1);
                // Position is zero-padded to three digits, so 7 gives Player_007 and name order
                // matches numeric order.
                inst.name = "Player_" + ((int)info.Position).ToString("D3");

                inst.GetComponent<MoTrainingPlayerInfo>().SetData(info, prevInfo);
                inst.SetActive(true);
            }
            grid.Reposition();
            // The grid's parent must carry a UIDraggablePanel; the scroll goes back to the top and
            // the panel is clamped to its content.
            UIDraggablePanel dragPanel = grid.transform.parent.GetComponent<UIDraggablePanel>();
            dragPanel.verticalScrollBar.scrollValue = 0.0f;
            dragPanel.RestrictWithinBounds(true);
        }

        /// <summary>
        /// Destroys rows whose player serial is no longer in the team list and leaves rows without
        /// MoTrainingPlayerInfo alone. Because Destroy is deferred, childCount stays stable during
        /// the loop, and the regrid is left to OnReposition.
        /// </summary>
        public void UpdateTeam()
        {
            List<PlayerInfo> teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo.m_lPlayerList;
            for (int i = 0; i < grid.transform.childCount; ++i)
            {
                Transform child = grid.transform.GetChild(i);
                MoTrainingPlayerInfo reportItem = child.GetComponent<MoTrainingPlayerInfo>();
                if (reportItem != null)
                {
                    PlayerInfo reportItemInfo = teamInfo.Find((PlayerInfo temp) => temp.nPlayerSrl == reportItem.PlayerSrl);

                    if (reportItemInfo == null)
                    {
                        GameObject.DestroyObject(child.gameObject);
                        fNeedReposition = true;
                    }
                }
            }
        }

        /// <summary>
        /// Called from the outer OnEnable while the report is showing; it does nothing unless
        /// UpdateTeam removed a row.
        /// </summary>
        public void OnReposition()
        {
            if (fNeedReposition)
            {
                fNeedReposition = false;
                grid.Reposition();
                UIDraggablePanel dragPanel = grid.transform.parent.GetComponent<UIDraggablePanel>();
                dragPanel.RestrictWithinBounds(true);
            }
        }
    }

    #endregion

    /// <summary>
    /// Unlike OnEnterSelectTraining, this runs the right panel's Init, which fetches its components
    /// and builds the player list.
    /// </summary>
    public void OnEnterInitial()
    {
        mainTypeCtrler.Reset();

        rightPartCtrler.go.SetActive(true);
        rightPartCtrler.Init();

        reportCtrler.go.SetActive(false);
    }

    public void OnEnterSelectTraining()
    {
        // Takes over the main bar back button; the manager reset it to its default just before
        // calling this.
        trainingManager.SetBackBtnClickAction(OnBackBtnClicked);

        mainTypeCtrler.Reset();

        rightPartCtrler.go.SetActive(true);
        rightPartCtrler.SetVisible(MoTrainingIndividualRightPart.SelectState.SelectMessage);

        reportCtrler.go.SetActive(false);
    }

    /// <summary>
    /// Back steps up one level. Sub-types return to the player list with selections kept, the
    /// player list resets the whole selection view, and the prompt leaves for the sub-menu.
    /// </summary>
    public void OnBackBtnClicked(GameObject go)
    {
        switch (rightPartCtrler.CurState)
        {
            case MoTrainingIndividualRightPart.SelectState.SelectMessage:
                trainingManager.GoSelectSubMenu();
                break;
            case MoTrainingIndividualRightPart.SelectState.SelectPlayer:
                OnEnterSelectTraining();
                break;
            case MoTrainingIndividualRightPart.SelectState.SelectSubType:
                rightPartCtrler.SetVisible(MoTrainingIndividualRightPart.SelectState.SelectPlayer);
                break;
        }
    }

    public void OnEnterReport()
    {
        Util.LoadingEffect(0.0f);
        // Null restores the manager's default, which fires GoPrev and so returns to
        // IndividualSelectTraining.
        trainingManager.SetBackBtnClickAction(null);

        mainTypeCtrler.go.SetActive(false);

        // Player info is refreshed while the right panel is still active, before it is hidden.
        rightPartCtrler.UpdatePlayerInfo();
        rightPartCtrler.go.SetActive(false);

        StartCoroutine(InitReportController());
    }

    /// <summary>
    /// Waits one frame, then builds the report and destroys any result popup made by
    /// CreateTrainingResultPopup. It waits one more frame before removing the loading effect
    /// started in OnEnterReport.
    /// </summary>
    IEnumerator InitReportController()
    {
        yield return null;

        reportCtrler.go.SetActive(true);
        reportCtrler.Init(rightPartCtrler.SelectedPlayerList);

        MoTrainingResultPopup resultPopup = GameObject.FindObjectOfType(typeof(MoTrainingResultPopup)) as MoTrainingResultPopup;
        if (resultPopup != null)
        {
            GameObject.DestroyObject(resultPopup.gameObject);
        }

        yield return null;

        Util.DeleteLoadingEffect();
    }

    /// <summary>
    /// When this object is activated with the report showing, applies any regrid that UpdateTeam
    /// deferred.
    /// </summary>
    void OnEnable()
    {
        if (reportCtrler.go.activeSelf)
        {
            reportCtrler.OnReposition();
        }
    }

    public void UpdateCooldown()
    {
        mainTypeCtrler.UpdateCooldown();
    }

    #region Events

    /// <summary>
    /// Checks only the clicked type's button, then opens the player list with earlier selections
    /// cleared.
    /// </summary>
    public void OnMainTypeClicked(Constant.INDIVIDUAL_TRAINING_KIND type)
    {
        for (int i = 0; i < mainTypeCtrler.mainTypeList.Length; ++i)
        {
            MoTrainingIndividualMainType item = mainTypeCtrler.mainTypeList[i];
            item.IsChecked = (item.trainingType == (int)type);
        }
        rightPartCtrler.ShowPlayers(type, true);
    }

    public void OnSelectPlayerNextClicked(GameObject go)
    {
        // int.MaxValue marks that no type is checked, and the first checked button wins. Nothing
        // happens unless a type is checked and at least one player is selected.
        int nType = int.MaxValue;

        for( int i = 0; i < mainTypeCtrler.mainTypeList.Length; ++i )
        {
            MoTrainingIndividualMainType item = mainTypeCtrler.mainTypeList[i];
            if(item.IsChecked)
            {
                nType = item.trainingType;
                break;
            }
        }
        if( nType == int.MaxValue)
            return;

        if(rightPartCtrler.SelectedPlayerList.Count == 0)
            return;
        rightPartCtrler.ShowSubTypes((Constant.INDIVIDUAL_TRAINING_KIND)nType);
    }

    public void OnSelectPlayerCancelClicked(GameObject go)
    {
        OnEnterSelectTraining();
    }

    #endregion
}
