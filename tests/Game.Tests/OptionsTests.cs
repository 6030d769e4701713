/*
 * Drives the running game from a GameSession started in Main by sending UI messages to objects by
 * name. Each test then checks three views that must agree: the client's managers, the text dump
 * from Screen(), and the server's Account record. RunUntil polls a condition with a timeout and a
 * label, so the asynchronous server replies are waited for rather than assumed. Calling
 * StartClient and LogIn inside the same session shows which settings last into a new start. Every
 * test ends by requiring that Errors is empty.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The options popup from the main menu: sound, language, saving, the coupon page and logging
    /// out; and the GM console, by its keys.
    /// </summary>
    public class OptionsTests
    {
        /// <summary>
        /// Popups are instantiated, so they are found by their clone name, and child paths are
        /// built by prefixing this string.
        /// </summary>
        const string Popup = "OptionPopup(Clone)";

        /// <summary>
        /// An expression-bodied property reads UniqueInstance on every use, so it still points at
        /// the live manager after StartClient.
        /// </summary>
        static UserManager Users => UserManager.UniqueInstance;

        /// <summary>
        /// The option button is reached only through the main menu, so btnMenu must be clicked
        /// before btn_option.
        /// </summary>
        static void OpenOptions(GameSession s)
        {
            s.Send("btnMenu", "OnClick");
            s.Send("btn_option", "OnClick");
        }

        [Fact]
        public void OptionsTurnTheMusicOffSwitchToArabicAndSaveThem()
        {
            using (var s = GameSession.InMain())
            {
                OpenOptions(s);
                // The music slider down to nothing, an eighth a key.
                for (int i = 0; i < 8; i++) s.Send(Popup + "/bgm/slider", "OnKey", KeyCode.LeftArrow);
                // Eight presses at an eighth each take the slider from full to zero. The stored
                // BGM option, the BGM AudioSource volume and the off sprite must all read zero;
                // the volume is picked by the BGM sound type's index into the manager's sources.
                Assert.Equal(0, Users.optionManager.GetOption(option.E_TYPE.BGM));
                Assert.Equal(0f, MonoSingleton<SoundManager>.UniqueInstance.GetComponents<AudioSource>()[(int)Sound.E_TYPE.BGM].volume);
                Assert.Contains("bgm/spriteOff : [sound_off_yellow]", s.Screen());

                // The languages the server turns on: English, and Arabic (its table is in the resources), reshaped.
                s.Send(Popup, "OnClickComboBox");
                // Row 1 of the combo list must be the Arabic entry; the label is compared as the
                // raw text the list shows.
                Assert.Contains("listGroup/grid/1/labelText : \"العربية\"", s.Screen());
                s.Send("listGroup/grid/1", "OnClick");
                // The table switches only once the Arabic strings are loaded, so the test polls
                // one known entry until it equals the text as reshaped by ArabicFixer.Fix.
                s.RunUntil(() => StringTable.UniqueInstance.GetString(91003006) == ArabicSupport.ArabicFixer.Fix("موافق", true, false), 5, "Arabic table");

                s.Send(Popup, "OnClickSave");
                // Exactly one CI_UpdateOption request must be sent; the extra frames give the
                // popup time to close before Find looks for it.
                s.RunUntil(() => s.Requests("CI_UpdateOption") == 1, 5, "saved");
                s.RunFrames(5);
                Assert.Null(GameObject.Find(Popup));
                // The account stores options in an array indexed by option type; language is saved
                // as the eLanguage value.
                Assert.Equal(0, s.Account.Options[(int)option.E_TYPE.BGM]);
                Assert.Equal((int)StringTable.eLanguage.Arabic, s.Account.Options[(int)option.E_TYPE.LANGUAGE]);

                // The next start applies it (the server's languages come before the options).
                s.StartClient();
                s.LogIn();
                // Only the stored option can make the fresh client Arabic, so this proves the save
                // was read back at login.
                s.RunUntil(() => StringTable.UniqueInstance.GetString(91003006) == ArabicSupport.ArabicFixer.Fix("موافق", true, false), 5, "Arabic at the next start");
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void ACouponTypedOnItsPageComesToTheGiftBoxOnceAndAWrongOneIsRefused()
        {
            // The extra argument gives the server one coupon, KICKOFF, worth 50 cash.
            using (var s = GameSession.InMain("TestClub", "Boss", "--coupons=KICKOFF=cash:50"))
            {
                // A web notice opens on entering Main and must be dismissed before the menu can be
                // used.
                s.RunUntil(() => GameObject.Find("M_WebPopup(Clone)") != null, 5, "the notice");
                s.Send("M_WebPopup(Clone)", "OnOkClicked");
                OpenOptions(s);
                s.Send(Popup, "OnCouponClicked");
                s.RunUntil(() => s.Screen().Contains("pageLabel : \"Type your coupon.\""), 5, "the coupon page");

                // A coupon the server does not have: the page says so, and closing it finds nothing redeemed.
                s.Type("pageInput", "SPRING");
                s.RunUntil(() => s.Screen().Contains("pageLabel : \"This coupon is not valid.\""), 5, "refused");
                s.Send("M_WebPopup(Clone)", "OnOkClicked");
                // Closing the page sends a single CI_CheckRedeem; after a refused code it must
                // bring neither a message box nor a redeem gift.
                s.RunUntil(() => s.Requests("CI_CheckRedeem") == 1, 5, "checked");
                s.RunFrames(10);
                Assert.Null(s.MessageBox);
                Assert.Empty(Users.GiftBoxManager.lGiftList.Where(g => g.eSenderType == Constant.GIFT_SENDER_TYPE.E_GIFT_SENDER_REDEEM));

                // Its own: 50 cash in the gift box, which the closed page's check brings with its box.
                s.Send(Popup, "OnCouponClicked");
                s.RunUntil(() => GameObject.Find("pageInput") != null, 5, "the coupon page");
                // Typed in lower case on purpose: it still redeems, and the gift label later reads
                // KICKOFF, so the code is matched without regard to case.
                s.Type("pageInput", "kickoff");
                s.RunUntil(() => s.Screen().Contains("The coupon is redeemed: 50 cash in your gift box."), 5, "redeemed");
                s.Send("M_WebPopup(Clone)", "OnOkClicked");
                s.RunUntil(() => s.MessageBox != null, 5, "gift box offered");
                Assert.Contains("A gift is in your gift box.", s.MessageBox.msgLabel.text);
                // Single also proves that the coupon produced exactly one redeem gift.
                var gift = Users.GiftBoxManager.lGiftList.Single(g => g.eSenderType == Constant.GIFT_SENDER_TYPE.E_GIFT_SENDER_REDEEM);
                // For a cash gift the amount, 50, is carried in nItemID.
                Assert.Equal((Constant.GIFT_TYPE.E_GIFT_TYPE_CASH, 50), (gift.eGiftType, gift.nItemID));
                s.Send("M_MessageBox(Clone)", "OnOkClicked");
                s.RunUntil(() => s.Scene == "Gift", 10, "the gift box");
                Assert.Contains("layout/0/labelMessage : \"Coupon KICKOFF\"", s.Screen());

                // Once a club.
                OpenOptions(s);
                s.Send(Popup, "OnCouponClicked");
                s.RunUntil(() => GameObject.Find("pageInput") != null, 5, "the coupon page");
                s.Type("pageInput", "KICKOFF");
                s.RunUntil(() => s.Screen().Contains("pageLabel : \"This coupon has already been used.\""), 5, "used");
                // The club records the coupon once, in upper case, and the third try is refused as
                // already used.
                Assert.Equal(new[] { "KICKOFF" }, s.Account.Club.Coupons);
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void LoggingOutGoesBackToLoginAndTheNextStartWaitsThere()
        {
            using (var s = GameSession.InMain())
            {
                OpenOptions(s);
                s.Send(Popup, "OnLogoutClicked");
                Assert.Contains("Log out?", s.MessageBox.msgLabel.text);
                s.Send("M_MessageBox(Clone)", "OnOkClicked");
                s.RunUntil(() => s.Scene == "Login", 10, "Login");
                // The login count is taken here so that the later check can prove the restart sent
                // no new CI_AccountLogin.
                int logins = s.Requests("CI_AccountLogin");

                // The next start does not log in by itself; the guest button does.
                s.StartClient();
                // Running for a while with no condition gives an automatic login time to happen;
                // none must occur.
                s.RunFor(3);
                Assert.Equal(("Login", logins), (s.Scene, s.Requests("CI_AccountLogin")));
                s.LogIn();
                Assert.Empty(s.Errors);
            }
        }
    }

    /// <summary>The GM console (Ctrl+/): its line carried out by the server, or refused.</summary>
    public class GmConsoleTests
    {
        /// <summary>
        /// Read on each use, so it follows the current UserManager.
        /// </summary>
        static UserInfo User => UserManager.UniqueInstance.UserInfo;

        [Fact]
        public void TheConsoleGivesWhatItsLineSays()
        {
            using (var s = GameSession.InMain())
            {
                EnergyTests.Gm(s, "cash 500");
                s.RunUntil(() => User.Cash == 500, 5, "cash 500");
                // A granted line must leave no CheatMessage object behind, and both the HUD label
                // and the server's uint Cash must read 500.
                Assert.Null(Object.FindObjectOfType(typeof(CheatMessage)));
                Assert.Contains("Main/cash : \"500\"", s.Screen());
                Assert.Equal(500u, s.Account.Cash);
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void UnknownOrOutOfRangeLinesAreRefused()
        {
            using (var s = GameSession.InMain())
            {
                // An unknown command, a command without its value, and a stamina above the range;
                // each must bring the same invalid-packet box.
                foreach (string line in new[] { "fly 5", "cash", "stamina 150" })
                {
                    EnergyTests.Gm(s, line);
                    s.RunUntil(() => s.MessageBox != null, 5, "refused: " + line);
                    Assert.Contains("Item: Invalid packet.", s.MessageBox.msgLabel.text);
                    s.Send("M_MessageBox(Clone)", "OnOkClicked");
                }
                // Nothing changed: cash stays at 0, money at 10000, and every player keeps a
                // stamina of 100.
                Assert.Equal((0u, 10000u), (s.Account.Cash, s.Account.Money));
                Assert.All(s.Account.Players, p => Assert.Equal(100, p.Stamina));
                Assert.Empty(s.Errors);
            }
        }
    }
}
