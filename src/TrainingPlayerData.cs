/*
 * Animates one player's per-category level and experience gauges toward the values stored in
 * TeamInfo. SetData records the target level and experience, and keeps the previous starting
 * experience unless this is the first call or the player changed. Update raises the displayed
 * experience by 100 per second until it reaches the target, and recomputes the displayed level
 * from it. The red gauge shows the animated value and the yellow one the target. Once caught up,
 * it shows a level-up marker when the player has points to spend.
 */
using UnityEngine;

public class TrainingPlayerData : MonoBehaviour {
	
	[SerializeField] private UILabel[] label_level;
	[SerializeField] private UISprite[] sprite_gaugeRed;
	[SerializeField] private UISprite[] sprite_gaugeYellow;
	[SerializeField] private GameObject[] object_gauge;
	[SerializeField] private GameObject[] object_levelUp;
	
	private long nPlayerSrl;
	
	private TrainingMgr trainingMgr;
	
	[SerializeField] private IndividualEXPTrainingPlayerMgr expTrainingMgr;
	

	/// <summary>
	/// -1 marks a category that SetData has not filled yet.
	/// </summary>
	private float []fOldExp = new float[(int)Constant.ESCORE_CATEGORY.ESCORE_COUNT];
	private int[] aOldLevel = new int[(int)Constant.ESCORE_CATEGORY.ESCORE_COUNT];
	
	private int []aNewLevel = new int[(int)Constant.ESCORE_CATEGORY.ESCORE_COUNT];
	private int []aNewExp = new int[(int)Constant.ESCORE_CATEGORY.ESCORE_COUNT];
	
	
	void Awake () {
		for(int i = 0; i < fOldExp.Length; i++)
		{
			fOldExp[i] = -1;
			aOldLevel[i] = 0;
			aNewLevel[i] = 0;
			aNewExp[i] = 0;
		}
	}
	
	// Use this for initialization
	void Start () {
		trainingMgr = FindObjectOfType(typeof(TrainingMgr)) as TrainingMgr;
		expTrainingMgr = FindObjectOfType(typeof(IndividualEXPTrainingPlayerMgr)) as IndividualEXPTrainingPlayerMgr;
	}
	
	// Update is called once per frame
	void Update () {
		if (trainingMgr != null && trainingMgr.fShowTrainingResultPopup == true)
			return;
		
		for(int i = 0; i < (int)Constant.ESCORE_CATEGORY.ESCORE_COUNT; i++)
		{
			// The animation counts as finished once the truncated animated value reaches the
			// target.
			if((int)fOldExp[i] >= aNewExp [i])
			{
				PlayerInfo playerInfo = Singleton<UserManager>.UniqueInstance.TeamInfo.GetPlayerBySrl( nPlayerSrl );
				
				if(playerInfo != null)
				{
					// A marker can appear only when UpPoint is positive and the category score sum
					// is below 600; then IsScorePlusAble decides.
					if(playerInfo.UpPoint[i] > 0 && playerInfo.caVarAttr.GetCategoryScoreSum((Constant.ESCORE_CATEGORY)i) < 600)
					{
						bool bPlusAble = playerInfo.IsScorePlusAble((Constant.ESCORE_CATEGORY)i);
						object_levelUp[i].SetActive(bPlusAble);
						object_gauge[i].SetActive(!bPlusAble);
					}
					else
					{
						object_levelUp[i].SetActive(false);
						object_gauge[i].SetActive(true);
					}
				}
			}
			else
			{
				object_levelUp[i].SetActive(false);
				object_gauge[i].SetActive(true);
				// For example, moving from 150 to 380 takes about 2.3 seconds.
				fOldExp[i] += Time.deltaTime * 100;
			}
			
			// While the individual EXP training manager is active, markers are hidden whatever the
			// branches above chose.
			if( expTrainingMgr != null && expTrainingMgr.gameObject.activeSelf == true)
			{
				object_levelUp[i].SetActive(false);
				object_gauge[i].SetActive(true);
			}
			
			
			// The previous displayed level is passed back in with the animated experience, and the
			// result becomes the new previous level.
			int oldLevel = Singleton<TFPermanentData>.UniqueInstance.GetPlayerLevelbyExp((int)fOldExp[i], (Constant.ESCORE_CATEGORY)(i), aOldLevel[i]);
			aOldLevel[i] = oldLevel;
			label_level[i].text = oldLevel.ToString();
			
			// At the same level, yellow shows the target's progress within that level. Otherwise
			// the target lies in a higher level, so yellow is full.
			if(oldLevel == aNewLevel[i])
			{
				sprite_gaugeRed[i].fillAmount 		= (float)PlayerInfo.GetExpPercent((Constant.ESCORE_CATEGORY)i, oldLevel, (int)fOldExp[i]) / 100.0f;
				sprite_gaugeYellow[i].fillAmount 	= (float)PlayerInfo.GetExpPercent((Constant.ESCORE_CATEGORY)i, oldLevel, aNewExp[i]) / 100.0f;
			}
			else
			{
				sprite_gaugeRed[i].fillAmount		= (float)PlayerInfo.GetExpPercent((Constant.ESCORE_CATEGORY)i, oldLevel, (int)fOldExp[i]) / 100.0f;
				sprite_gaugeYellow[i].fillAmount 	= 1;
			}
		}
	}
	
