/*
 * Fills the reward panel after a match. Initialize picks PvP or PvE, replays that mode's
 * LayoutInfo snapshot to show, place and style the field objects, then fills the manager level bar
 * and the bonus fields. PvP adds spectator revenue and friend points; PvE adds the reward item and
 * the tour location. LayoutInfo snapshots are built in the editor by BuildList from a parent's
 * children and applied at run time by ApplyList.
 */
using System;
using UnityEngine;

using F1SimulationEngine;

public class MoMatchResultReward : MonoBehaviour
{
    [Serializable]
    public class EventField
    {
        public GameObject parent;
        public UILabel value;
        public GameObject eventMarker;

        /// <summary>
        /// Tied to the parent object's active state.
        /// </summary>
        public bool Visible
        {
            get { return parent.activeSelf; }
            set { parent.SetActive(value); }
        }
        /// <summary>
        /// Always makes the field visible, even if the layout snapshot left it off. Base 100 with
        /// event 0 shows 100 and hides the marker; event 20 shows 100 [ECCD08]+ 20, where the NGUI
        /// color tag colors the bonus part.
        /// </summary>
        public void Set(int _baseValue, int _eventValue)
        {
            Visible = true;
            if (_eventValue == 0)
            {
                value.text = _baseValue.ToString();
                eventMarker.SetActive(false);
            }
            else
            {
                value.text = string.Format("{0} [{1}]+ {2}", _baseValue, "ECCD08", _eventValue);
                eventMarker.SetActive(true);
            }
        }
    }

    [Serializable]
    public class ManagerLevelField
    {
        public UILabel levelLabel;
        public UISlider expSlider;
        public UISprite prevExpSprite;
        public UILabel expRatioLabel;
        public GameObject increaseRoot;
        public UILabel increaseExpLabel;
        public Transform increaseExpBgXform;
        public GameObject levelUpMarker;

        /// <summary>
        /// prevManagerExp is the exp before this match; the new bar position uses prevManagerExp
        /// plus base and event exp, read at the new level.
        /// </summary>
        public void Set(int managerLevel, int baseExp, int eventExp, int prevManagerLevel, long prevManagerExp)
        {
            int totalExp = baseExp + eventExp;

            levelLabel.text = managerLevel.ToString();

            // Any change in level counts as a level-up, and the old-exp fill then starts from 0.
            bool levelUp = (prevManagerLevel == managerLevel) ? false : true;

            float oldPercent = levelUp ? 0.0f : UserInfo.GetManagerExpPercentSlideValue(prevManagerLevel, (int)prevManagerExp);
            // For example prevManagerExp 900 with base 80 and event 20 passes 1000.
            float newPercent = UserInfo.GetManagerExpPercentSlideValue(managerLevel, (int)(prevManagerExp + totalExp));

            prevExpSprite.fillAmount = oldPercent;
            expSlider.sliderValue = newPercent;
            // The 0.# format gives 45.7% for 0.4567 and 50% for 0.5.
            expRatioLabel.text = (newPercent * 100.0f).ToString("0.#") + "%";
            levelUpMarker.SetActive(levelUp);

            // No gain hides the increase badge.
            if (totalExp == 0)
            {
                increaseRoot.SetActive(false);
            }
            else
            {
                increaseRoot.SetActive(true);
                increaseExpLabel.text = totalExp.ToString();

                float realLabelWidth = increaseExpLabel.relativeSize.x * increaseExpLabel.transform.localScale.x;

                var increaseExpBgScale = increaseExpBgXform.localScale;
                // Background stretches to the label's rendered width plus 50, so a 60-wide label
                // gets a 110 background.
                increaseExpBgScale.x = realLabelWidth + 50.0f;
                increaseExpBgXform.localScale = increaseExpBgScale;
            }
        }
    }

    [Serializable]
    public class Item
    {
        public GameObject valueRoot;
        public GameObject noItemRoot;
		public MoItemUi itemUi;
        public UILabel quantityUi;

        public void Set(int itemId, int quantity)
        {
            // A zero id or zero quantity shows the no-item view.
            if (itemId == 0 || quantity == 0)
            {
                valueRoot.SetActive(false);
                noItemRoot.SetActive(true);
                return;
            }
            else
            {
                valueRoot.SetActive(true);
                noItemRoot.SetActive(false);
            }

            ItemInfo itemInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(itemId);

            // An unknown id leaves both the value and no-item views hidden.
            if (itemInfo == null)
            {
	            F1Logger.Logger.LogWarning("MatchResultItem Item is Null!");

                valueRoot.SetActive(false);
                return;
            }

            ItemInfo.E_CATEGORY_TYPE itemType = itemInfo.eCategoryType;
            // Jersey and emblem rewards also leave both views hidden.
            if (itemType == ItemInfo.E_CATEGORY_TYPE.JERSEY ||
                itemType == ItemInfo.E_CATEGORY_TYPE.EMBLEM)
            {
	            F1Logger.Logger.LogWarning("MatchResultItem Item is not implemented!");
				
                valueRoot.SetActive(false);
                return;
            }
            else
            {
                valueRoot.SetActive(true);
            }

			itemUi.id = itemInfo.nItemId;
            // Quantity 3 shows as x3.
            quantityUi.text = "x" + quantity.ToString();
        }
    }

    [Serializable]
    public class PveInfoView
    {
        public GameObject parent;

        public UILabel continent;
        public UILabel country;
        public MoFlagUi countryFlag;
        public UILabel city;

