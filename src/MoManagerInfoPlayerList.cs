/*
 * Shows another manager's squad in a player table with tabs that pick which columns are visible.
 * Awake wires each tab's checked and unchecked callbacks through TabManager, which recolors the
 * tab label and passes the tab index on to OnEnableTab. Activate installs a per-row callback that
 * turns off the row's editing buttons, builds the table from the team's player list and then shows
 * the root.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MoManagerInfoPlayerList : MonoBehaviour
{
    [SerializeField]
    private GameObject root;
    [SerializeField]
    private TabManager tabManager;
    [SerializeField]
    private MoPlayerTable playerTable;

    private OtherManagerInfo info;

    [Serializable]
    public class TabManager
    {
        [Serializable]
        public class TabItem
        {
            public MoTabCtrl tabCtrl;
            public UILabel label;
        }
        
        /// <summary>
        /// Order matters: a tab's position here is the index given to OnEnableTab, which uses it to
        /// read MoPlayerTableTab._VisibleColumnS, so the two arrays must line up.
        /// </summary>
        public TabItem[] tabS;
        public Color enabledLabelColor;
        public Color disabledLabelColor;

        public void Initialize(Action<int> _checkDelegate)
        {
            for (int index = 0; index < tabS.Length; ++index)
            {
                // A C# for loop shares one variable across iterations, so without this copy every
                // callback would see tabS.Length and index past the end.
                int tabIndex = index;

                var tabCtrl = tabS[index].tabCtrl;
                tabCtrl.onChecked = delegate
                                    {
                                        OnEnable(tabIndex);
                                        _checkDelegate(tabIndex);
                                    };
                tabCtrl.onUnChecked = delegate { OnDisable(tabIndex); };
            }
        }

        public void CollectSubtabS(GameObject root)
        {
            // Inactive tabs are included, and the culture-aware name compare gives, for example,
            // Tab10 before Tab2.
            List<MoTabCtrl> list = new List<MoTabCtrl>(root.GetComponentsInChildren<MoTabCtrl>(true));
            list.Sort((a, b) => string.Compare(a.name, b.name));

            tabS = new TabItem[list.Count];
            for (int index = 0; index < tabS.Length; ++index)
            {
                var item = tabS[index] = new TabItem();
                item.tabCtrl = list[index];
                // Each tab needs a UILabel beneath it, since OnEnable and OnDisable write its
                // color.
                item.label = item.tabCtrl.GetComponentInChildren<UILabel>();
            }
        }


        private void OnEnable(int _index)
        {
            tabS[_index].label.color = enabledLabelColor;
        }

        private void OnDisable(int _index)
        {
            tabS[_index].label.color = disabledLabelColor;
        }
    }

    public void Activate(OtherManagerInfo _info)
    {
        info = _info;

        // Set before Build so the callback is already in place if Build fills rows.
        playerTable.OnPostSetPlayerInfo = _OnPostSetPlayerInfo;
        playerTable.Build(_info.TeamInfo.m_lPlayerList);

        root.SetActive(true);
    }

    /// <summary>
    /// Makes each row read-only by turning off its position, stamina, condition and level-up
    /// buttons, then shows the data as another player's status.
    /// </summary>
    private void _OnPostSetPlayerInfo(MoSquadPlayer player, PlayerInfo _info)
    {
        player.positionButtonEnabled = false;
        player.staminaButtonEnabled = false;
        player.conditionButtonEnabled = false;
        player.psLevelUpButtonEnabled = false;

        player.statusUi.SetDataAsOtherPlayer(_info);
    }

    private void OnEnableTab(int _index)
    {
        playerTable.ReShowColumnS(MoPlayerTableTab._VisibleColumnS[_index], _index);
    }

    private void OnPlayerNameClick(long _serial)
    {
        MoPlayerInfoPopup.instance.Show(_serial, false);
    }

    #region Unity

    private void Awake()
    {
        // Runs once, so tabS must already be filled, either serialized or through the Load tabs
        // menu.
        tabManager.Initialize(OnEnableTab);

        playerTable.OnNameClick = OnPlayerNameClick;
    }

    [ContextMenu("Load tabs")]
    private void LoadTabs()
    {
        if (tabManager == null)
            tabManager = new TabManager();

        tabManager.CollectSubtabS(root);
    }

    #endregion
}
