/*
 * Drives one row of the skill-buy list. UpdateUI fills the labels, costs, icon and position
 * markers from a skill and the player. IsSpecificSkill decides whether the skill targets the
 * player's preferred position, and the two comparers order rows by that flag, then by name.
 * OnInsertSkill checks cash and points and opens a confirm box. Confirming sends OnInsertSkill
 * with the skill id to the object four parents above the row.
 */
using UnityEngine;
using F1SimulationEngine;

public class PlayerInformation_InsertSkillPopupDataSetter : MonoBehaviour , System.IComparable<PlayerInformation_InsertSkillPopupDataSetter>
{
    public PlayerInfo pInfo;

    public int nSkillID;

    public UISprite spriteIcon;
    
    public UILabel labelName;
    public UILabel labelExplane;

    public GameObject objectSpecificPosition;
    public GameObject objectAttackPosition;
    public GameObject objectDefensePosition;
    public GameObject objectMidfieldPosition;
    public GameObject objectGKPosition;

    public UILabel labelCashCost;
    public UILabel labelPCost;
    public TFSkillLevel pSkill;

    [SerializeField]
    private UITexture texMobileSkill;

    [SerializeField]
    private float positionMarkerBegin = -195f;
    [SerializeField]
    private float positionMarkerWidth = 34f;

    /// <summary>
    /// Places the visible position markers from left to right. Each active marker takes the current
    /// x and moves it on by the stride, while hidden markers take no space. Because it is a struct
    /// held in a local, Run changes that local in place.
    /// </summary>
    public struct PositionMarkerLayout
    {
        private float stride;
        private float current;

        public PositionMarkerLayout( float _begin, float _width)
        {
            current = _begin;
            stride = _width;
        }

        public void Run(GameObject _marker, bool _active)
        {
            _marker.SetActive(_active);
            if (_active)
            {
                Transform tf = _marker.transform;
                Vector3 pos = tf.localPosition;
                pos.x = current;
                tf.localPosition = pos;

                current += stride;
            }
        }
    }


    // Use this for initialization
	void Start () 
    {
	    
	}
	
	// Update is called once per frame
	void Update () 
    {
	    
	}

    /// <summary>
    /// Maps the preferred position code to a line (1–5 defense, 6–20 midfield, 21–23 striker, 0
    /// goalkeeper) and returns the skill's flag for that line; code 12 with bMidSpecificPosition
    /// set gives true. Skills for every position, and codes outside these ranges, give false.
    /// </summary>
    public static bool IsSpecificSkill(PlayerInfo pInfo, TFSkillLevel pSkill)
    {
        if (pSkill.bAllSpecificPosition == true)    
        {
            return false;
        }

        if (pInfo.caConstAttr.nPreferPosition1 >= 1 && pInfo.caConstAttr.nPreferPosition1 <= 5)
        {
            if (pSkill.bDefSpecificPosition == true)
            {
                return true;
            }
        }
        else if (pInfo.caConstAttr.nPreferPosition1 >= 6 && pInfo.caConstAttr.nPreferPosition1 <= 20)
        {
            if (pSkill.bMidSpecificPosition == true)
            {
                return true;
            }
        }
        else if (pInfo.caConstAttr.nPreferPosition1 >= 21 && pInfo.caConstAttr.nPreferPosition1 <= 23)
        {
            if (pSkill.bStSpecificPosition == true)
            {
                return true;
            }
        }
        else if (pInfo.caConstAttr.nPreferPosition1 == 0)
        {
            if (pSkill.bGkSpecificPosition == true)
            {
                return true;
            }
        }

        return false;
    }

    public int CompareTo(PlayerInformation_InsertSkillPopupDataSetter other)
    {
        int nCompareValue = 0;

        bool thisIsSpecificSkill = IsSpecificSkill(pInfo, pSkill);
        bool otherIsSpecificSkill = IsSpecificSkill(other.pInfo, other.pSkill);
        // bool.CompareTo puts false before true, so here non-specific skills come first, then
        // skills are ordered by string.CompareTo on their names.
        nCompareValue = thisIsSpecificSkill.CompareTo(otherIsSpecificSkill);
        if (nCompareValue != 0)
        {
            return nCompareValue;
        }

        string szThisName = pSkill.sName;
        string szOtherName = other.pSkill.sName;
        nCompareValue = szThisName.CompareTo(szOtherName);
        if (nCompareValue != 0)
        {
            return nCompareValue;
        }

        return 0;
    }

