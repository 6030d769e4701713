/*
 * Fills one achievement row for a single achievement type and opens that type's reward popup on
 * request. UpdateUI picks which step of the type to show: the lowest unclaimed reward if there is
 * one, otherwise the current or last step. It then writes the labels, gauge, step markers and up
 * to two reward slots, and caches the step counts, reward count and item names in fields.
 * OnOpenRewardPopup reads those cached fields and hands them to the Achievement_Controller three
 * parents up, so it only gives meaningful values after UpdateUI has filled the row.
 */
using UnityEngine;
using System.Collections.Generic;

public class Achievement_Setter : MonoBehaviour 
{
	/// <summary>
	/// Set by UpdateUI to the achievement info being shown; if the lookup finds nothing it becomes
	/// null and UpdateUI returns early.
	/// </summary>
	public TFAchievement pInfo = null;
	public UISprite spriteIcon;
	public UILabel labelName;
	public UILabel labelExplane;
	public UILabel labelCurrentPoint;
	public UILabel labelMaxPoint;
	public UISprite spriteGage;
	public GameObject objectGage;
	public GameObject objectRewardButton;
	public GameObject objectComplete;
	public GameObject objectReward1;
	public UILabel labelItemCount1;
	public UISprite spriteItem1;
	public UISprite spriteItemBack1;
	public GameObject objectReward2;
	public UILabel labelItemCount2;
	public UISprite spriteItem2;
	public UISprite spriteItemBack2;
	
	/// <summary>
	/// Number of reward kinds the shown step grants, 0 to 5 as counted in UpdateUI; only a count of
	/// 1 or 2 fills the slots.
	/// </summary>
	private int nRewardTypeCount;
	
	public UISprite spriteStepBackground;
	public UILabel labelStepCount;
	public GameObject[] objectStep;
	/// <summary>
	/// nStepCount, nMaxStepCount and the two item names are cached by UpdateUI for the popup call.
	/// </summary>
	private int nStepCount;
	private int nMaxStepCount;
	private string sItemName1;
	private string sItemName2;
	
	void Start() 
	{
	}
	
	void Update() 
	{
	}
	
	public void OnOpenRewardPopup()
	{
		// The controller is found by walking exactly three parents up, so the row must sit at that
		// depth under it.
		Achievement_Controller pController = transform.parent.parent.parent.GetComponent<Achievement_Controller>();

		// If the slot 2 sprite or label is unassigned, null is passed in its place. The item names
		// are whatever the last UpdateUI left, and stay null if no slot was filled.
		pController.OpenRewardPopup(
			labelName.text, 
			nStepCount, 
			nMaxStepCount, 
			nRewardTypeCount, 
			sItemName1, 
			spriteItem1.spriteName, 
			labelItemCount1.text, 
			sItemName2, 
			spriteItem2 == null  ? null : spriteItem2.spriteName,
			labelItemCount2 == null ? null : labelItemCount2.text,
			pInfo.nID
			);
	}
	
