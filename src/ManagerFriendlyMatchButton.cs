/*
 * Opens the friendly-match popup from another user's profile when friendly matches are enabled,
 * and shows "Coming soon" otherwise. The opponent is filled in only when the viewed user is a
 * friend whose friendly-match cooldown has passed; a friend still on cooldown gets the popup with
 * an empty opponent panel.
 */
using UnityEngine;
using F1Logger;

public class ManagerFriendlyMatchButton : Social_UI_FriendlyMatch {
    protected override void OnClick() {
        if (Config.friendlyMatchEnable) {
            if (goFriendlyMatch == null || friendlyMgr == null) {
                F1Logger.Logger.LogWarning("ManagerFriendlyMatchButton :: Object Null. goFriendlyMatch, friendlyMgr");
                return;
            }

            FriendInfoMgr friendInfoMgr = FriendInfoMgr.instance;
            if(friendInfoMgr == null) {
                F1Logger.Logger.LogWarning("ManagerFriendlyMatchButton :: friendInfoMgr Null.");
                return;
            }

            goFriendlyMatch.SetActive(true);

            int otherCsn = Singleton<OtherManager>.UniqueInstance.GetOtherInfo().UserInfo.CSN;
            FriendInfo info = Singleton<UserManager>.UniqueInstance.FindFriend(otherCsn);

            // If the viewed user is not a friend, the popup is still activated but neither
            // initializer runs.
            if (info != null) {
                long coolTimeL = info.m_nFriendlyMatchCool;
                System.DateTime coolTime = Util.ToCSharpTime(coolTimeL);
                System.DateTime now = ServerTimer.Now.ToUniversalTime();
                // The stored cooldown is converted to DateTime and compared with server time in
                // UTC; a negative interval means it has expired.
                System.TimeSpan interval = coolTime - now;

                if (interval.TotalSeconds < 0d)
                    friendlyMgr.InitializeFriendlyPopup(Singleton<OtherManager>.UniqueInstance.GetOtherInfo().UserInfo);
                else
                    friendlyMgr.InitializeFriendlyPopup();
            }
        }
        else {
            Util.AddMessageBox("Coming soon", MessageBox.TYPE.OK);
        }
    }
}
