/*
 * Builds the continent list from table data on the first Build and only refreshes it on later
 * ones. Each continent gets its own check-flag instance and reports clicks here. Clicks on locked
 * continents stop here and never reach the selection callback.
 */
using UnityEngine;

public class MoTourContinentUi : MonoBehaviour
{
    [SerializeField]
    private GameObject ContinentPrefab;

    [SerializeField]
    private GameObject CheckTourFlagPrefab;

    [SerializeField]
    private UnityEngine.Transform ContinentListParent;

    private System.Action<int> SelectAction;
    private MoTourContinent[] ContinentList;

    public void Build(System.Action<int> _action)
    {
        // The callback is replaced on every Build, including when only syncing.
        SelectAction = _action;

        if (ContinentList == null)
            Create();
        else
            Sync();
    }

    private void Create()
    {
        ClearList();

        var dataList = Singleton<TFPermanentData>.UniqueInstance.GetTourContinentList();

        // With no continents, ContinentList stays null, so the next Build tries Create again.
        if (dataList.Count == 0) return;

        ContinentList = new MoTourContinent[dataList.Count];

        for (int i = 0; i < dataList.Count; i++)
        {
            var data = dataList[i];

            var continentObject = Instantiate(ContinentPrefab) as GameObject;
            var continent = continentObject.GetComponent<MoTourContinent>();

            var checkFlagObject = Instantiate(CheckTourFlagPrefab) as GameObject;
            var checkFlag = checkFlagObject.GetComponent<MoCheckTourFlag>();


            // i becomes the continent's zero-based index for its user-info lookups.
            continent.Create(i, data, checkFlag, ContinentListParent);
            continent.OnClickAction = OnClickItem;
            ContinentList[i] = continent;
        }
    }

    private void Sync()
    {
        for (int i = 0; i < ContinentList.Length; ++i)
            ContinentList[i].Sync();
    }

    private void ClearList()
    {
        if (ContinentList == null) return;

        for (int i = 0; i < ContinentList.Length; i++)
        {
            MoTourContinent mo = ContinentList[i];
            // Destroy takes effect at the end of the frame, so detaching first removes the entry
            // from the parent right away.
            mo.transform.parent = null;
            Destroy(mo.gameObject);
        }

        ContinentList = null;
    }

    private void OnClickItem(MoTourContinent _continet)
    {
        TOURSTATE state = _continet.state;

        if (state == TOURSTATE.STATE_LOCK) return;

        SelectAction(_continet.Id);
    }
}
