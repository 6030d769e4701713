/*
 * Fills the friendly-match center panel with the server time shifted by nBaseTimeMinutes, the
 * energy cost, remaining matches out of the daily allowance, and the ticket count. Start registers
 * UpdateRemaining for settings refreshes and UpdateTicketCount for ticket use. OnDestroy removes
 * both, so neither callback reaches this panel's labels after it is destroyed.
 */
using UnityEngine;

public class FriendlyMatchCenterInfo : MonoBehaviour
{
    public UILabel labelNowTime;

    public FriendlyModifyButton modifyButton;

    public UILabel labelButton;
    public UILabel labelEnergyCost;
    public UILabel labelRemainValue;
    public UILabel labelTicketCount;

    int nBaseTimeMinutes;

    private void Start() {
        Singleton<TFSettingManager>.UniqueInstance.AddRefreshDelegate(UpdateRemaining);
        Singleton<UserManager>.UniqueInstance.inventoryManager.AddUseDelegate(ItemCode.E_CODE.FRIENDLY_MATCH_TICKET, UpdateTicketCount);
    }

    private void OnDestroy()
    {
        Singleton<TFSettingManager>.UniqueInstance.DeleteRefreshDelegate(UpdateRemaining);
        Singleton<UserManager>.UniqueInstance.inventoryManager.DeleteUseDelegate(ItemCode.E_CODE.FRIENDLY_MATCH_TICKET, UpdateTicketCount);
    }

    void OnEnable()
    {
        UpdateRemaining();
    }

    public void UpdateRemaining()
    {
        int iRemaining = Singleton<UserManager>.UniqueInstance.GetRemainingFriendlyMatchCount();
        // For example, 3 remaining of 5 per day reads as the string-table label followed by " :
        // 3/5".
        labelRemainValue.text = Util.GetCombineString( StringTable.Get(90008), " : ", iRemaining.ToString(),"/",
             Singleton<TFSettingManager>.UniqueInstance.GetFriendlyMatchCountPerDay().ToString() );
    }

    void UpdateTicketCount(bool anything = false)
    {
        labelTicketCount.text = Singleton<UserManager>.UniqueInstance.inventoryManager.GetItemCount( ItemCode.E_CODE.FRIENDLY_MATCH_TICKET ).ToString();
    }

    public void SetFriendlyCenterInfo()
    {
        // Returns before touching anything when either label is unassigned.
        if (labelEnergyCost == null || labelRemainValue == null)
            return;

        // 시간 
        System.DateTime nowTime = ServerTimer.Now;
        nowTime = nowTime.AddMinutes(nBaseTimeMinutes);
        labelNowTime.text = Util.GetCombineString(nowTime.Hour.ToString("D2")," : ", nowTime.Minute.ToString("D2")); 

        // 버튼 
        labelButton.text = Singleton<StringTable>.UniqueInstance.GetString(110000002);
        modifyButton.goMatchTimeList.SetActive(false);
        // The modify button receives the same minute offset that shifted the displayed time.
        modifyButton.iModifyTime = nBaseTimeMinutes;
       
        // 정보 
        labelEnergyCost.text = Util.GetCombineString(StringTable.Get(90007)," : ",(-5).ToString());
        UpdateRemaining();
        UpdateTicketCount(false);
    }

}
