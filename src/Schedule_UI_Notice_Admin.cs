/*
 * Shows the admin notice banner. When the banner controller sends SetData, the current notice text
 * and type are read from BannerNoticeManager, and closing asks the manager to delete the notice.
 */
using UnityEngine;

public class Schedule_UI_Notice_Admin : MonoBehaviour {

    #region Declare

    [SerializeField]
    UILabel labelDesc;
    [SerializeField]
    UISprite spriteType;

    [SerializeField]
    HorizontalLayout layout;

    #endregion

    #region Methods

    void SetData()
    {
        labelDesc.text = MonoSingleton<BannerNoticeManager>.UniqueInstance.GetCurNoticeString();

        spriteType.spriteName = GetNoticeTypeSpriteName(MonoSingleton<BannerNoticeManager>.UniqueInstance.GetCurNoticeType());
        // Pixel-perfect sizing changes the icon's size, so the layout is repositioned after it.
        spriteType.MakePixelPerfect();

        layout.Reposition();
    }

    string GetNoticeTypeSpriteName(byte _nType)
    {
        string noticeSpriteName = null;

        // The notice type arrives as a byte; values outside the four listed cases return null as
        // the sprite name.
        switch ((NoticeType.E_TYPE)_nType)
        {
            case NoticeType.E_TYPE.Notice:
                noticeSpriteName = "icon_notice";
                break;
            case NoticeType.E_TYPE.Event:
                noticeSpriteName = "icon_event";
                break;
            case NoticeType.E_TYPE.News:
                noticeSpriteName = "icon_news";
                break;
            case NoticeType.E_TYPE.Promotion:
                noticeSpriteName = "icon_promotion";
                break;
        }

        return noticeSpriteName;
    }
    #endregion

    #region Unity UI Event

    void OnClickCloseButton()
    {
        MonoSingleton<BannerNoticeManager>.UniqueInstance.DeleteNotice();
    }
    #endregion
}
