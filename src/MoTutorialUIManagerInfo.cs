/*
 * Fills a header panel in Start with the current user's team, manager, level, item counts and
 * currency values, read from the UserManager singleton and its inventory.
 */
using UnityEngine;

public class MoTutorialUIManagerInfo : MonoBehaviour {

    [SerializeField]
    private MediumEmblemUi teamEmblem;
    [SerializeField]
    private UILabel teamName;
    [SerializeField]
    private UILabel teamStat;
    [SerializeField]
    private UILabel userName;
    [SerializeField]
    private UITexture userPhoto;
    [SerializeField]
    private UITexture flag;
    [SerializeField]
    private UILabel level;

    [SerializeField] private UILabel labelTreatmentPack;
    [SerializeField] private UILabel labelHealthDrink;
    [SerializeField] private UILabel labelSportDrink;
    [SerializeField] private UILabel labelEnergy;
    [SerializeField] private UILabel labelCash;
    [SerializeField] private UILabel labelPoint;
    [SerializeField] private UILabel labelFP;

	// Use this for initialization
	void Start ()
	{
        // Runs once, so the panel shows a snapshot and this class never refreshes it.
        UserInfo tUserInfo = Singleton<UserManager>.UniqueInstance.GetUserInfo();

        // The emblem and flag objects are deactivated here, and nothing in this method turns them
        // back on.
        teamEmblem.gameObject.SetActive(false);
        teamEmblem.id = tUserInfo.TeamEmblem;
        teamName.text = tUserInfo.StrTeamName;
        teamStat.text = tUserInfo.TeamStatForDisplay.ToString();
        userName.text = tUserInfo.StrManagerName;

        flag.gameObject.SetActive(false);
        MoFlagUi.Build(flag, tUserInfo.Nationality, null);

        level.text = tUserInfo.ManagerLevel.ToString();

        InventoryManager inv = Singleton<UserManager>.UniqueInstance.inventoryManager;
        // Item counts are shown as plain integers.
        labelTreatmentPack.text = inv.GetItemCount(ItemCode.E_CODE.TREATMENT_PACK).ToString();
        labelHealthDrink.text = inv.GetItemCount(ItemCode.E_CODE.HEALTH_PACK).ToString();
        labelSportDrink.text = inv.GetItemCount(ItemCode.E_CODE.CONDITION_DRINK).ToString();
        // Energy, cash, point and friend point values are cast to int before formatting.
        labelEnergy.text = Util.GetMobileCostLabelStringMK((int)tUserInfo.Energy);
        labelCash.text = Util.GetMobileCostLabelStringMK((int)tUserInfo.Cash);
        labelPoint.text = Util.GetMobileCostLabelStringMK((int)tUserInfo.Point);
        labelFP.text = Util.GetMobileCostLabelStringMK((int)tUserInfo.FriendPoint);
        
    }
}
