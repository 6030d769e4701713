/*
 * Fills the summary panel of the six sub facilities. For each category it shows the highest owned
 * level and an icon: fast (building), hammer (can upgrade) or lock. It also prepares one "Need
 * Facility" tooltip per category. UpdateUI builds the texts, and the next Update while the object
 * is active passes them to the buttons.
 */
using UnityEngine;
using System.Collections.Generic;

public class Facility_SubLongSetter : MonoBehaviour {

	public UISprite spriteBusinessState;
	public UILabel labelBusinessLimitStructLevel;
	public UISprite spriteTrainingState;
	public UILabel labelTrainingLimitStructLevel;
	public UISprite spriteMediaState;
	public UILabel labelMediaLimitStructLevel;
	public UISprite spriteFitnessState;
	public UILabel labelFitnessLimitStructLevel;
	public UISprite spriteCarState;
	public UILabel labelCarLimitStructLevel;
	public UISprite spriteYouthState;
	public UILabel labelYouthLimitStructLevel;
	
	/// <summary>
	/// Index 0 is a filler, so category index 1 to 6 addresses its widget directly: training,
	/// fitness, youth, car park, media, business.
	/// </summary>
	private UISprite[] arrSpriteSub;
	private UILabel[] arrLabelSub;

	public UIImageButton[] buttonFacility;
	public UILabel[] labelStaticName;

	/// <summary>
	/// Cleared by UpdateUI so the tooltips are sent once, on the first active frame after a
	/// refresh.
	/// </summary>
	bool bIsTooltipSet = false;
	
	public List<string> listSavedTooltip = new List<string>();
	
	void Start () 
	{
	
	}
	
	void Update () 
	{
		if(gameObject.activeSelf)
		if(bIsTooltipSet == false)
		{
			bIsTooltipSet = true;
			//Tooltip
			for(int i=0 ;i<buttonFacility.Length;i++)
			{
				// Buttons and saved texts are paired by position, so there must be no more buttons
				// than saved texts.
				buttonFacility[i].SendMessage("SetTooltipColumnData", listSavedTooltip[i], SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	public void UpdateUI()
	{
		bIsTooltipSet = false;
		listSavedTooltip.Clear();

		arrSpriteSub = new UISprite[] 
		{new UISprite(), spriteTrainingState, spriteFitnessState, spriteYouthState,  spriteCarState,
			spriteMediaState, spriteBusinessState };
		arrLabelSub = new UILabel[] 
		{new UILabel(), labelTrainingLimitStructLevel,labelFitnessLimitStructLevel, labelYouthLimitStructLevel, 
			labelCarLimitStructLevel, labelMediaLimitStructLevel, labelBusinessLimitStructLevel  };

		TeamInfo pTeamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
		for(int i=1;i<7; i++)
		{
			SortedDictionary<int, CFacility> pData = pTeamInfo.m_mFacilitySubList[i];
			
			string sData = "Need Facility \n";

			int nOverAllLevel = 0;
			if(pData.Count == 0)	//data not exist.
			{
				arrLabelSub[i].text = "0";

				// Level-1 ID of the category, e.g. i = 3 gives 20000+300+1 = 20301.
				int nStaticID = 20000+i*100+1;
				bool isUpgradable = pTeamInfo.CheckOverAllLevel(nStaticID, ref nOverAllLevel);
				if(isUpgradable)
					arrSpriteSub[i].spriteName = "icon_hammer";
				else
					arrSpriteSub[i].spriteName = "icon_lock";
			}
			else
			{
				// Walks to the last entry, which is the highest key of the sorted dictionary.
				int X=0;
				CFacility pInfo = null;
				foreach(KeyValuePair<int, CFacility> pInfoIter in pData)
				{
					if(X == (pData.Count-1))
					{
						pInfo = pInfoIter.Value;
						break;
					}
					X+=1;
				}
				if(pInfo == null)
				{
					Debug.Log("Facility Facility_SubLongSetter Error : sub");
					return;
				}
				
				// The last two digits of the ID give the level shown, e.g. 20305 shows 5.
				int nModVar = pInfo.m_nID % 100;
				arrLabelSub[i].text = string.Empty+nModVar;
				if(pInfo.m_nUpgradRemainTime > 0)
				{
					arrSpriteSub[i].spriteName = "icon_fast";
					nOverAllLevel = pInfo.m_pData.nLimitOverAllNeed;
				}
				else
				{
					// Asks whether the next ID, one level up, is open.
					bool isUpgradable = pTeamInfo.CheckOverAllLevel(pInfo.m_nID+1, ref nOverAllLevel);
					if(isUpgradable)
					{
						arrSpriteSub[i].spriteName = "icon_hammer";
					}
					else
						arrSpriteSub[i].spriteName = "icon_lock";
				}
			}

			sData += "\n";
			// Zero means no overall level requirement was reported.
			if(nOverAllLevel != 0)
			{
				sData = sData+"   - Overall Level : "+nOverAllLevel;
			}
			else
			{
				sData = sData+"   - None";
			}

			listSavedTooltip.Add(sData);
		}
	}

}
