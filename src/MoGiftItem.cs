/*
 * Renders one row of the gift box. MoGiftUIController calls SetGiftData, which stores the gift's
 * serial and expiry, fills in the sender, message, icon and receive date, and starts a countdown
 * that Update drives every frame through ExpireTimer. Once server time passes the expiry, the row
 * hides itself and sends a gift-update packet. A row with no gift is either a padding placeholder
 * set by SetEmptyGiftData or a fresh instance whose serial is still 0, and its info block stays
 * hidden. The receive button hands the serial back to the controller.
 */
using System;
using UnityEngine;

public class MoGiftItem : MonoBehaviour
{
    public UILabel labelSenderName;
    public UISprite spriteSystem;
    public UILabel labelMessage;
    public UILabel labelDate;
    public UILabel labelItemCnt;
    public UISprite bg;
    public UITexture textureItem;
    public GameObject goGiftInfo;
    public UILabel labelRemainGiftTime;

    /// <summary>
    /// Serial of the shown gift, exposed through GiftSrl so the controller can find this row when
    /// it deletes one; 0 means no gift has been assigned.
    /// </summary>
    private ulong nGiftSrl = 0;
    private MoGiftUIController uiController = null;

    /// <summary>
    /// Set by SetGiftData; the expiry branch of ExpireTimer clears it again.
    /// </summary>
    private bool bTimer = false;
    private DateTime timeExpire;

    public GameObject goButton;
    public GameObject goRemainTimeLabel;
    public GameObject goRemainTimeSprite;
    private bool bUnlimited = false;

    /// <summary>
    /// Local button position used when the gift counts as unlimited and the remaining-time widgets
    /// are hidden.
    /// </summary>
    Vector3 vButtonUnlimited = new Vector3(419.5f, -20, 0);

	public ulong GiftSrl
    {
        get { return nGiftSrl; }
    }

	private void Update()
	{
        // The countdown runs only once a gift is set and only for gifts not treated as unlimited.
        if (!(bTimer && !bUnlimited))
            return;
        ExpireTimer();
	}

    void ExpireTimer()
    {
        DateTime now = ServerTimer.Now;
        // The expiry is compared with server time, not device time.
        if (timeExpire < now)
        {
            // Clearing the flag and deactivating the row both stop further Update calls, so the
            // packet below goes out once per expiry.
            bTimer = false;
            gameObject.SetActive(false);
            bool bExpirePopup = false;
            bool bForce = false;
            // Both flags are false, so two zero bytes follow the protocol id; each ternary maps
            // false to 0 and true to 1.
            NetworkModule.OutPacket outPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_UpdateGift);
            outPacket.Encode1((byte)((!bExpirePopup) ? 0 : 1));
            outPacket.Encode1((byte)((!bForce) ? 0 : 1));
            MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(outPacket, Protocol.EINTERCLIENT.NUM_IC);
            return;
        }
        TimeSpan timeSpan = timeExpire - now;
        // These are components of the span, not totals: 2 days, 5 hours and 30 minutes gives nDay
        // 2, nHour 5 and nMin 30.
        int nDay = timeSpan.Days;
        int nHour = timeSpan.Hours;
        int nMin = timeSpan.Minutes;
        int nSec = timeSpan.Seconds;

        // Only the largest non-zero unit is shown. For example, 2 days 5 hours shows "2" plus the
        // day string, 5 hours 30 minutes shows "5" plus the hour string, and 4 minutes 7 seconds
        // shows "04:07".
        if (nDay > 0)
        {
            labelRemainGiftTime.text = Util.GetCombineString(nDay.ToString(), " ", StringTable.Get(160020));
        }
        else if (nHour > 0)
        {
            labelRemainGiftTime.text = Util.GetCombineString(nHour.ToString(), " ", StringTable.Get(160021));
        }
        else
        {
            labelRemainGiftTime.text =  Util.GetCombineString(nMin.ToString("D2"), ":", nSec.ToString("D2"));
        }