    public static int SortBySpecific(PlayerInformation_InsertSkillPopupDataSetter a, PlayerInformation_InsertSkillPopupDataSetter b)
    {
        int nCompareValue = 0;

        bool bThisIsSpecificSkill = IsSpecificSkill(a.pInfo, a.pSkill);
        bool bOtherIsSpecificSkill = IsSpecificSkill(b.pInfo, b.pSkill);
        // Negating both flags reverses that order so specific skills lead; the list controller
        // sorts with this comparer.
        bThisIsSpecificSkill = !bThisIsSpecificSkill;
        bOtherIsSpecificSkill = !bOtherIsSpecificSkill;
        nCompareValue = bThisIsSpecificSkill.CompareTo(bOtherIsSpecificSkill);
        if (nCompareValue != 0)
        {
            return nCompareValue;
        }

        string szThisName = a.pSkill.sName;
        string szOtherName = b.pSkill.sName;
        nCompareValue = szThisName.CompareTo(szOtherName);
        if (nCompareValue != 0)
        {
            return nCompareValue;
        }

        return 0;
    }


    public void OnInsertSkill()
    {
        UserInfo ui = Singleton<UserManager>.UniqueInstance.UserInfo;
        TFSkillLevel skillInfo = Singleton<TFPermanentData>.UniqueInstance.GetSkillLevelInfo(nSkillID);

        // Cash is checked before points. A cash shortfall only shows an error, while a point
        // shortfall opens a box whose OK goes to the shop.
        if (ui.Cash < skillInfo.nCashCost)
        {
            Util.AddMessageBox(ErrorCode.E_TYPE.ITEM_NOT_ENOUGH_CASH);
            return;
        }

        if (ui.Point < skillInfo.nPCost)
        {
            Util.AddMessageBox(100000, MessageBox.TYPE.OK_CANCEL, OnGotoShopPage, null);
            return;
        }

        Util.AddMessageBox(260003, MessageBox.TYPE.OK_CANCEL, OnSendInsertSkill, null);
    }


    void OnGotoShopPage()
    {
        // The tab is set before CheckChangeInformation, so it is already in place when the shop
        // page is requested.
        Singleton<ShopManager>.UniqueInstance.eSelectTab = ShopUIController.E_TAB_TYPE_DETAIL.MONEY;
        UtilObject.UniqueInstance.CheckChangeInformation("Shop");
    }

    /// <summary>
    /// The row is parented to the list grid, so four parents up is the grid's third ancestor.
    /// SendMessage logs an error if nothing on that object has OnInsertSkill.
    /// </summary>
    void OnSendInsertSkill()
    {
        // 스킬 장착 판정
        transform.parent.parent.parent.parent.gameObject.SendMessage("OnInsertSkill", nSkillID);
    }

    public bool UpdateUI( PlayerInfo pPlayerInfo, TFSkillLevel pSkillInfo)
    {
        pInfo = pPlayerInfo;
        pSkill = pSkillInfo;

        nSkillID = pSkillInfo.nSkillID;

        texMobileSkill.gameObject.SetActive(false);
        MoLargeSkillUi.Build(texMobileSkill, pSkillInfo.nSkillID, null);

        labelName.stringId = pSkillInfo.nNameStringID;
        labelExplane.stringId = pSkillInfo.sSkillExplaneStringID;
        // Adding string.Empty turns the integer cost into plain text, so 1500 shows as 1500 with
        // no separators.
        labelCashCost.text = pSkillInfo.nCashCost + string.Empty;
        labelPCost.text = pSkillInfo.nPCost + string.Empty;

        // 특화스킬인가 보여주기.
        bool bIsSpecificSkill = IsSpecificSkill(pPlayerInfo, pSkillInfo);

        objectSpecificPosition.SetActive(bIsSpecificSkill);

        // Markers are laid out in the order striker, midfield, defense, goalkeeper. With the
        // striker and defense flags set and the default fields, striker sits at x = −195 and
        // defense at −161, and the rest are hidden. Skills for every position hide all four
        // markers.
        if (pSkillInfo.bAllSpecificPosition == false)
        {
            PositionMarkerLayout layout = new PositionMarkerLayout(this.positionMarkerBegin, this.positionMarkerWidth);
            layout.Run(objectAttackPosition, pSkillInfo.bStSpecificPosition);
            layout.Run(objectMidfieldPosition, pSkillInfo.bMidSpecificPosition);
            layout.Run(objectDefensePosition, pSkillInfo.bDefSpecificPosition);
            layout.Run(objectGKPosition, pSkillInfo.bGkSpecificPosition);
        }
        else
        {
            objectDefensePosition.SetActive(false);
            objectAttackPosition.SetActive(false);
            objectMidfieldPosition.SetActive(false);
            objectGKPosition.SetActive(false);
        }

        return bIsSpecificSkill;
    }
}
