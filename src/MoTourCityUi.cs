/*
 * Shows the cities of one tour country as a scrolling list. It rebuilds the entries only when the
 * country changes, otherwise refreshes the entries already there, and then scrolls to the given
 * city. Entries are added or refreshed one at a time in coroutines, with a short wait between
 * each. After every Build it checks whether a treasure right behind the last cleared stage is
 * still unopened. If so, it shows a popup whose closing sends an open request to the server, and
 * the reply refreshes the list and checks again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoTourCityUi : MonoBehaviour
{
    [SerializeField] private MoTourList list;
    [SerializeField] private GameObject cityPrefab;
    [SerializeField] private GameObject treasurePrefab;
    [SerializeField] private GameObject checkTourFlagPrefab;
    [SerializeField] private MoTourCityInfo cityInfo;
    [SerializeField] private MoTourTreasureInfo treasureInfo;
    [SerializeField] private MoTourTreasureOpenPopup treasureOpenPopup;
    private Action onSelectCity;

    /// <summary>
    /// Starts at -1, so the first Build always takes the create path.
    /// </summary>
    int countryId = -1;
    [SerializeField]
    private float buildDelayTime = 0.05f;

    public delegate void Action(int _cityId);

    public void Build(int _countryId, int _cityId, Action _onSelectCity)
    {
        onSelectCity = _onSelectCity;

        // countryId is updated before the coroutine starts, so the treasure check below already
        // reads the new country's cities.
        if (countryId != _countryId)
        {
            countryId = _countryId;
            StartCoroutine(_LazyCreate(_cityId));
        }
        else
        {
            StartCoroutine(_LazySync(_cityId));
        }

        _CheckOpenableTreasure(_cityId);
    }

    private void _CheckOpenableTreasure(int _cityId)
    {
        PVEInfo pvEInfo = Singleton<UserManager>.UniqueInstance.PveInfo;

        // Without a clear record for the selected continent there is no stage to compare against,
        // so no popup is shown.
        if (!pvEInfo.dictClearTourMap.ContainsKey(pvEInfo.SelectedContientId)) return;

        TFPermanentData tfData = Singleton<TFPermanentData>.UniqueInstance;
        List<TFTourCity> cityList = tfData.GetTourCityList(countryId);
        int currentStageId = pvEInfo.dictClearTourMap[pvEInfo.SelectedContientId];
        // Only the first city whose treasure is in the open map and unopened is examined; the loop
        // breaks after it whether or not the popup opens.
        for (int i = 0; i < cityList.Count; i++)
        {
            TFTourStage stageData = tfData.GetTourStage(cityList[i].nCityID);
            int treasureId = stageData.nTreasureID;
            if (treasureId == 0) continue;

            Debug.LogWarning("nStageID :  " + stageData.nStageID + "   treasureID : " + treasureId);
            Debug.LogWarning("currentStageId :  " + currentStageId);

            byte isOpened = 0;
            if (pvEInfo.dictTreasureOpen.TryGetValue(treasureId, out isOpened) == false) continue;

            if (isOpened == 1) continue;

            // The popup appears only when the recorded stage is exactly one past the treasure's
            // stage, e.g. a treasure on stage 10204 with a record of 10205.
            if (currentStageId == (stageData.nStageID + 1))
            {
                treasureOpenPopup.CloseDelegate = () => { _RequestOpenTreasure(_cityId); };
                treasureOpenPopup.Activate(stageData.nStageID, treasureId);
            }

            break;
        }
    }

    private void _RequestOpenTreasure(int _cityId)
    {
        // The reply handler is set before the packet is sent, so it is in place when the result
        // arrives; it carries the city id for the refresh.
        Singleton<PacketHandler>.UniqueInstance.OnTreasureResultAction = () => _ResponseOpenTreasure(_cityId);

        NetworkModule.OutPacket packet = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_TreasureOpen);
        packet.Encode4(treasureOpenPopup.StageId);
        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(packet, Protocol.EINTERCLIENT.NUM_IC);
    }

    private void _ResponseOpenTreasure(int _cityId)
    {
        StartCoroutine(_LazySync(_cityId));
        // Checking again lets the next unopened treasure raise its own popup after this one is
        // opened.
        _CheckOpenableTreasure(_cityId);
    }

    private IEnumerator _LazyCreate(int _cityId)
    {
        TFPermanentData permanentData = Singleton<TFPermanentData>.UniqueInstance;
        TFTourCountry countryData = permanentData.GetTourCountry(countryId);
        List<TFTourCity> cityDataList = permanentData.GetTourCityList(countryId);

        // Entries of the previous country are cleared before new ones are pushed.
        list.ClearList();

        int i = 0;
        while (i < cityDataList.Count)
        {
            var cityData = cityDataList[i];
            GameObject city = Instantiate(cityPrefab) as GameObject;
            MoTourCity cityLogic = city.GetComponent<MoTourCity>();
            GameObject checkTourFlag = Instantiate(checkTourFlagPrefab) as GameObject;

            list.PushBack(city.transform);
            cityLogic.Create(
                i,
                cityData,
                countryData.nOrder,
                checkTourFlag,
                OnSelectCity,
                OnReward);
            // Waiting after each push makes entries appear one by one; a treasure entry follows
            // right after its city and shares its index.
            yield return new WaitForSeconds(buildDelayTime);

            TFTourStage stageData = permanentData.GetTourStage(cityData.nCityID);
            if (stageData.nTreasureID != 0)
            {
                GameObject treasure = Instantiate(treasurePrefab) as GameObject;
                MoTourTreasure treasureLogic = treasure.GetComponent<MoTourTreasure>();

                list.PushBack(treasure.transform);
                treasureLogic.Create(stageData.nTreasureID, i, OnTreasureInfo);
                yield return new WaitForSeconds(buildDelayTime);
            }

            i++;
        }

        // Runs only after every entry is pushed, so the scroll works on the full list.
        list.ResetPanelPosition();

        ScrollToCurrentItem(_cityId);
    }

    /// <summary>
    /// TFData를 다시 읽지 않는다.
    /// </summary>
    private IEnumerator _LazySync(int _cityId)
    {
        Transform parent = list.ListParent;

        // Every child is hidden first, so each can reappear one at a time below.
        for (int i = 0; i < parent.childCount; ++i)
            parent.GetChild(i).gameObject.SetActive(false);

        for (int i = 0; i < parent.childCount; ++i)
        {
            GameObject child = parent.GetChild(i).gameObject;
            child.SetActive(true);
            // Unity's SendMessage logs an error when no component on the child handles Sync, so
            // city and treasure entries both need one.
            child.SendMessage("Sync");
            yield return new WaitForSeconds(buildDelayTime);
        }

        ScrollToCurrentItem(_cityId);
    }


    private void ScrollToCurrentItem(int _cityId)
    {
        // No scrolling when the list already fits in the panel.
        if (list.IsWithinPanel) return;

        Transform parent = list.ListParent;

        for (int i = 0; i < parent.childCount; ++i)
        {
            GameObject child = parent.GetChild(i).gameObject;
            // Treasure entries have no MoTourCity component and are passed over.
            MoTourCity city = child.GetComponent<MoTourCity>();
            if (city != null && city.Id == _cityId)
            {
                // Scrolls by the negated local y of the matching city; with no match the scroll
                // position is left as it was.
                list.ScrollAbsolute(-city.transform.localPosition.y);
                break;
            }
        }
    }

    #region callback
    private void OnSelectCity(int _cityId)
    {
        onSelectCity(_cityId);
    }

    private void OnReward(int _cityId)
    {
        // The city id passed by the entry is used both as stage id and city id by the info panel.
        cityInfo.Activate(_cityId);
    }

    private void OnTreasureInfo(int _treasureId)
    {
        treasureInfo.Activate(_treasureId);
    }
    #endregion
}