        // Any span under three days turns the label red, including every hour or minute display.
        if (nDay < 3)
            labelRemainGiftTime.color = Color.red;
    }

    /// <summary>
    /// Called by MoGiftUIController for each real gift after the row is activated; it fills every
    /// part of the row and arms the countdown.
    /// </summary>
    public void SetGiftData(GiftData giftData, MoGiftUIController _controller)
    {
        nGiftSrl = giftData.nGiftSrl;
        uiController = _controller;

        goGiftInfo.SetActive(true);

        SetSender(giftData);

        SetItemInfo(giftData);

        SetReceiveTime(giftData.receiveTime);

        timeExpire = giftData.expireTime;
        bTimer = true;
        DateTime now = ServerTimer.Now;
        // Only calendar years are compared. An expiry 100 or more years after the current server
        // year counts as unlimited, so the countdown never runs, the remaining-time widgets hide
        // and the button moves to vButtonUnlimited.
        int diffyear = giftData.expireTime.Year - now.Year;
        if (diffyear >= 100)
        {
            bUnlimited = true;
            goRemainTimeLabel.SetActive(false);
            goRemainTimeSprite.SetActive(false);
            goButton.transform.localPosition = vButtonUnlimited;
        }
        
    }

    /// <summary>
    /// Turns the row into a placeholder that the controller uses to pad the list; the serial stays
    /// 0.
    /// </summary>
    public void SetEmptyGiftData()
    {
        goGiftInfo.SetActive(false);
        bg.spriteName = "friend_list_empty";
        bg.transform.localScale = new Vector3(1053, 132, 1);
    }

    void OnEnable()
    {
        // The controller activates rows before it calls SetGiftData. On that first enable the
        // serial is still 0, so the info stays hidden until SetGiftData shows it.
        if (nGiftSrl == 0)
        {
            goGiftInfo.SetActive(false);
        }
    }

    void SetSender(GiftData giftData)
    {
        // Friends get the name label; every other sender type shows the system sprite instead.
        spriteSystem.gameObject.SetActive(giftData.eSenderType != Constant.GIFT_SENDER_TYPE.E_GIFT_SENDER_FRIENDS);
        labelSenderName.gameObject.SetActive(giftData.eSenderType == Constant.GIFT_SENDER_TYPE.E_GIFT_SENDER_FRIENDS);
        // Cleared first because only the reward-type senders below set a string id; the other
        // cases write text directly.
        labelMessage.stringId = 0;

        switch(giftData.eSenderType)
        {
            case Constant.GIFT_SENDER_TYPE.E_GIFT_SENDER_FRIENDS:
                {
                    labelSenderName.text = giftData.sSenderName;
                    string senderMess = Singleton<StringTable>.UniqueInstance.GetString(giftData.nStringID);
                    // FP gifts pass nItemID as a second format argument, so their string-table
                    // entry can use {1}; other friend gifts get only the sender name as {0}.
                    if (giftData.eGiftType == Constant.GIFT_TYPE.E_GIFT_TYPE_FP)
                    {
                        labelMessage.text = string.Format(senderMess, giftData.sSenderName, giftData.nItemID);
                    }
                    else
                    {
                        labelMessage.text = string.Format(senderMess, giftData.sSenderName);
                    }
                }
                break;
            case Constant.GIFT_SENDER_TYPE.E_GIFT_SENDER_GM:
            case Constant.GIFT_SENDER_TYPE.E_GIFT_SENDER_REDEEM:
                {
                    labelMessage.text = giftData.sGMMessage;
                }
                break;
            case Constant.GIFT_SENDER_TYPE.E_GIFT_SENDER_REWARD:
            case Constant.GIFT_SENDER_TYPE.E_GIFT_SENDER_CASHSHOP:
            case Constant.GIFT_SENDER_TYPE.E_GIFT_SENDER_FINANCE_REWARD:
            case Constant.GIFT_SENDER_TYPE.E_GIFT_SENDER_SHOP_PACKAGE:
            case Constant.GIFT_SENDER_TYPE.E_GIFT_SENDER_SPONSOR_REWARD:
                {
                    labelMessage.stringId = giftData.nStringID;
                }
                break;
            case Constant.GIFT_SENDER_TYPE.E_GIFT_SENDER_ACHIEVEMENT:
                {
                    // The achievement is looked up by the negated nStringID; if none is found, the
                    // message text is left untouched.
                    TFAchievement info = Singleton<TFPermanentData>.UniqueInstance.GetAchievementInfo(-giftData.nStringID);
                    if (info != null)
                    {
                        labelMessage.text = "Achievement(" + Singleton<StringTable>.UniqueInstance.GetString(info.nNameStringID) + ") Reward";
                    }
                }
                break;
            case Constant.GIFT_SENDER_TYPE.E_GIFT_SENDER_SEASON_REWARD:
                {
                    // sGMMessage must have exactly three '|'-separated parts: two string ids
                    // stored as positive numbers and negated for lookup, then a rank shown as is.
                    // For "12|34|5" the text is the title from id -12, then the promotion label
                    // with the entry for -34, then the reward label with "5". Any other part count
                    // logs a warning and leaves the message text unchanged. Convert.ToInt32 throws
                    // on a non-numeric part.
                    string[] comments = giftData.sGMMessage.Split('|');
                    if (comments.Length != 3)
                    {
                        F1Logger.Logger.LogWarning("Gift Season News Contents is Wrong!");
                        break;
                    }

                    string title = Singleton<StringTable>.UniqueInstance.GetString(-(Convert.ToInt32(comments[0])));

                    string promotionLabel = Singleton<StringTable>.UniqueInstance.GetString(-60001003);
                    string promotion = Singleton<StringTable>.UniqueInstance.GetString(-(Convert.ToInt32(comments[1])));
                    string promotionString = promotionLabel + " : " + promotion;

                    string rewardlabel = Singleton<StringTable>.UniqueInstance.GetString(-60001004);
                    string rankString = rewardlabel + " : " + comments[2];

                    string rewardString = title + "\n" + promotionString + "\n" + rankString;

                    labelMessage.text = rewardString;
                }
                break;
        }
    }

    void SetItemInfo(GiftData giftData)
    {
        // Stays 0 when an item gift's info is missing or no case matches the gift type, and 0 is
        // then passed to MoItemUi.Build.
        int nItemID = 0;

        switch (giftData.eGiftType)
        {
            case Constant.GIFT_TYPE.E_GIFT_TYPE_ITEM:
                {
                    ItemInfo itemInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(giftData.nItemID);
                    if(itemInfo != null)
                    {
                        // Jerseys and emblems are drawn by their own builders from nJerseyEmblemId
                        // and return early, which skips the generic build below.
                        if(itemInfo.eCategoryType == ItemInfo.E_CATEGORY_TYPE.JERSEY)
                        {
                            textureItem.gameObject.SetActive(false);
                            SmallJerseyUi.Build(textureItem, itemInfo.nJerseyEmblemId);
                            return;
                        }
                        else if(itemInfo.eCategoryType == ItemInfo.E_CATEGORY_TYPE.EMBLEM)
                        {
                            textureItem.gameObject.SetActive(false);
                            SmallEmblemUi.Build(textureItem, itemInfo.nJerseyEmblemId);
                            return;
                        }
                        else
                        {
                            nItemID = giftData.nItemID;
                        }
                    }
                }break;

            // Non-item gifts show a fixed icon item id for each gift type.
            case Constant.GIFT_TYPE.E_GIFT_TYPE_POINT:
                {
                    nItemID = 90003;
                } break;

            case Constant.GIFT_TYPE.E_GIFT_TYPE_CASH:
                {
                    nItemID = 80004;
                } break;

            case Constant.GIFT_TYPE.E_GIFT_TYPE_FP:
                {
                    nItemID = -3000;
                } break;

            case Constant.GIFT_TYPE.E_GIFT_TYPE_ENERGY:
                {
                    nItemID = 70006;
                } break;
        }

        // The texture is hidden before every Build call in this method.
        textureItem.gameObject.SetActive(false);
        MoItemUi.Build(textureItem, nItemID);
    }

    void SetReceiveTime(DateTime pTime)
    {
        DateTime time = pTime;
        // Uses the device's local date, unlike the countdown, which uses ServerTimer. A gift
        // received today shows its time of day; older gifts show year.month.day.
        if (time.Date == System.DateTime.Now.Date)
        {
            labelDate.text = time.ToString("HH:mm:ss");
        }
        else
        {
            labelDate.text = time.ToString("yyyy.MM.dd");
        }
    }

    /// <summary>
    /// Receive button handler; the controller responds by opening MoGiftReceivePopup for this
    /// serial.
    /// </summary>
    void OnReceiveBtnClicked()
    {
        uiController.OnReceiveBtnClicked(nGiftSrl);
    }
}
