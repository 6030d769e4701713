/*
 * Creates achievement rows under a grid, one per type, and keeps them in a map by type. Each row
 * is filled before the grid sorts, so the names set by UpdateUI decide the order.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoAchievementItemList : MonoBehaviour
{
    public Constant.E_ACHIEVEMENT_CATEGORY tabType = Constant.E_ACHIEVEMENT_CATEGORY.E_ACHIEVEMENT_CATEGORY_SEASON;                  // badge,league 같은 타입
	public UIGrid pGrid = null;
	public MoAchievementController pController = null;

	public GameObject goPrefab = null;

	// key : achievement type, value : achievement_item
	public Dictionary<Constant.E_ACHIEVEMENT_TYPE, MoAchievementItem> itemList = new Dictionary<Constant.E_ACHIEVEMENT_TYPE, MoAchievementItem>();
	/// <summary>
	/// The scoring streak check reads pInfo.eType, not eType. After UpdateUI, the row is stored
	/// under eType and replaces any earlier entry for that type.
	/// </summary>
	public void AddItem(MoAchievementRewardPopup pPopup, TFAchievement pInfo, Constant.E_ACHIEVEMENT_TYPE eType)
	{
        // 스트릭은 안 보임.
        if (pInfo.eType == Constant.E_ACHIEVEMENT_TYPE.E_ACHIEVEMENT_TYPE_PLAYER_SCORING_STREAK_MATCH)
            return;
		GameObject go = (GameObject) Instantiate(Resources.Load("Prefabs/Achievements/MoAchievementItem"));
		go.transform.parent = pGrid.transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;
	
		// panel exception
		UIPanel panel = go.GetComponent<UIPanel>();
		if(panel != null)
		{
				Destroy(panel);
		}
	
		MoAchievementItem comp = go.GetComponent<MoAchievementItem>();

		if(!comp)
				return;
		
		// 보상 popup
		comp.pRewardPopup = pPopup;
		
		comp.UpdateUI(eType);

		itemList[eType] = comp;

		// The grid sorts its children by name, which follows the 00_ and zzz_ prefixes set by
		// UpdateUI.
		pGrid.sorted = true;
		pGrid.Reposition();
	}
}
