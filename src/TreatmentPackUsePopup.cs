/*
 * Lets the user choose how many injury days to heal for one player, and spends treatment packs at
 * three per day to do it. SetData loads the player's injury days and starts at one day.
 * OnClickButton changes the count within 0 to the injury days, and Update eases the gauge toward
 * the chosen fraction. Use either offers the shop when packs are short or sends a use-item packet.
 * The inventory callback registered while the popup is enabled refreshes the UI and closes the
 * popup on success.
 */
using UnityEngine;

/// <summary>
/// 진료 팩 사용 팝업 TreatmentPackUsePopup
/// </summary>
public class TreatmentPackUsePopup : MonoBehaviour
{
    /// <summary>
    /// fGaugeMin and fGaugeMax bound the gauge effect, which hides within 0.01 of either end.
    /// </summary>
    private float fGaugeMax = 1.0f;

    [SerializeField]
    private UILabel labelCount = null;
    [SerializeField]
    private UILabel labelCurCount = null;
    [SerializeField]
    private UISlider sliderRecoveryDay = null;
    [SerializeField]
    private UILabel labelRecoveryDay = null;
    [SerializeField]
    private GameObject objectGaugeEffect = null;
    [SerializeField]
    private UILabel labelInjuryDay = null;

    [SerializeField]
    private UIImageButton imageButtonLeft = null;
    [SerializeField]
    private UIImageButton imageButtonRight = null;

    [SerializeField]
    private UIImageButton imageButtonUse = null;

    private float fGaugeMin = 0.0f;

    private long nPlayerSrl = 0;
    private System.Action<long> onUpdatePlayerAction = null;
    private int nRecoveryDay = 0;
    private int nCurInjuryDay = 0;

    void OnEnable()
    {
        // OnDisable removes this same callback, so the popup only handles item-use results while
        // it is enabled.
        Singleton<UserManager>.UniqueInstance.inventoryManager.AddUseDelegate(ItemCode.E_CODE.TREATMENT_PACK, OnUseItem);
    }

    void OnDisable()
    {
        Singleton<UserManager>.UniqueInstance.inventoryManager.DeleteUseDelegate(ItemCode.E_CODE.TREATMENT_PACK, OnUseItem);
    }

    void Update()
    {
        float fSliderValue = sliderRecoveryDay.sliderValue;
        // The target is the chosen share of the injury; for example, 2 of 5 days gives 0.4.
        // SetData must have set a nonzero injury count for this ratio to be finite.
        float fRecoveryValue = (float)nRecoveryDay / (float)nCurInjuryDay;
        if(fSliderValue != fRecoveryValue) {
            // Each frame closes part of the gap, scaled by 6 times deltaTime. Clamping between the
            // current value and the target keeps a long frame from overshooting. For example,
            // going from 0.2 toward 0.4 with deltaTime 0.05 moves to 0.26.
            sliderRecoveryDay.sliderValue = Mathf.Clamp(fSliderValue + (fRecoveryValue - fSliderValue) * Time.deltaTime * 6.0f, Mathf.Min(fSliderValue, fRecoveryValue), Mathf.Max(fSliderValue, fRecoveryValue));
        }
        objectGaugeEffect.SetActive(sliderRecoveryDay.sliderValue > fGaugeMin + 0.01f && sliderRecoveryDay.sliderValue < fGaugeMax - 0.01f);
    }

    public void SetData(long _nPlayerSrl, System.Action<long> _onUpdatePlayerAction)
    { 
        nPlayerSrl = _nPlayerSrl;
        onUpdatePlayerAction = _onUpdatePlayerAction;

        PlayerInfo playerInfo = Singleton<UserManager>.UniqueInstance.TeamInfo.GetPlayerBySrl(nPlayerSrl);
        if (playerInfo != null) {
            nCurInjuryDay = playerInfo.InjuryDays;
            // The popup opens with one day chosen, so the gauge starts at 1 over the injury days,
            // for example 0.25 for four days.
            nRecoveryDay = 1;
            fGaugeMin = 0.0f;
            sliderRecoveryDay.sliderValue = (float)nRecoveryDay / (float)nCurInjuryDay;

            labelCurCount.text = string.Format(Singleton<StringTable>.UniqueInstance.GetString(10103), Singleton<UserManager>.UniqueInstance.inventoryManager.GetItemCount(ItemCode.E_CODE.TREATMENT_PACK));

            UpdateUI();
        }
    }

