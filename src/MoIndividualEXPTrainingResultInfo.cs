/*
 * Shows the result of one individual EXP training for one player. Each level row counts up from
 * the saved pre-training snapshot to the player's current values. SetResultPlayer reads the
 * trained player's serial and the earlier PlayerInfo snapshot from IndividualEXPTrainingLogic,
 * then seeds every level row. From then on, each frame's Update pushes the displayed EXP toward
 * the target and recomputes level and bar fills. OnLevelupClick raises the result popup and opens
 * the player's attribute tab.
 */
using UnityEngine;

public class MoIndividualEXPTrainingResultInfo : MonoBehaviour {
	[System.Serializable]
	public class MoResultEXPTrainingLevel
	{
		public UILabel labelLv;
		public UILabel progressLabel;
		public UISprite targetProgress;
		public UISprite curProgress;
		public int levelType;
		public UIButton btnLevelup;
		public GameObject goLevelProgress;

		long nPlayerSrl;
		int upPercent;

		int targetPercent;

		float targetExp;
		float curExp;

		/// <summary>
		/// int.MinValue marks a row that SetData has not seeded yet, and Update skips such rows.
		/// </summary>
		int targetLevel = int.MinValue;
		int curLevel = int.MinValue;

				
		/// <summary>
		/// prevInfo is the snapshot taken before training and info is the current player. When the
		/// level changed, the percent gain counts the rest of the old level. For example, cur 70
		/// and target 20 give 100 - 70 + 20 = 50.
		/// </summary>
		public void SetData( PlayerInfo info, PlayerInfo prevInfo )
		{
			btnLevelup.gameObject.SetActive(false);
			goLevelProgress.SetActive(true);
			
			nPlayerSrl = info.nPlayerSrl;
			
			curLevel = prevInfo.Level[levelType];
			curExp = prevInfo.Exp[levelType];
			targetLevel = info.Level[levelType];
			targetExp = info.Exp[levelType];

			int iTarget = info.GetExpPercent( (Constant.ESCORE_CATEGORY)levelType );
			int iCur = prevInfo.GetExpPercent( (Constant.ESCORE_CATEGORY)levelType );
			if ( targetLevel != curLevel )
			{
				targetPercent = 100 - iCur + iTarget;
			}
			else
			{
				targetPercent = iTarget - iCur;
			}
		}

		/// <summary>
		/// Called from the owning component's Update rather than by Unity. It animates curExp at
		/// 100 EXP per second up to targetExp.
		/// </summary>
		public void Update()
		{
			if (targetLevel == int.MinValue)
				return;

			// Once the count-up is finished, the level-up button appears only when the player has
			// up points, the category score sum is under 600, and IsScorePlusAble allows it.
			// Otherwise the progress bar stays visible.
			if ( curExp >= targetExp )
			{
				PlayerInfo info = Singleton<UserManager>.UniqueInstance.TeamInfo.GetPlayerBySrl(nPlayerSrl);
				if(info != null)
				{
					if(info.UpPoint[levelType] > 0 && info.caVarAttr.GetCategoryScoreSum(( Constant.ESCORE_CATEGORY )levelType) < 600)
					{
						bool bSkillFile = info.IsScorePlusAble((Constant.ESCORE_CATEGORY)levelType);
						btnLevelup.gameObject.SetActive(bSkillFile);
						goLevelProgress.SetActive(!bSkillFile);
					}
					else {
						btnLevelup.gameObject.SetActive(false);
						goLevelProgress.SetActive(true);
					}
					int exp = info.GetExpPercent((Constant.ESCORE_CATEGORY)levelType);
					progressLabel.text = string.Format("{0}%", exp);
				}
			}
			else
			{
				btnLevelup.gameObject.SetActive(false);
				goLevelProgress.SetActive(true);
				curExp = Mathf.Min(curExp + Time.deltaTime * 100.0f, targetExp);
			}

			// The displayed level is recomputed from the animated EXP each frame and written back
			// into curLevel, which is also passed into the lookup.
			int sLevel = curLevel = Singleton<TFPermanentData>.UniqueInstance.GetPlayerLevelbyExp( (int)curExp, (Constant.ESCORE_CATEGORY)levelType, curLevel );
			labelLv.text = sLevel.ToString();

			curProgress.fillAmount = PlayerInfo.GetExpPercent( (Constant.ESCORE_CATEGORY)levelType, sLevel, (int)curExp ) / 100.0f;
			// While the displayed level is still below the target level, the target bar is drawn
			// full, because the target lies in a later level.
			targetProgress.fillAmount = ( sLevel != targetLevel ) ? 1.0f : PlayerInfo.GetExpPercent( (Constant.ESCORE_CATEGORY)levelType, sLevel, (int)targetExp ) / 100.0f;

			// This overwrites the label set in the finished branch above with the animated fill
			// percent.
			progressLabel.text = string.Format("{0}%", (int)( curProgress.fillAmount * 100.0f ) );
		}
	}
	
	[SerializeField] MoRole role = null;
	[SerializeField] UILabel labelPlayerName = null;
	[SerializeField] MoPlayerStatus status = null;
	[SerializeField] MoResultEXPTrainingLevel[] level = null;
	PlayerInfo pInfo = null;

	void Start ()
	{
	
	}

	void Update ()
	{
		for (int i = 0; i < level.Length; ++i)
		{
			level[i].Update();
		}
	}

	/// <summary>
	/// Does nothing if the logic object or the player cannot be found. GetPrevPlayer is expected to
	/// hold the snapshot stored when training was opened.
	/// </summary>
	public void SetResultPlayer()
	{
		IndividualEXPTrainingLogic expPlayerInfo = FindObjectOfType(typeof(IndividualEXPTrainingLogic)) as IndividualEXPTrainingLogic;
		if(expPlayerInfo == null)
			return;

		long nPlayerSrl = expPlayerInfo.GetEXPPlayerSrl();
		pInfo = Singleton<UserManager>.UniqueInstance.TeamInfo.GetPlayerBySrl(nPlayerSrl);

		if(pInfo != null)
		{
			role.SetPosition(pInfo.Position);
			Util.ShortenLabelText(labelPlayerName, pInfo.GetFullName(), "...");
			status.SetData(pInfo, true, 2);
			for( int l = 0 ; l < level.Length ; ++l )
			{
				level[l].SetData( pInfo, expPlayerInfo.GetPrevPlayer() );
			}
		}
	}

	/// <summary>
	/// Pushes the result popup to z = -20 so that the player info popup opened next shows in front
	/// of it, starting on the given attribute tab.
	/// </summary>
	void OnLevelupClick( int _nTabIdx )
	{
		MoTrainingResultPopup info = FindObjectOfType( typeof( MoTrainingResultPopup ) ) as MoTrainingResultPopup;
		if ( info != null )
		{
			Vector3 vec = info.transform.localPosition;
			vec.z = -20.0f;
			info.transform.localPosition = vec;
		}
		MoFullMaskPopup<MoPlayerInfoPopup>.instance.nAttributeStartTabIdx = _nTabIdx;
		MoFullMaskPopup<MoPlayerInfoPopup>.instance.AttributeTab().Show( pInfo, false );
	}
}