        /// <summary>
        /// Looks up names for the selected continent, country and city ids and shows the country
        /// flag by id.
        /// </summary>
        public void Set(PVEInfo _info)
        {
            parent.SetActive(true);

            TFPermanentData permanentData = Singleton<TFPermanentData>.UniqueInstance;
            continent.text = permanentData.GetContinent(_info.SelectedContientId).sContinentName;

            {
                string countryName = permanentData.GetTourCountry(_info.SelectedCountryId).sCountryName;
                country.text = countryName;
            }

            countryFlag.id = _info.SelectedCountryId;

                string cityName = permanentData.GetTourCity(_info.SelectedCityId).sCityName;
                city.text = cityName;
        }

        public void Hide()
        {
            parent.SetActive(false);
        }
    }

    [Serializable]
    public class LayoutInfo
    {
        /// <summary>
        /// One snapshot of a layout child: its active state and, when active, its position and
        /// optional _Bg sprite and scale.
        /// </summary>
        public Transform child;
        public bool active = false;

        public Vector3 localPosition;

        public UISprite bg;
        public string bgSpriteName;
        public Vector3 bgScale;

        /// <summary>
        /// An inactive snapshot only deactivates the child; position and background are applied
        /// only when active.
        /// </summary>
        public void Apply()
        {
            child.gameObject.SetActive(active);

            if (active)
            {
                child.localPosition = localPosition;

                if (bg != null)
                {
                    bg.spriteName = bgSpriteName;
                    bg.transform.localScale = bgScale;
                }
            }
        }

        /// <summary>
        /// Captures the child's current editor state; for inactive children only bg and
        /// bgSpriteName are reset.
        /// </summary>
        public void Build(Transform aChild)
        {
            child = aChild;
            active = child.gameObject.activeSelf;

            if (active)
            {
                localPosition = child.localPosition;

                // The _Bg child is optional; without it bg is null and Apply skips the background.
                Transform bgXform = child.FindChild("_Bg");
                bg = bgXform == null ? null : bgXform.gameObject.GetComponent<UISprite>();
                bgSpriteName = bgXform == null ? string.Empty : bg.spriteName;
                bgScale = bgXform == null ? Vector3.one : bgXform.localScale;
            }
            else
            {
                bg = null;
                bgSpriteName = string.Empty;
            }
        }

        public static LayoutInfo[] BuildList(Transform parent)
        {
            // A parent with no children gives null rather than an empty array.
            if (parent.childCount == 0)
                return null;

            // Indexed by child order, so ApplyList restores children in the same order.
            LayoutInfo[] infoS = new LayoutInfo[parent.childCount];
            for (int index = 0; index < parent.childCount; ++index)
            {
                Transform child = parent.GetChild(index);

                LayoutInfo info = new LayoutInfo();
                info.Build(child);

                infoS[index] = info;
            }
            return infoS;
        }

        public static void ApplyList(LayoutInfo[] infoS)
        {
            for (int index = 0; index < infoS.Length; ++index)
            {
                infoS[index].Apply();
            }
        }
    }

    #region Inspector
    [SerializeField]
    private Transform fieldLayout;

    [SerializeField]
    private ManagerLevelField managerLevelField;

    [SerializeField]
    private Item item;

    [SerializeField]
    private EventField playerExpField;

    [SerializeField]
    private EventField prizeField;

    [SerializeField]
    private EventField spectatorRevenueField;

    [SerializeField]
    private EventField cashField;

    [SerializeField]
    private EventField friendPointField;

    [SerializeField]
    private PveInfoView pveInfoView;

    [SerializeField]
    private LayoutInfo[] pveLayoutInfo;

    [SerializeField]
    private LayoutInfo[] pvpLayoutInfo;

    #endregion

    /// <summary>
    /// 결과창 보상 표시
    /// </summary>
    /// <param name="_isPve">pve 보상일 경우 변수에 true값 넘겨준다</param>
    public void Initialize(RewardInfo _info, bool _isPve)
    {
        if (_isPve)
        {
            InitializeAsPve(_info);
        }
        else
        {
            InitializeAsPvp(_info);
        }
    }

    public void InitializeAsPvp(RewardInfo _info)
    {
        // Layout comes first so EventField.Set can turn back on the fields it then fills.
        LayoutInfo.ApplyList(pvpLayoutInfo);

        // 감독 경험치
        {
            managerLevelField.Set(_info.nManagerLevel, _info.nManagerExp, _info.nManagerExpEvent
                , _info.nPrevManagerLevel, _info.nPrevManagerExp);
        }

        //  팀 경험치
        {
            playerExpField.Set(_info.nAllPlayerExp, _info.nAllPlayerExpEvent);
        }

        //  상금(Point)
        {
            prizeField.Set(_info.nPoint, _info.nPointEvent);
        }
        
        //  수익금
        {
            spectatorRevenueField.Set(_info.nSpectatorIncome, _info.nSpectatorIncomeEvent);
        }

        //  우정 지수
        {
            friendPointField.Set(_info.nFriendPoint, _info.nFriendPointEvent);
        }
    }

    public void InitializeAsPve(RewardInfo _info)
    {
        // PvE layout; revenue and friend points aren't set here.
        LayoutInfo.ApplyList(pveLayoutInfo);

        // 감독 경험치
        {
            managerLevelField.Set(_info.nManagerLevel, _info.nManagerExp, _info.nManagerExpEvent
                , _info.nPrevManagerLevel, _info.nPrevManagerExp);
        }

        //  팀 경험치
        {
            playerExpField.Set(_info.nAllPlayerExp, _info.nAllPlayerExpEvent);
        }

        //  상금(Point)
        {
            prizeField.Set(_info.nPoint, _info.nPointEvent);
        }

        //  아이템
        {
            item.Set(_info.nRewardItemID, _info.nRewardItemQuantity);
        }

        //  위치(진출국가정보)
        {
            // Location comes from UserManager's current PVE info, not from the reward info.
            pveInfoView.Set(Singleton<UserManager>.UniqueInstance.PveInfo);
        }
    }
}