	public void UpdateUI(CAchievement pData, Constant.E_ACHIEVEMENT_TYPE eType)
	{
		CAchievementReward pReward = null;
		
		// Each reward ID is read as type (nID/100) and step (nID%100), e.g. 1203 is type 12, step
		// 3. The loop ends holding the unclaimed (bGetted 0) reward of this type with the lowest
		// step, or null if none is unclaimed.
		foreach(KeyValuePair<int, CAchievementReward> pKvp in pData.m_mReceiveReward)
		{
			CAchievementReward pReward2 = pKvp.Value;
			
			int nKeyValue = pReward2.nID/100;
			int nStepValue = pReward2.nID%100;
			
			// The first unclaimed match seeds pReward; the next check then swaps in any later
			// unclaimed match with a smaller step.
			if(pReward == null &&  nKeyValue == (int)eType )  
			{
				if(pKvp.Value.bGetted == 0)
					pReward = pKvp.Value;
			}
			
			if(pReward != null && nKeyValue == (int)eType && pReward.nID%100 > nStepValue)
			{
				if(pReward2.bGetted == 0)
					pReward = pReward2;
			}
		}
		
		bool bCanGetReward = false;
		
		int nMax = (int)eType;
		int nMaxCount = Singleton<TFPermanentData>.UniqueInstance.GetAchievementCountByType(eType);
		int nCurrentID = pData.GetCurrentIDByType(eType);
		
		
		TFAchievement pTFInfo = null;
		
		// A pending reward takes priority: the row shows that reward's step and offers the claim
		// button.
		if(pReward != null && pReward.bGetted == 0)
		{
			pTFInfo = Singleton<TFPermanentData>.UniqueInstance.GetAchievementInfo(pReward.nID);
			bCanGetReward = true;
		}
		else
		{
			// Once the stored step reaches the type's achievement count there is no next step, so
			// the info one ID below the current ID is shown instead.
			if(nMaxCount <= pData.GetStep(eType))
			{
				pTFInfo = Singleton<TFPermanentData>.UniqueInstance.GetAchievementInfo(nCurrentID - 1);
			}
			else
			{
				pTFInfo = Singleton<TFPermanentData>.UniqueInstance.GetAchievementInfo(nCurrentID);
			}
		}
		
		pInfo = pTFInfo;
		
		if(pInfo == null)
		{
			return;
		}
		
		spriteIcon.spriteName = "achievements" + ((int)eType);
		
		string sTitle = Singleton<StringTable>.UniqueInstance.GetString(pInfo.nNameStringID);
		
		nStepCount = 0;
		nMaxStepCount = 0;
		
		// Without a pending reward, the shown step is the stored step if its target is already
		// met, else the next one, e.g. stored step 2 with value below target shows 3.
		if(bCanGetReward == false)
		{
			if(pData.GetStateValue(eType) >= pTFInfo.nCount)
			{
				nStepCount = pData.GetStep(eType);
			}
			else
			{
				nStepCount = pData.GetStep(eType)+1;
			}
		}
		else
		{
			nStepCount = pReward.nID%100;
		}
		
		
		
		string sStep = Singleton<StringTable>.UniqueInstance.GetString(115000008);
		
		labelStepCount.text = Util.GetCombineString(new string[] { sStep, " ", nStepCount.ToString()});
		
		// Turns on the first nStepCount markers, capped at the array length; markers past that are
		// not turned off here.
		for(int i = 0 ; i < nStepCount; i++)
		{
			if(i >= objectStep.Length)
				break;
			objectStep[i].SetActive(true);
		}
		
		nMaxStepCount = nMaxCount;
		
		// The step bar grows 12 units per step plus a 5 unit margin, e.g. 4 steps give an x scale
		// of 53.
		float fStepWidth = 5f+(nMaxCount * 12f);
		
		Vector3 vTempStep = spriteStepBackground.transform.localScale;
		vTempStep.x = fStepWidth;
		spriteStepBackground.transform.localScale = vTempStep;
		
		labelName.text = sTitle;
		labelExplane.text = Singleton<StringTable>.UniqueInstance.GetString(pInfo.nExplaneID);
		
		int nCurrentValue = pData.GetStateValue(eType);
		labelCurrentPoint.text = nCurrentValue.ToString();
		labelMaxPoint.text = pTFInfo.nCount + string.Empty;
		
		// Gauge fill is current value over target, e.g. 30 of 120 gives 0.25.
		spriteGage.fillAmount = (float)nCurrentValue / (float)pTFInfo.nCount;
		
		// Counts reward kinds: the two item IDs, point, cash and manager exp, each counting when
		// above zero.
		nRewardTypeCount = 0;
		
		if(pTFInfo.nRewardItemID[0] > 0)
			nRewardTypeCount++;
		
		if(pTFInfo.nRewardItemID[1] > 0)
			nRewardTypeCount++;
		
		if(pTFInfo.nRewardPoint > 0)
			nRewardTypeCount++;
		
		if(pTFInfo.nRewardCash > 0)
			nRewardTypeCount++;
		
		if(pTFInfo.nRewardManagerExp > 0)
			nRewardTypeCount++;
		
		// With more than two kinds the method logs and returns, so the reward slots and the
		// button, gauge and complete states keep their earlier values.
		if(nRewardTypeCount > 2)
		{
			Debug.LogError(string.Format("achievement reward count must 2 or bellow:id is{0}", nCurrentID));
			return;
		}
		
		if(nRewardTypeCount == 1 || nRewardTypeCount == 2)
		{
			// nTemp is the number of free slots: 2 means slot 1 is next, 1 means slot 2 is next.
			// Item 1 always takes slot 1 and item 2 always takes slot 2.
			int nTemp = 2;
			
			if(pTFInfo.nRewardItemID[0] > 0)
			{
				ItemInfo pItemInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(pTFInfo.nRewardItemID[0]);
				
				if(pItemInfo != null)
				{
					spriteItem1.spriteName = pItemInfo.sIconFileName;
				}	
				
				spriteItem1.transform.localScale = new Vector3(45,45,1);
				Vector3 vPosition = spriteItem1.transform.localPosition;
				vPosition.y = 10;
				spriteItem1.transform.localPosition = vPosition;
				
				labelItemCount1.text = pTFInfo.nRewardItemCount[0] + string.Empty;
				
				sItemName1 = Singleton<StringTable>.UniqueInstance.GetString(pItemInfo.nNameStringId);
				
				nTemp--;
			}
			
			if(pTFInfo.nRewardItemID[1] > 0)
			{
				ItemInfo pItemInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(pTFInfo.nRewardItemID[1]);
				
				if(pItemInfo != null)
				{
					spriteItem2.spriteName = pItemInfo.sIconFileName;
				}	
				
				spriteItem2.transform.localScale = new Vector3(45,45,1);
				Vector3 vPosition = spriteItem2.transform.localPosition;
				vPosition.y = 10;
				spriteItem2.transform.localPosition = vPosition;
				
				labelItemCount2.text = pTFInfo.nRewardItemCount[1] + string.Empty;
				
				sItemName2 = Singleton<StringTable>.UniqueInstance.GetString(pItemInfo.nNameStringId);
				
				nTemp--;
			}
			
			// Stops once as many slots as reward kinds counted above are filled; each pass fills at
			// least one slot.
			while(nTemp > 2 - nRewardTypeCount)
			{
				// Within one pass cash, then point, then exp each take the next free slot, and
				// each check sees the nTemp left by the one before. E.g. cash and exp with no
				// items: cash fills slot 1 (nTemp 2 to 1), point is skipped, exp fills slot 2
				// (nTemp 0) and the loop ends.
				if(pTFInfo.nRewardCash > 0)
				{
					if(nTemp == 1)
					{
						spriteItem2.spriteName = "i_c";
						// MakePixelPerfect sizes the sprite to its source image, so the fixed
						// scale set after it is the one that stays.
						spriteItem2.MakePixelPerfect();
						spriteItem2.transform.localScale = new Vector3(44,48,1);
						
						labelItemCount2.text = pTFInfo.nRewardCash + string.Empty;
						
						sItemName2 = "Cash";
						
						spriteItem2.transform.localScale = new Vector3(44,48,1);
						
						Vector3 vPosition = spriteItem2.transform.localPosition;
						vPosition.y = 5;
						spriteItem2.transform.localPosition = vPosition;						
						
						nTemp--;						
					}
					else if(nTemp == 2)
					{
						spriteItem1.spriteName = "i_c";
						spriteItem1.MakePixelPerfect();
						spriteItem1.transform.localScale = new Vector3(44,48,1);
						
						labelItemCount1.text = pTFInfo.nRewardCash + string.Empty;
						
						sItemName1 = "Cash";
						
						spriteItem1.transform.localScale = new Vector3(44,48,1);
						
						Vector3 vPosition = spriteItem1.transform.localPosition;
						vPosition.y = 5;
						spriteItem1.transform.localPosition = vPosition;
						
						nTemp--;
					}
				}
				
				if(pTFInfo.nRewardPoint > 0)
				{
					if(nTemp == 1)
					{
						spriteItem2.spriteName = "i_p";
						spriteItem2.MakePixelPerfect();
						spriteItem2.transform.localScale = new Vector3(44,48,1);
						
						labelItemCount2.text = pTFInfo.nRewardPoint + string.Empty;
						
						sItemName2 = "Point";
						
						spriteItem2.transform.localScale = new Vector3(44,48,1);
						
						Vector3 vPosition = spriteItem2.transform.localPosition;
						vPosition.y = 5;
						spriteItem2.transform.localPosition = vPosition;
						
						nTemp--;						
					}
					else if(nTemp == 2)
					{
						spriteItem1.spriteName = "i_p";
						spriteItem1.MakePixelPerfect();
						spriteItem1.transform.localScale = new Vector3(44,48,1);
						
						labelItemCount1.text = pTFInfo.nRewardPoint + string.Empty;
						
						sItemName1 = "Point";
						
						spriteItem1.transform.localScale = new Vector3(44,48,1);
						
						Vector3 vPosition = spriteItem1.transform.localPosition;
						vPosition.y = 5;
						spriteItem1.transform.localPosition = vPosition;
						
						nTemp--;
					}
				}
				if(pTFInfo.nRewardManagerExp > 0)
				{
					if(nTemp == 1)
					{
						spriteItem2.spriteName = "i_exp";
						spriteItem2.MakePixelPerfect();
						spriteItem2.transform.localScale = new Vector3(60,40,1);
						
						labelItemCount2.text = pTFInfo.nRewardManagerExp + string.Empty;
						
						sItemName2 = "EXP";
						
						// This 48 by 35 scale replaces the 60 by 40 set above and is the size that
						// stays.
						spriteItem2.transform.localScale = new Vector3(48f,35f,1);
						
						Vector3 vPosition = spriteItem2.transform.localPosition;
						vPosition.y = 8;
						spriteItem2.transform.localPosition = vPosition;
						
						nTemp--;						
					}
					else if(nTemp == 2)
					{
						spriteItem1.spriteName = "i_exp";
						spriteItem1.MakePixelPerfect();
						spriteItem1.transform.localScale = new Vector3(60,40,1);
						
						labelItemCount1.text = pTFInfo.nRewardManagerExp + string.Empty;
						
						sItemName1 = "EXP";
						
						spriteItem1.transform.localScale = new Vector3(48f,35f,1);
						
						Vector3 vPosition = spriteItem1.transform.localPosition;
						vPosition.y = 5;
						spriteItem1.transform.localPosition = vPosition;
						
						nTemp--;
					}
				}
			}			
		}
		
		// Claimable rows show only the reward button; other rows show the gauge or, once the last
		// step's target is met, the complete mark.
		if(bCanGetReward)
		{
			objectGage.SetActive(false);
			objectRewardButton.SetActive(true);
			objectComplete.SetActive(false);
		}
		else
		{
			objectRewardButton.SetActive(false);
			if(nMaxCount <= pData.GetStep(eType))
			{
				if(pData.GetStateValue(eType) >= pTFInfo.nCount)
				{
					objectGage.SetActive(false);
					objectComplete.SetActive(true);
					
					sTitle = Singleton<StringTable>.UniqueInstance.GetString(pInfo.nNameStringID);
					// A completed row gets its GameObject renamed to "zzz_" followed by the title.
					name = "zzz_" + sTitle;
				}
				else
				{
					objectGage.SetActive(true);
					objectComplete.SetActive(false);
				}
			}
			else
			{
				objectComplete.SetActive(false);
				objectGage.SetActive(true);
			}
		}
		
		// Any UIPanel on the row is removed once it is filled.
		UIPanel pPanel = GetComponent<UIPanel>();
		
		if(pPanel != null)
		{
			Destroy(pPanel);
		}
	}
}
