/*
 * Spends one condition-drink item on a chosen player. SetPlayerSrl must run first to store the
 * target serial and callback and fill the count label. A click sends a use-item packet, and an
 * inventory use delegate, registered only while enabled, closes the popup on success.
 */
using UnityEngine;

public class ConditionUsePopup : MonoBehaviour {
    long nPlayerSrl;
    System.Action<long> onUpdatePlayerAction;

    [SerializeField]
    UILabel labelCurCount;

    void OnEnable()
    {
        // Paired with the removal in OnDisable so a disabled popup gets no use results.
        Singleton<UserManager>.UniqueInstance.inventoryManager.AddUseDelegate(ItemCode.E_CODE.CONDITION_DRINK, OnUseItem);
    }

    void OnDisable()
    {
        Singleton<UserManager>.UniqueInstance.inventoryManager.DeleteUseDelegate(ItemCode.E_CODE.CONDITION_DRINK, OnUseItem);
    }

    public void SetPlayerSrl(long _nPlayerSrl, System.Action<long> _onUpdatePlayerAction)
    {
        nPlayerSrl = _nPlayerSrl;
        onUpdatePlayerAction = _onUpdatePlayerAction;
        labelCurCount.text = string.Format(Singleton<StringTable>.UniqueInstance.GetString(10103), Singleton<UserManager>.UniqueInstance.inventoryManager.GetItemCount(ItemCode.E_CODE.CONDITION_DRINK));
    }

    void OnClickOk()
    {
        OnClickUse();
    }
    void OnClickUse()
    {
        // With no drinks, no packet is sent; OK in the message box opens the shop's recovery tab.
        if(Singleton<UserManager>.UniqueInstance.inventoryManager.GetItemCount(ItemCode.E_CODE.CONDITION_DRINK) == 0)
        {
            int nStringIndex = 10304;
            Util.AddMessageBoxWithImg(nStringIndex, "conditiondrink", MessageBox.TYPE.OK_CANCEL, OnGotoShopPage, null);
            return;
            
        }
        if (onUpdatePlayerAction != null)
        {
            // Attached before the send, so the callback is in place before any reply arrives.
            Singleton<PacketHandler>.UniqueInstance.OnUpdatePlayerAction += onUpdatePlayerAction;  
        }
        
        NetworkModule.OutPacket outPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_UseItem);
        outPacket.Encode4(60000); // m_iItemCode
        outPacket.Encode8(nPlayerSrl); // nPlayerSrl
        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(outPacket, Protocol.EINTERCLIENT.NUM_IC);
    }

    void OnGotoShopPage()
    {
        Singleton<ShopManager>.UniqueInstance.eSelectTab = ShopUIController.E_TAB_TYPE_DETAIL.RECOVERY;
        UtilObject.UniqueInstance.CheckChangeInformation("Shop");
    }

    void OnUseItem(bool isSuccess)
    {
        // A failed use leaves the popup open.
        if (!isSuccess)
            return;
        NGUITools.GetRoot(gameObject).BroadcastMessage("UpdateUICondition", SendMessageOptions.DontRequireReceiver);
        Util.UpdateUI();
        Destroy(gameObject);
    }
}