	public void SetData(long _nPlayerSrl)
	{
		PlayerInfo pPlayerInfo = Singleton<UserManager>.UniqueInstance.TeamInfo.GetPlayerBySrl( _nPlayerSrl );
		if( pPlayerInfo != null )
		{
			
			for(int i = 0; i < aNewLevel.Length; i++)
			{
				aNewLevel[i] = pPlayerInfo.Level[i];
				aNewExp[i] = pPlayerInfo.Exp[i];
				// Calling again for the same player keeps the old start, so the gauge animates
				// from the previous value to the new one.
				if(fOldExp[i] == -1 || _nPlayerSrl != nPlayerSrl)
				{
					fOldExp[i] = pPlayerInfo.Exp[i];
					aOldLevel[i] = pPlayerInfo.Level[i];
				}
			}
		}
		nPlayerSrl = _nPlayerSrl;
		if( pPlayerInfo != null )
		{
			for(int i= 0; i < (int)Constant.ESCORE_CATEGORY.ESCORE_COUNT; i++)
			{
				// Tooltip titles use string IDs counting up from 91000125, one per category.
				// DontRequireReceiver avoids an error when no component handles the message.
				string strRv = Singleton<StringTable>.UniqueInstance.GetString(91000125 + i) + pPlayerInfo.Level[i];
				label_level[i].SendMessage("SetTooltipColumnData", strRv, SendMessageOptions.DontRequireReceiver);
				label_level[i].SendMessage("SetTooltipData", pPlayerInfo.GetExpToString((Constant.ESCORE_CATEGORY)i), SendMessageOptions.DontRequireReceiver); 
			}
		}
		
	}
	
	/// <summary>
	/// Switches to the "Trade" scene info. It uses AUCTION when the player's serial appears in the
	/// first sell list, and TRADE otherwise, both with MYMARKET.
	/// </summary>
	void OnClickMarketButton()
	{
		PlayerInfo PlayerOneInfo = Singleton <UserManager>.UniqueInstance.TeamInfo.GetPlayerBySrl( nPlayerSrl );
		if( null != PlayerOneInfo )
		{
			MarketPlayer mPlayer = Singleton<MarketManager>.UniqueInstance.m_MySellList[0].Find( delegate(MarketPlayer item){
				return item.m_nPlayerSrl == PlayerOneInfo.nPlayerSrl;
			});
			
			if( null != mPlayer )
			{
				Singleton<MarketManager>.UniqueInstance.SetTradeSceneInfo( TradeUIController.E_TYPE.AUCTION, TradeUIController.E_SUBTYPE.MYMARKET, 0 );
				UtilObject.UniqueInstance.CheckChangeInformation("Trade");
			}
			else
			{
				Singleton<MarketManager>.UniqueInstance.SetTradeSceneInfo( TradeUIController.E_TYPE.TRADE, TradeUIController.E_SUBTYPE.MYMARKET, 0 );
				UtilObject.UniqueInstance.CheckChangeInformation("Trade");
			}
		}
	}
}
