/*
 * Each frame, counts down the whole seconds left until the connection close time from
 * BannerNoticeManager and writes them into a localized string.
 */
using UnityEngine;
using System;

public class Schedule_UI_Notice_LeagueMade : MonoBehaviour {

    #region Declare

    [SerializeField]
    UILabel labelDesc;

    #endregion

    #region Methods

    void SetData()
    {
    }
    #endregion

    #region Unity UI Event

    void OnClickCloseButton()
    {
    }
    #endregion

    #region Unity Message

    void Update()
    {
        TimeSpan ts = MonoSingleton<BannerNoticeManager>.UniqueInstance.GetCloseConnectTime() - ServerTimer.Now;
        // Casting truncates, e.g. 12.7 s shows 12, and times already past are clamped to 0.
        int second = (int)ts.TotalSeconds;
        if (second < 0)
            second = 0;
        labelDesc.text = string.Format(Singleton<StringTable>.UniqueInstance.GetString(110009), second);
    }
    #endregion
}
