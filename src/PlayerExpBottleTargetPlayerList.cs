/*
 * Keeps a scrollable grid of items, one per team player, and maps each player serial to its item
 * so highlights can be toggled. The first LoadTargetPlayerList builds the items through Init.
 * Every call then shows them all, recomputes their predicted levels for the given extraction
 * amounts, lays out the grid and keeps the scroll panel in bounds.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerExpBottleTargetPlayerList : MonoBehaviour {
    [SerializeField] private UIDraggablePanel dragPanel;
    [SerializeField] private F1GridHelper grid;
    [SerializeField] private GameObject prefab;

    /// <summary>
    /// Keyed by nPlayerSrl; Dictionary.Add throws if two players share a serial.
    /// </summary>
    private Dictionary<long, PlayerExpBottleTargetPlayerListItem> mPlayers = new Dictionary<long, PlayerExpBottleTargetPlayerListItem>();

    bool isInit = false;

    public void Init()
    {
        grid.RemoveChild();
        mPlayers.Clear();

        List<PlayerInfo> lPlayerList = Singleton<UserManager>.UniqueInstance.TeamInfo.m_lPlayerList;
        // Sorting before creation fixes the item order; each object is named by its zero-padded
        // index, e.g. the sixth becomes "005".
        lPlayerList.SortPlayers();

        for (int i = 0; i < lPlayerList.Count; ++i)
        {
            PlayerInfo playerInfo           = lPlayerList[i];

            GameObject frontgameObject      = Instantiate(prefab) as GameObject;
            frontgameObject.name            = i.ToString("D3");
            frontgameObject.transform.parent = grid.transform;
            frontgameObject.transform.localScale = Vector3.one;
            frontgameObject.transform.localPosition = Vector3.zero;
            frontgameObject.SetActive(true);

            PlayerExpBottleTargetPlayerListItem ui = frontgameObject.GetComponent<PlayerExpBottleTargetPlayerListItem>();
            ui.SetPlayerInfo(playerInfo);
            mPlayers.Add(playerInfo.nPlayerSrl, ui);
            // Items start hidden and are shown only by LoadTargetPlayerList.
            frontgameObject.SetActive(false);
        }
    }

    public void LoadTargetPlayerList(long[] extractionExp)
    {
        // The item set is built once per component; later calls reuse it with the team list as it
        // was then.
        if ( !isInit )
        {
            Init();
            isInit = true;
        }

        int childCount = grid.transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            Transform frontTransform = grid.transform.GetChild(i);
            PlayerExpBottleTargetPlayerListItem frontItem = frontTransform.GetComponent<PlayerExpBottleTargetPlayerListItem>();
            frontTransform.gameObject.SetActive(true);
            // UpdateExp also clears each item's selection, so any highlight must be reapplied
            // after this call.
            frontItem.UpdateExp(extractionExp);
        }

        grid.Reposition();


        dragPanel.RestrictWithinBounds(true);
    }


    public void OnSelectPlayer( long _playerSrl, bool isSelected )
    {
        PlayerExpBottleTargetPlayerListItem item = null;
        // A serial with no item is ignored.
        if (mPlayers.TryGetValue(_playerSrl, out item))
            item.SetSelected(isSelected);
    }
}
