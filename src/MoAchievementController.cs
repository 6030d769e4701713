/*
 * Builds the achievement screen by placing one item per achievement type into category lists,
 * pushes Facebook Open Graph stories for some achievement types, and refreshes items of a type
 * after a change. Awake reads the permanent achievement table and the team's current progress,
 * then hands each chosen entry to the list matching its category together with the shared reward
 * popup. UpdateType and OpenGraphCheck rely on those lists and the achievement table.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoAchievementController : MonoBehaviour
{
    public List<GameObject>[] listAchievement = new List<GameObject>[6];
    /// <summary>
    /// Indexed by an achievement's nCategory, so every category value in the data must have a slot
    /// here.
    /// </summary>
    public MoAchievementItemList[] goContents = null;


    public MoAchievementRewardPopup rewardPopup = null;


    public void Awake()
    {
        Dictionary<int, TFAchievement> mData = Singleton<TFPermanentData>.UniqueInstance.m_mAchievement;
        // Records types already settled so each type adds at most one item, however many table
        // rows share it.
        Dictionary<Constant.E_ACHIEVEMENT_TYPE, bool> typeHandler = new Dictionary<Constant.E_ACHIEVEMENT_TYPE, bool>();
         
        CAchievement team = Singleton<UserManager>.UniqueInstance.TeamInfo.m_Achievement;

        foreach (KeyValuePair<int, TFAchievement> item in mData)
        {
            // Table keys group types by hundreds, so keys 301 and 305 both map to type 3.
            Constant.E_ACHIEVEMENT_TYPE eType = (Constant.E_ACHIEVEMENT_TYPE)(item.Key / 100);


            if (typeHandler.ContainsKey(eType))
                continue;

            // Disabled types are marked settled without adding an item, so their other rows are
            // skipped too.
            if (Util.IsDisabledAchievement(eType))
            {
                typeHandler[eType] = true;
                continue;
            }
            

            // The team's current ID for the type may have no table row; the two steps back fall to
            // id-1 then id-2, for example 307, 306, 305.
            int id = team.GetCurrentIDByType(eType);
            TFAchievement data = Singleton<TFPermanentData>.UniqueInstance.GetAchievementInfo(id);
            if (data == null)
            {
                data = Singleton<TFPermanentData>.UniqueInstance.GetAchievementInfo(id - 1);
            }

            if (data == null)
            {
                data = Singleton<TFPermanentData>.UniqueInstance.GetAchievementInfo(id - 2);
            }


            // The type is left unmarked here, so a later key of the same type retries the lookup.
            if (data == null)
            {
                Debug.LogError(string.Format("MoAchievementController, Cannot GetAchievementInfo nID = {0}", id));
                continue;
            }

            typeHandler[eType] = true;

            // A null slot leaves the type marked settled but shows no item for it.
            if (goContents[data.nCategory] != null)
            {
                goContents[data.nCategory].AddItem(rewardPopup, data, eType);
            }
        }
    }

    /// <summary>
    /// Does nothing when the ID has no table row; the type argument alone chooses the story.
    /// </summary>
    public void OpenGraphCheck(int _nID, int _nType)
    {
        TFAchievement data = Singleton<TFPermanentData>.UniqueInstance.GetAchievementInfo(_nID);

        if (data == null)
            return;

        // Only four types publish a story; the others fall through with no action.
        switch ((Constant.E_ACHIEVEMENT_TYPE)(_nType))
        {
            case Constant.E_ACHIEVEMENT_TYPE.E_ACHIEVEMENT_TYPE_WIN_TITLE_IN_SEASON:
                break;
            case Constant.E_ACHIEVEMENT_TYPE.E_ACHIEVEMENT_TYPE_WON_OF_LEAGUE:
                break;
            case Constant.E_ACHIEVEMENT_TYPE.E_ACHIEVEMENT_TYPE_WON_OF_SUPER_LEAGUE:
                break;
            case Constant.E_ACHIEVEMENT_TYPE.E_ACHIEVEMENT_TYPE_WON_OF_CUP:
                break;
            case Constant.E_ACHIEVEMENT_TYPE.E_ACHIEVEMENT_TYPE_USED_TEAM_TRAINING:
                {
                    // The callback captures data and adds its nCount as the story's value to the
                    // query dictionary.
                    MonoSingleton<FacebookController>.UniqueInstance.UseOpenGraph("Improved", "Team Score",
                        (Dictionary<string, string> query) =>
                        {
                            query.Add("teamscorevalue", data.nCount.ToString());
                        });
                }
                break;
            case Constant.E_ACHIEVEMENT_TYPE.E_ACHIEVEMENT_TYPE_USED_INDIVIDUAL_TRAINING:
                {
                    MonoSingleton<FacebookController>.UniqueInstance.UseOpenGraph("Assigned", "Skill Training",
                        (Dictionary<string, string> query) =>
                        {
                            query.Add("useskillvalue", data.nCount.ToString());
                        });
                }
                break;
            case Constant.E_ACHIEVEMENT_TYPE.E_ACHIEVEMENT_TYPE_MANAGER_LEVEL:
                {
                    MonoSingleton<FacebookController>.UniqueInstance.UseOpenGraph("Leveled Up", "Level",
                        (Dictionary<string, string> query) =>
                        {
                            query.Add("levelvalue", data.nCount.ToString());
                        });
                }
                break;
            case Constant.E_ACHIEVEMENT_TYPE.E_ACHIEVEMENT_TYPE_TEAM_OVERALL_STATS:
                {
                    MonoSingleton<FacebookController>.UniqueInstance.UseOpenGraph("Strenhthen", "Team",
                        (Dictionary<string, string> query) =>
                        {
                            query.Add("teamscorevalue", data.nCount.ToString());
                        });
                }
                break;
            case Constant.E_ACHIEVEMENT_TYPE.E_ACHIEVEMENT_TYPE_PLAYER_STAT:
                break;
            case Constant.E_ACHIEVEMENT_TYPE.E_ACHIEVEMENT_TYPE_ALL_FACILITY_LEVEL:
                break;
            case Constant.E_ACHIEVEMENT_TYPE.E_ACHIEVEMENT_TYPE_ATTENDENCE:
                break;
        }
    }

    public void UpdateType(Constant.E_ACHIEVEMENT_TYPE eType, bool bForce)
    {
        // Every category list is searched, so a type present in several lists is refreshed in
        // each.
        for (int i = 0; i < goContents.Length; ++i)
        {
            foreach (KeyValuePair<Constant.E_ACHIEVEMENT_TYPE, MoAchievementItem> item in goContents[i].itemList)
            {
                if (item.Key == eType)
                {
                    item.Value.UpdateUI(eType);
                    // Turning on sorting before Reposition makes the grid re-sort its children
                    // when it lays out the refreshed item.
                    goContents[i].pGrid.sorted = true;
                    goContents[i].pGrid.Reposition();
                }
            }
        }
    }

}
