/*
 * Fills one achievement row for one achievement type from the team's shared achievement data and
 * the static achievement tables. UpdateUI picks what the row shows: an unclaimed reward of that
 * type, the last entry once every step is done, or the current entry. It then sets pInfo, the step
 * count and the two reward slots. OnOpenRewardPopup passes those values on to the popup, so it
 * shows correct data only after UpdateUI has run. UpdateUI also renames the row's GameObject with
 * a prefix, so a sorted parent grid lists claimable rows first and fully completed rows last.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocol;

public class MoAchievementItem : MonoBehaviour
{
    /// <summary>
    /// Table entry picked by the last UpdateUI, either an achievement or a reward entry; it stays
    /// null until then and whenever the lookup fails.
    /// </summary>
    public TFAchievement pInfo = null;

	public MoAchievementUI textureIcon = null;
	public UILabel	labelStepCount = null;
	public UISprite spriteStepBackground = null;
	public GameObject[] objectStep = null;

	public UILabel labelName = null;
	public UILabel labelExplane = null;

	public UILabel labelCurrentPoint = null;
	public UILabel labelMaxPoint = null;
	public UISprite spriteGauge = null;
	public GameObject objectGauge = null;

	public GameObject objectRewardButton = null;
	public GameObject objectComplete = null;
	public CMoAchievmentRewardItem[] rewardItem = null;
	public MoAchievementRewardPopup pRewardPopup = null;

	/// <summary>
	/// Step number shown on the row and passed on to the popup; UpdateUI sets it, along with the
	/// step total of the type and the count of non-zero reward kinds.
	/// </summary>
	private int nStepCount = 0;
	private int nMaxStepCount = 0;
	private int nRewardTypeCount = 0;

	/// <summary>
	/// Passes this row's entry ID, name text, step and its own reward slots; the popup copies from
	/// rewardItem, so the slots must already be filled by UpdateUI.
	/// </summary>
	public void OnOpenRewardPopup()
	{
		if (pRewardPopup != null)
		{
			pRewardPopup.SetReward(pInfo.nID, labelName.text, nStepCount, rewardItem);
		}
	}
	
	public void UpdateUI(Constant.E_ACHIEVEMENT_TYPE eType)
	{
		// 해당하는 achievement 업데이트가 안됐는데 reward만 받을 수 있는 경우 존재
		// achievement : id가 1~10, 11~20....
		// reward : id가 101~110, 201~210
		CAchievement kAchievement = Singleton<UserManager>.UniqueInstance.TeamInfo.m_Achievement;

		// reward 받을 아이템 찾기
		CAchievementReward kReward = null;
		// Keeps the unclaimed reward of this type with the smallest index, whatever the dictionary
		// order: if 203 is met before 201, 203 is taken first and then replaced, since 3 > 1.
		foreach (KeyValuePair< int, CAchievementReward > kKeyPair in kAchievement.m_mReceiveReward) 
		{
			CAchievementReward kCheckReward = kKeyPair.Value;

			// For example, ID 203 gives type 2 and index 3.
			int nCheckType = kCheckReward.nID / 100;
			int nCheckIndex = kCheckReward.nID % 100;

			// 해당 타입의 reward의 인덱스가 가장 낮은 것부터 보여줌
			if(kReward == null && nCheckType == (int)eType && kKeyPair.Value.bGetted == 0)
			{
				kReward = kKeyPair.Value;
			}

			if(kReward != null && nCheckType == (int)eType && kReward.nID % 100 > nCheckIndex && kCheckReward.bGetted == 0)
			{
				kReward = kCheckReward;
			}
		}

		bool bIsRewardItem = false;


		int nStepMaxID = Singleton<TFPermanentData>.UniqueInstance.GetAchievementCountByType(eType);
		int nCurrentID = kAchievement.GetCurrentIDByType(eType);

		// 해당하는 type의 reward가 존재하는 경우
		if(kReward != null && kReward.bGetted == 0)
		{
			pInfo = Singleton<TFPermanentData>.UniqueInstance.GetAchievementInfo(kReward.nID);
		
			bIsRewardItem = true;
		}
		// 최대치인 경우
		else if(nStepMaxID <= kAchievement.GetStep(eType))
		{
			// Every step is done, so the row shows the entry one before the current ID.
			pInfo = Singleton<TFPermanentData>.UniqueInstance.GetAchievementInfo(nCurrentID - 1);
		}
		// 일반적인 경우
		else
		{
			pInfo = Singleton<TFPermanentData>.UniqueInstance.GetAchievementInfo(nCurrentID);
		}

		// 초기화 실패
		if(pInfo == null)
		{
			// Without table data nothing below can be filled, so the row keeps whatever it showed
			// before.
			return;
		}

		textureIcon.id = (int)eType;

		// 스텝 표시
		nStepCount = 0;
		nMaxStepCount = Singleton<TFPermanentData>.UniqueInstance.GetAchievementCountByType(eType);

		// 스텝 배경 표시
		float fWidthPosition = 5 + nMaxStepCount * 16;
		// The background width is 5 plus 16 units per step; for example, 10 steps give 165.
		Vector3 vSize = spriteStepBackground.transform.localScale;
		vSize.x = fWidthPosition;
		spriteStepBackground.transform.localScale = vSize;

		// reward 보상 Step
		if(bIsRewardItem == false)
		{
			// If the target is met, the finished step is shown as it is; otherwise the step in
			// progress is shown. For example, at step 2 with the value below nCount, the row shows
			// 3.
			if (kAchievement.GetStateValue (eType) >= pInfo.nCount) {
				nStepCount  = kAchievement.GetStep (eType);
			} else {
				nStepCount = kAchievement.GetStep (eType) + 1;
			}
		}
		// 아이템 업데이트가 안됐다면 step을 reward 인덱스를 대상으로함
		else
		{
			// For a claimable reward the step is its index, so ID 203 shows step 3.
			nStepCount = kReward.nID % 100 ;
		}


		string sStep = Singleton<StringTable>.UniqueInstance.GetString(20011);
		labelStepCount.text = Util.GetCombineString(new string[]{sStep, " ", nStepCount.ToString()});

		// Only switches markers on, up to the array length.
		for(int i = 0; i < nStepCount; ++i)
		{
				if(i >= objectStep.Length)
						break;

				objectStep[i].SetActive(true);
		}

		// 이름
		labelName.text = Singleton<StringTable>.UniqueInstance.GetString(pInfo.nNameStringID);

		// 설명
		labelExplane.text = Singleton<StringTable>.UniqueInstance.GetString(pInfo.nExplaneID);

		// 숫자
		int nCurrentPoint = kAchievement.GetStateValue(eType);
		labelCurrentPoint.text = nCurrentPoint.ToString();
		labelMaxPoint.text = pInfo.nCount.ToString();
		// The gauge fill is the current value over the target; for example, 30 of 120 gives 0.25.
		spriteGauge.fillAmount = (float)nCurrentPoint / (float)pInfo.nCount;

		// 보상 개수 체크
		nRewardTypeCount = 0;
		// Counts the non-zero reward kinds: two item IDs, point, cash and manager exp. The row has
		// only two reward slots.
		if(pInfo.nRewardItemID[0] > 0)
		{
				nRewardTypeCount++;
		}
		if(pInfo.nRewardItemID[1] > 0)
		{
				nRewardTypeCount++;
		}
		if(pInfo.nRewardPoint > 0)
		{
				nRewardTypeCount++;
		}
		if(pInfo.nRewardCash > 0)
		{
				nRewardTypeCount++;
		}
		if(pInfo.nRewardManagerExp > 0)
		{
			nRewardTypeCount++;
		}

		// 예외처리(버그)
		// 2보다 큰 경우
		if(nRewardTypeCount > 2)
		{
				// More than two kinds do not fit the slots, so the method stops here, before the
				// status objects, the row name and the panel step are set.
				Debug.LogError(string.Format("achievement reward count must 2 or bellow:id is{0}", nCurrentID));

				return;
		}
		//  1개나 2개인 경우 개별 배치(보상 종류 수만큼 앞 칸부터 채움)
		else if(nRewardTypeCount == 1 || nRewardTypeCount == 2)
		{
			// 몇개의 보상이 남았는지 체크(fail safe)
			int nCheckReward = 2;
			
			// 아이템 체크
			if(pInfo.nRewardItemID[0] > 0)
			{
				ItemInfo kItem = Singleton<ShopManager>.UniqueInstance.GetItemInfo(pInfo.nRewardItemID[0]);

				if(kItem != null)
				{
					rewardItem[0].itemUI.id = kItem.nItemId;
					rewardItem[0].labelItemCount.text = pInfo.nRewardItemCount[0].ToString();
					rewardItem[0].sItemID = kItem.nNameStringId;
				}
				
				--nCheckReward;
			}
			
			if(pInfo.nRewardItemID[1] > 0)
			{
				ItemInfo kItem = Singleton<ShopManager>.UniqueInstance.GetItemInfo(pInfo.nRewardItemID[1]);

				if(kItem != null)
				{
					rewardItem[1].itemUI.id = kItem.nItemId;
					rewardItem[1].labelItemCount.text = pInfo.nRewardItemCount[1].ToString();
					rewardItem[1].sItemID = kItem.nNameStringId;
				}

				--nCheckReward;
			}
			
			// cash, point가 있으면 itemUI는 Cash, Point 타입
			while(nCheckReward > 2 - nRewardTypeCount)
			{
					if(pInfo.nRewardCash > 0)
					{
						int nIndex = 2 - nCheckReward;
						rewardItem[nIndex].itemUI.id = -1000;
						rewardItem[nIndex].labelItemCount.text = pInfo.nRewardCash.ToString();
						rewardItem[nIndex].sItemID = 20012;


						--nCheckReward;
					}
					if(pInfo.nRewardPoint > 0)
					{
						int nIndex = 2 - nCheckReward;
						rewardItem[nIndex].itemUI.id = -2000;
						rewardItem[nIndex].labelItemCount.text = pInfo.nRewardPoint.ToString();
						rewardItem[nIndex].sItemID = 20013;

						--nCheckReward;
					}
					if(pInfo.nRewardManagerExp > 0)
					{
						int nIndex = 2 - nCheckReward;
						rewardItem[nIndex].itemUI.id = -4000;
						rewardItem[nIndex].labelItemCount.text = pInfo.nRewardManagerExp.ToString();
						rewardItem[nIndex].sItemID = 20014;

						--nCheckReward;
					}
			}
		}

		// 상태 표시
		if(bIsRewardItem)
		{
			// Claimable rows hide the gauge and show the reward button; the 00_ prefix sorts the
			// row ahead of the others by name.
			objectGauge.SetActive(false);
			objectRewardButton.SetActive(true);
			objectComplete.SetActive(false);
			
			// 처음으로 배치
			this.gameObject.name = "00_" + Singleton<StringTable>.UniqueInstance.GetString(pInfo.nNameStringID);
		}
		else
		{
			objectRewardButton.SetActive(false);

			this.gameObject.name = Singleton<StringTable>.UniqueInstance.GetString(pInfo.nNameStringID);
			
			// 모든 스텝을 다 완료 한 경우(gauge와 complete 동시 체크
			if(nStepMaxID <= kAchievement.GetStep(eType))
			{
				// A row counts as complete only at the final step with its target met; the zzz_
				// prefix sorts it after the other rows.
				if(kAchievement.GetStateValue(eType) >= pInfo.nCount)
				{
					objectGauge.SetActive(false);
					objectComplete.SetActive(true);

                    // 끝으로 배치
                    this.gameObject.name = "zzz_" + Singleton<StringTable>.UniqueInstance.GetString(pInfo.nNameStringID);
				}
				else
				{
					objectGauge.SetActive(true);
					objectComplete.SetActive(false);
				}
			}
			// 그렇지 않은 경우
			else
			{
				objectComplete.SetActive(false);				
				objectGauge.SetActive(true);
			}
		}

		// Resets every reward count label to white.
		for (int i=0; i<rewardItem.Length; i++)
        {
            rewardItem[i].labelItemCount.color = Color.white;
        }

		// panel은 없앰
		UIPanel panel = this.GetComponent<UIPanel>();

		// Removes a UIPanel from the row root if one exists, as AddItem also does.
		if(panel != null)
		{
			Destroy(panel);
		}
	}
}
