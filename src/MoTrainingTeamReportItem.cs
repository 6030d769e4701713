/*
 * Shows one player in a training report and animates each tracked stat category from the player's
 * previous experience to the new one. SetData must supply both the old and new player data. Unity
 * does not call Update on the nested MoTrainingLevel class, so the item's Update drives it every
 * frame. Once the animation reaches the target, each category checks the live team data to decide
 * whether to offer a level-up button. Clicking the item opens the player info popup, and
 * OnLevelupClick opens that popup on a chosen attribute tab.
 */
using UnityEngine;

public class MoTrainingTeamReportItem : MonoBehaviour
{
	#region SerializeFeild
	public MoRole pos;
	public UILabel labelName;
	public GameObject spriteClicked;
	public UISprite spriteBg;

	public MoTrainingLevel[] trainingLevels;
	public MoPlayerStatus status;
	#endregion
	#region Feild
	PlayerInfo playerInfo;
	PlayerInfo prevPlayerInfo;
	#endregion

	#region Property
	/// <summary>
	/// This returns 0 until SetData has supplied a player.
	/// </summary>
	public long PlayerSrl	{ get { return playerInfo == null?0:playerInfo.nPlayerSrl; } }
	#endregion
	public void SetData(PlayerInfo info, PlayerInfo prevInfo)
	{
		playerInfo = info;
		prevPlayerInfo = prevInfo;
		spriteClicked.SetActive(false);

		status.SetData(info, false, 2);

		pos.SetPosition(info.Position);
		labelName.ShortenText(info.caConstAttr.sLastName, "...");

		for(int i = 0; i < trainingLevels.Length; i++)
		{
			trainingLevels[i].SetData(info, prevInfo);
		}
	}

	void Update()
	{
		for(int i = 0; i < trainingLevels.Length; i++)
		{
			trainingLevels[i].Update();
		}
	}

	public void OnPress(bool pressed)
	{
		spriteClicked.SetActive(pressed);
	}

	void OnClick()
	{
		MoFullMaskPopup<MoPlayerInfoPopup>.instance.Show(playerInfo, false);
	}

	void OnLevelupClick(int _nTabIdx)
	{
        MoFullMaskPopup<MoPlayerInfoPopup>.instance.nAttributeStartTabIdx = _nTabIdx;
		// The start tab index is set before Show, so the popup opens on that attribute tab.
		MoFullMaskPopup<MoPlayerInfoPopup>.instance.AttributeTab().Show(playerInfo, false);
	}

	[System.Serializable]
	public class MoTrainingLevel
	{
		public UILabel labelLv;
		public UILabel progressLabel;
		public UISprite targetProgress;
		public UISprite curProgress;
		public UILabel upPercentLabel;

		public UISprite spriteUp;

		public int levelType;
		public UIButton btnLevelup;
		public GameObject goLevelProgress;

		long nPlayerSrl;
		int upPercent;
		int targetPercent;

		float targetExp;
		float curExp;

		/// <summary>
		/// int.MinValue marks "no data yet", and Update returns early while it is set.
		/// </summary>
		int targetLevel = int.MinValue;
		int curLevel = int.MinValue;

		public void SetData(PlayerInfo info, PlayerInfo prevInfo)
		{
			btnLevelup.gameObject.SetActive(false);
			goLevelProgress.SetActive(true);

			nPlayerSrl = info.nPlayerSrl;
			curLevel = prevInfo.Level[levelType];
			curExp = prevInfo.Exp[levelType];

			targetLevel = info.Level[levelType];
			targetExp = info.Exp[levelType];

			if (targetExp == curExp)
			{
				spriteUp.gameObject.SetActive(false);
				upPercentLabel.gameObject.SetActive(false);
			}
			else 
			{
				spriteUp.gameObject.SetActive(true);
				upPercentLabel.text = "0%";
				upPercentLabel.gameObject.SetActive(true);
				int targetPercentback = info.GetExpPercent((Constant.ESCORE_CATEGORY)levelType);
				int nPrevPercent = prevInfo.GetExpPercent((Constant.ESCORE_CATEGORY)levelType);

				// When the level changed, the gain is the rest of the old level plus the progress
				// into the new one. For example, 80% followed by 30% after a level-up gives 100 -
				// 80 + 30 = 50. Within the same level, 10% followed by 30% gives 20.
				if (targetLevel != curLevel)
				{
					targetPercent = 100 - nPrevPercent + targetPercentback;
				}
				else
				{
					targetPercent = targetPercentback - nPrevPercent;
				}

				upPercentLabel.text = string.Format("{0}%", targetPercent);
			}
		}

		public void Update()
		{
			if (targetLevel == int.MinValue)
				return;

			// Once the animated experience reaches the target, the level-up button depends on the
			// player's current team data. It is shown only if the player has up points in this
			// category, the category score sum is under 600, and IsScorePlusAble returns true.
			if (curExp >= targetExp)
			{
				PlayerInfo info = Singleton<UserManager>.UniqueInstance.TeamInfo.GetPlayerBySrl(nPlayerSrl);
				if (info != null)
				{
					if (info.UpPoint[levelType] > 0 && info.caVarAttr.GetCategoryScoreSum((Constant.ESCORE_CATEGORY)levelType) < 600)
					{
						bool b = info.IsScorePlusAble((Constant.ESCORE_CATEGORY)levelType);
						btnLevelup.gameObject.SetActive(b);
						goLevelProgress.SetActive(!b);
					}
					else
					{
						btnLevelup.gameObject.SetActive(false);
						goLevelProgress.SetActive(true);
					}

					int nPercent = info.GetExpPercent((Constant.ESCORE_CATEGORY)levelType);
					progressLabel.text = string.Format("{0}%", nPercent);
				}
			}
			else
			{
				btnLevelup.gameObject.SetActive(false);
				goLevelProgress.SetActive(true);
				// Experience climbs by 100 per second and is clamped so it never passes the
				// target.
				curExp = Mathf.Min(curExp + Time.deltaTime * 100, targetExp);
			}

			// The level is recomputed from the animated experience, using the last level as the
			// starting point, and is stored back so the next frame continues from it.
			int level = curLevel = Singleton<TFPermanentData>.UniqueInstance.GetPlayerLevelbyExp((int)curExp, (Constant.ESCORE_CATEGORY)levelType, curLevel);

			labelLv.text = level.ToString();

			curProgress.fillAmount = PlayerInfo.GetExpPercent((Constant.ESCORE_CATEGORY)levelType, level, (int)curExp) / 100f;
			// The target bar shows the target's progress only while the animated level equals the
			// target level; before that, it stays full.
			targetProgress.fillAmount = ((level == targetLevel) ? (PlayerInfo.GetExpPercent((Constant.ESCORE_CATEGORY)levelType, level, (int)targetExp) / 100f) : 1f);

			// This runs every frame after both branches, so the label always ends up showing the
			// current bar's percentage.
			progressLabel.text = string.Format("{0}%", (int)(curProgress.fillAmount  * 100));
		}
	}
}
