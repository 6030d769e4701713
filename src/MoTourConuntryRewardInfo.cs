/*
 * Opens a panel with a country's name, flag and the cash, point and exp rewards summed over the
 * reward records of all its cities.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoTourConuntryRewardInfo : MonoBehaviour
{
    [SerializeField] private UISprite _Flag;
    [SerializeField] private UILabel _NationalityLabel;
    [SerializeField] private UILabel _CashLabel;
    [SerializeField] private UILabel _PointLabel;
    [SerializeField] private UILabel _ExpLabel;

    public void Activate(int _id)
    {
        this.gameObject.SetActive(true);

        TFPermanentData tfData = Singleton<TFPermanentData>.UniqueInstance;

        string name = tfData.GetTourCountry(_id).sCountryName;

        _NationalityLabel.text = name;
        _Flag.spriteName = SpriteNameMap.LargeFlag(name);

        List<TFTourCity> cityList = tfData.GetTourCityList(_id);

        // On a missing city list or any missing reward, the method logs and returns, and the total
        // labels keep whatever they showed before.
        if (cityList == null)
        {
            Debug.LogError("TFTourCity List is Null");
            return;
        }

        // Totals accumulate in long and are formatted from long.
        long point = 0;
        long cash = 0;
        long exp = 0;

        for (int i = 0; i < cityList.Count; ++i)
        {
            TFTourReward reward = tfData.GetTourReward(cityList[i].nRewardID);

            if (reward == null)
            {
                Debug.LogError("TFTourReward is Null");
                return;
            }

            exp += reward.nExp;

            point += reward.nPoint;
            cash += reward.nCash;
        }

        SetLabelWithValue(_CashLabel, cash);
        SetLabelWithValue(_PointLabel, point);
        SetLabelWithValue(_ExpLabel, exp);
    }

    public void OnCloseClick()
    {
        this.gameObject.SetActive(false);
    }

    private static void SetLabelWithValue(UILabel _label, long _value)
    {
        // Shown with group separators and no decimals, e.g. 12345 as 12,345 under an English
        // culture.
        _label.text = string.Format("{0:N0}", _value);
    }

}
