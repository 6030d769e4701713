using UnityEngine;

/// <summary>
/// 능력치를 초기화하기 위해 사용되는 버튼을 제어한다.<para />
/// 능력치 소모 여부를 검사하여 중지창을 띄운다.<para/>
/// 마우스가 올라올경우 범프의 표시를 실행한다.<para />
/// 보유 능력치 수치도 함께 표시한다.
/// </summary>
public class ButtonResetAttributePoint : MonoBehaviour
{
    [SerializeField]
    private UILabel labelCost = null;

    [SerializeField]
    private GameObject popupPrefab = null;

    [SerializeField]
    private GameObject goBtnReset = null;

    [SerializeField]
    private PlayerInformation_ConstAttribute constAttribute = null;

    [SerializeField]
    private BuildFilledCircleMesh constTriangle = null;

    private PlayerInfo playerInfo = null;

    void Start()
    {
        // 보유 트라이앵글 표기
        if( constTriangle != null )
        {
            constTriangle.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 함수 파라미터인 PlayerInfo로 세팅한다.<para />
    /// 필드에 playerInfo가 없으면 아무 동작도 하지 않는다.
    /// </summary>
    /// <param name="_playerInfo">PlayerInfo Data</param>
    public void Set(PlayerInfo _playerInfo)
    {
        playerInfo = _playerInfo;

        // 160001 is the shop item for the reset. If the item is not found, the cost label keeps
        // its previous text.
        var findItem = Singleton<ShopManager>.UniqueInstance.GetItemInfo(160001);
        if (findItem != null)
        {
            labelCost.text = findItem.GetCost().ToString();
        }

        // 툴팁
        goBtnReset.SendMessage("SetTooltipData", playerInfo, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// 능력치 초기화 버튼 이벤트 관리<para />
    /// 정말로 초기화 할건지 확인하는 팝업을 화면에 표시한다.
    /// </summary>
    private void OnClicked()
    {
        // Set has not been called yet.
        if (playerInfo == null)
        {
            return;
        }

        // 정산 후, Market에 무료로 만들어저 있는 선수가 들어간다. (실제 Traded 처리와 Market 중개 순서가 SMS + CSN으로 도주할 경우의 불상사 우려)
        // dev-6969
        if (Singleton<UserManager>.UniqueInstance.TeamInfo.GetPlayerBySrl(playerInfo.nPlayerSrl) == null)
        {
            F1Logger.Logger.Log(string.Format("ButtonResetAttributePoint, Not My Player, {0}", playerInfo.nPlayerSrl));
            return;
        }

        if (playerInfo.ePlayerLock == PlayerInfo.E_LOCK_TYPE.MARKET)
        {
            Util.AddMessageBox(ErrorCode.E_TYPE.ITEM_CANNOT_SELECT_MARKET_PLAYER);
            return;
        }

        // With no points spent there is nothing to reset, so nothing is charged.
        if (playerInfo.GetUsedAttributePoint() == 0)
        {
            Util.AddMessageBox(ErrorCode.E_TYPE.ITEM_NO_USING_STATPOINT);
            return;
        }

        var ci = Singleton<ShopManager>.UniqueInstance.GetItemInfo(160001);
        if (ci != null)
        {
            var error = ci.CanBuyItem();
            // ITEM_ERROR_CODE_BEGIN is what CanBuyItem returns when the purchase is allowed.
            if (error == ErrorCode.E_TYPE.ITEM_ERROR_CODE_BEGIN)
            {
                // The popup confirms and carries out the reset. This button only checks the
                // conditions.
                var pref = GameObject.Instantiate(popupPrefab) as GameObject;
                if (pref != null)
                {
                    var popup = pref.GetComponent<ResetPlayerStatPopup>();
                    popup.SetPlayerInfo(playerInfo);
                }
            }
            else
            {
                ci.BuyResultFailAction(error);
            }
        }
        else
        {
            Util.AddMessageBox(ErrorCode.E_TYPE.ITEM_NO_INFO);
        }
    }

    /// <summary>
    /// 능력치 초기화 버튼 안에 마우스가 올라왔을때 처리하는 범프 표시 기능
    /// </summary>
    private void OnMouseOver()
    {
        if (playerInfo == null)
        {
            return;
        }

        // The bump shows the player's base data from permanent data, not the current stats.
        var pPlayer = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(playerInfo.nPlayerID);
        if (pPlayer == null)
        {
            return;
        }

        if (constAttribute != null)
        {
            constAttribute.Show(pPlayer);
        }
        // dev-13541, dev-13587
        if (constTriangle != null)
        {
            // 스탯을 아직 다 찍지 않아서 120~600까지가 안될 수도 있다. 6으로 나눠서 100으로 맞춰줌.
            constTriangle.SetAttackFlag(true, (pPlayer.caVarAttr.GetOffenseStatSum() / 600f * 100f));
            constTriangle.SetDefenseFlag(true, (pPlayer.caVarAttr.GetDefenseStatSum() / 600f * 100f));
            constTriangle.SetPMFlag(true, (pPlayer.caVarAttr.GetPMStatSum() / 600f * 100f));
            constTriangle.gameObject.SetActive(true);
            constTriangle.SetTrianglePos();
        }
    }

    private void OnMouseOut()
    {
        // Without constAttribute the triangle is not hidden either, so both should be assigned
        // together.
        if (constAttribute == null)
        {
            return;
        }

        constAttribute.Hide();

        if (constTriangle != null)
        {
            constTriangle.gameObject.SetActive(false);
        }
    }
}