    private void UpdateUI()
    {
        // The cost is three packs per day; for example, 2 days shows 6.
        labelCount.text = (nRecoveryDay * 3).ToString();
        TextLocalize();
        // Left and Use are disabled at zero days, and Right is disabled at the full injury count.
        imageButtonLeft.isEnabled = nRecoveryDay > 0;
        imageButtonRight.isEnabled = nRecoveryDay < nCurInjuryDay;
        imageButtonUse.isEnabled = nRecoveryDay > 0;

        gameObject.ActiveLayoutReposition();
    }
    private void TextLocalize()
    {
        int nLocalizedNum = 10106;
        labelRecoveryDay.text = string.Format(Singleton<StringTable>.UniqueInstance.GetString(nLocalizedNum), nRecoveryDay);
        labelInjuryDay.text = string.Format(Singleton<StringTable>.UniqueInstance.GetString(nLocalizedNum), nCurInjuryDay);
    }

    private void OnClickButton(int _nDelta)
    {
        nRecoveryDay += _nDelta;
        // The clamp keeps the count between 0 and nCurInjuryDay whatever delta a button sends.
        nRecoveryDay = Mathf.Clamp(nRecoveryDay, 0, nCurInjuryDay);
        UpdateUI();
    }

    private void OnClickOk()
    {
        OnClickUse();
    }

    private void OnClickUse()
    {
        // 사용
        if(imageButtonUse.isEnabled) {
            // 갯수 체크
            if (Singleton<UserManager>.UniqueInstance.inventoryManager.GetItemCount(ItemCode.E_CODE.TREATMENT_PACK) < nRecoveryDay * 3) {
                // When there are fewer packs than three per chosen day, a message box offers to go
                // to the shop's recovery tab and no packet is sent.
                int nLocalizedNum = 10108;
                Util.AddMessageBoxWithImg(nLocalizedNum, "treatmentpack", MessageBox.TYPE.OK_CANCEL, OnGotoShopPage);
                return;
            }

            if (nRecoveryDay > 0) {
                if(null != onUpdatePlayerAction) {
                    // The caller's player update action is added to the packet handler's event
                    // before the packet is sent.
                    Singleton<PacketHandler>.UniqueInstance.OnUpdatePlayerAction += onUpdatePlayerAction;
                }

                NetworkModule.OutPacket packet = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_UseItem);
                // The fields are written in this order: a fixed 4-byte value, the player serial,
                // then the pack count as 8 bytes.
                packet.Encode4(40000);
                packet.Encode8(nPlayerSrl);
                packet.Encode8(nRecoveryDay * 3);       // (진료팩 사용갯수 = 선택한 부상선수의 일수 * 3)
                MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(packet, Protocol.EINTERCLIENT.NUM_IC);   // 패킷 전송
            }
        }
    }

    private void OnGotoShopPage()
    {
        Singleton<ShopManager>.UniqueInstance.eSelectTab = ShopUIController.E_TAB_TYPE_DETAIL.RECOVERY;
        UtilObject.UniqueInstance.CheckChangeInformation("Shop");
    }

    private void OnUseItem(bool isSuccess)
    {
        // 실패시 이후 처리 X
        if(! isSuccess) {
            // A failed use leaves the popup open with its current choice.
            return;
        }

        // Every object under the UI root that has an UpdateUIInjury handler gets the message;
        // objects without one are skipped. The general UI is then refreshed and the popup removed.
        NGUITools.GetRoot(gameObject).BroadcastMessage("UpdateUIInjury", SendMessageOptions.DontRequireReceiver);
        Util.UpdateUI();   // UI 갱신
       Destroy(gameObject);
    }
}
