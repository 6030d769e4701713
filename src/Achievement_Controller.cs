/*
 * Drives an achievement screen with six category tabs and a reward-claim popup. When the component
 * wakes, each enabled achievement type gets one row made from a prefab. Each row is filed into one
 * of six per-category lists chosen by the row's info, and kept inactive. A tab handler stores
 * itself as the current command, restyles the tab buttons, and detaches the grid's rows. It then
 * re-attaches the chosen category's rows, claimable ones first. UpdateCommand or UpdateType set a
 * flag so the next FixedUpdate reruns the current command and refreshes the panel. The popup holds
 * an achievement ID that the send handler posts to the server before closing.
 */
using UnityEngine;
using System.Collections.Generic;

public class Achievement_Controller : MonoBehaviour {
	public delegate void DoCommand();

	public UIGrid pGrid;
	
	public UIScrollBar pScroll;
	
	public UIPanel pDraggablePanel;

	/// <summary>
	/// Set by UpdateCommand and UpdateType and cleared by FixedUpdate after it reruns doCommand, so
	/// a refresh request is served once on the next physics tick.
	/// </summary>
	bool bUpdatePanel;

	public GameObject objectRewardPopup;

	public GameObject objectReward1;
	public UILabel labelItemCount1;
	public UISprite spriteItem1;
	public UILabel labelItemName1;

	public GameObject objectReward2;
	public UILabel labelItemCount2;
	public UISprite spriteItem2;
	public UILabel labelItemName2;



	/// <summary>
	/// ID of the achievement whose reward the popup shows; 0 means no pending claim, which
	/// OnSendReward checks before sending.
	/// </summary>
	int nRewardID;

	public UILabel labelTypeName;
	public UILabel labelStep;

	public GameObject[] objectStep;

	public UISprite spriteStepBackground;

	/// <summary>
	/// Culture-sensitive comparison of object names; UpdateUI names each row after its localized
	/// achievement title, so sorting orders rows alphabetically by title.
	/// </summary>
	private static int SortByName(GameObject go1, GameObject go2 )
	{
		return go1.name.CompareTo( go2.name );
	}

	// Use this for initialization
	void Start () {
	}


	void FixedUpdate()
	{
		// Runs at most once per request: the flag is cleared at the end, so later ticks do nothing
		// until UpdateCommand or UpdateType set it again.
		if(bUpdatePanel)
		{
			if(doCommand != null)
			{
				doCommand();
			}

			// Moving the alpha away from 1 and back leaves the panel opaque while giving it an
			// alpha change to react to after rows were re-parented.
			pDraggablePanel.alpha = 0.9f;
			pDraggablePanel.alpha = 1f;	

			bUpdatePanel = false;
		}
	}

	void Awake()
	{
		// Builds every row first, then queues the PvP tab. The handler runs on the first
		// FixedUpdate because eCategoryType starts as Common, so OnPvP's early return does not
		// apply.
		UpdateCommand(OnPvP);
	}

	/// <summary>
	/// UpdateUI builds new row objects and adds them to the category lists. The command is not run
	/// here; FixedUpdate runs it once bUpdatePanel is seen.
	/// </summary>
	public void UpdateCommand( DoCommand command )
	{
		UpdateUI();

		this.doCommand = command;

		bUpdatePanel = true;
	}

	/// <summary>
	/// Looks up the achievement by ID and, for four types only, posts an Open Graph action through
	/// FacebookController with the achievement's nCount as the value. An unknown ID or any other
	/// type does nothing beyond the log line.
	/// </summary>
	public void OpenGraphCheck( int _nID, int _nType )
	{
		TFAchievement _pAchievement = Singleton<TFPermanentData>.UniqueInstance.GetAchievementInfo(_nID);
		F1Logger.Logger.Log(string.Format("[OpenGraphCheck] ID : {0}, TYPE : {1}", _nID, _nType));

		if(_pAchievement != null)
		{
			switch((Constant.E_ACHIEVEMENT_TYPE)_nType)
			{
				//우리팀이 <리그>에서 N회 우승했습니다.
				case Constant.E_ACHIEVEMENT_TYPE.E_ACHIEVEMENT_TYPE_WIN_TITLE_IN_SEASON :					
					break;
				//우리팀이 <리그>에서 N회 우승했습니다.
				case Constant.E_ACHIEVEMENT_TYPE.E_ACHIEVEMENT_TYPE_WON_OF_LEAGUE :
					break;
				//우리팀이 <슈퍼리그>에서 N회 우승했습니다.
				case Constant.E_ACHIEVEMENT_TYPE.E_ACHIEVEMENT_TYPE_WON_OF_SUPER_LEAGUE :
					break;
				//우리팀이 <컵대회>에서 N회 우승했습니다.
				case Constant.E_ACHIEVEMENT_TYPE.E_ACHIEVEMENT_TYPE_WON_OF_CUP :
					break;
				//우리 팀의 종합 점수가 N점에 도달했습니다.
				case Constant.E_ACHIEVEMENT_TYPE.E_ACHIEVEMENT_TYPE_USED_TEAM_TRAINING :
			
					// The lambda receives the query collection and adds the count as a string
					// parameter; the other posting cases follow the same pattern with their own
					// action, object and key.
					MonoSingleton<FacebookController>.UniqueInstance.UseOpenGraph("Improved", "Team Score", (query) =>{
						query.Add("teamscorevalue", _pAchievement.nCount.ToString());
					});

					break;
				//우리 팀의 개별 훈련 횟수가 N회에 도달했습니다.
				case Constant.E_ACHIEVEMENT_TYPE.E_ACHIEVEMENT_TYPE_USED_INDIVIDUAL_TRAINING :
						
					MonoSingleton<FacebookController>.UniqueInstance.UseOpenGraph("Assigned", "Skill Training", (query) =>{
						query.Add("useskillvalue", _pAchievement.nCount.ToString());
					});

					break;
				//감독님의 레벨이 N클럽에 도달했습니다.
				case Constant.E_ACHIEVEMENT_TYPE.E_ACHIEVEMENT_TYPE_MANAGER_LEVEL :
					MonoSingleton<FacebookController>.UniqueInstance.UseOpenGraph("Leveled Up", "Level", (query) =>{
						query.Add("levelvalue", _pAchievement.nCount.ToString());
					});
					break;
				//우리 팀의 종합 능력치가 N에 도달했습니다.
				case Constant.E_ACHIEVEMENT_TYPE.E_ACHIEVEMENT_TYPE_TEAM_OVERALL_STATS :
					MonoSingleton<FacebookController>.UniqueInstance.UseOpenGraph("Strenhthen", "Team", (query) =>{
						query.Add("teamscorevalue", _pAchievement.nCount.ToString());
					});

					break;
				//선수들의 능력치가 N에 도달했습니다.
				case Constant.E_ACHIEVEMENT_TYPE.E_ACHIEVEMENT_TYPE_PLAYER_STAT :
										
					break;
				//모든 시설의 레벨이 N단계에 도달했습니다.	
				case Constant.E_ACHIEVEMENT_TYPE.E_ACHIEVEMENT_TYPE_ALL_FACILITY_LEVEL :
					break;
				//출석을 N회 했습니다.
				case Constant.E_ACHIEVEMENT_TYPE.E_ACHIEVEMENT_TYPE_ATTENDENCE :
					break;
			
			}	
		}
	}

	/// <summary>
	/// Refreshes the first row whose type matches eType and redraws the current tab. A type is
	/// taken as nID / 100, so ID 1203 belongs to type 12. Scanning stops at the first match; if
	/// nothing matches, nothing happens.
	/// </summary>
	public void UpdateType( Constant.E_ACHIEVEMENT_TYPE eType, bool bForce )
	{
		CAchievement achievement = Singleton<UserManager>.UniqueInstance.TeamInfo.m_Achievement;
		for(int i = 0; i < 6; ++i)
		{
			// Every one of the six lists must exist here; UpdateUI creates a list only for
			// categories that received a row.
			for(int j = 0; j < listAchievement[i].Count; ++j)
			{
				Achievement_Setter setter = listAchievement[i][j].GetComponent<Achievement_Setter>();
				

				int eTypeEmulate = setter.pInfo.nID / 100;

				if((int)eType == eTypeEmulate)
				{
					// The handler in doCommand returns early when its own tab is already shown.
					// Forcing lets this immediate call redraw it.
					bForceUpdate = bForce;
					setter.UpdateUI(achievement, eType);

					// The handler clears bForceUpdate. The FixedUpdate rerun queued below
					// therefore returns early on the same tab and only performs the alpha refresh.
					doCommand();
					
					bUpdatePanel = true;
					
					return;
				}
			
			}
		}

	}

	/// <summary>
	/// Creates one row per achievement type from the static table keyed by achievement ID. mSkip
	/// records types already placed or disabled, so later IDs of the same type are ignored.
	/// </summary>
	public void UpdateUI()
	{
		Dictionary<int, TFAchievement> l_mAchievement = Singleton<TFPermanentData>.UniqueInstance.m_mAchievement;
		
		Dictionary<Constant.E_ACHIEVEMENT_TYPE, bool> mSkip = new Dictionary<Constant.E_ACHIEVEMENT_TYPE, bool>();
		
		CAchievement achievement = Singleton<UserManager>.UniqueInstance.TeamInfo.m_Achievement;

		foreach( KeyValuePair<int, TFAchievement> pair in l_mAchievement )
		{
			// Integer division groups IDs by hundreds: keys 1201, 1202 and 1203 all map to type
			// 12.
			Constant.E_ACHIEVEMENT_TYPE emulate = (Constant.E_ACHIEVEMENT_TYPE)(pair.Key / 100);
			
			if(mSkip.ContainsKey(emulate))
			{
				continue;
			}
			
			if(Util.IsDisabledAchievement(emulate))
			{
				mSkip[emulate] = true;
				continue;
			}
			
			
			// The user's current step ID for this type selects which table entry the row shows.
			int nAchievementID = achievement.GetCurrentIDByType(emulate);

			GameObject pObject = ((GameObject)Instantiate(Resources.Load("Prefabs/Achievement/Achievement_Prefab")));
			
			TFAchievement pInfo = Singleton<TFPermanentData>.UniqueInstance.GetAchievementInfo(nAchievementID);
			
			//없을 때 직전껄 시도해본다.
			if(pInfo == null)
			{
				pInfo = Singleton<TFPermanentData>.UniqueInstance.GetAchievementInfo(nAchievementID - 1);
			}
			
			if(pInfo == null)
			{
				pInfo = Singleton<TFPermanentData>.UniqueInstance.GetAchievementInfo(nAchievementID - 2);
			}
			
			
			if(pInfo == null)
			{
				Debug.LogError("AchievementController, Cannot GetAchievementInfo nID = " + nAchievementID);
				// The type is not added to mSkip on this path, so a later table entry of the same
				// type retries the lookup.
				continue;
			}				
			
			string sName = Singleton<StringTable>.UniqueInstance.GetString(pInfo.nNameStringID);

			// The localized title becomes the object name, which SortByName later sorts on and
			// AttachChildren compares against.
			pObject.name = sName;

			Achievement_Setter setter = pObject.GetComponent("Achievement_Setter") as Achievement_Setter;
			
			setter.UpdateUI(achievement, emulate);
			
			pObject.transform.localScale = new Vector3(1,1,1);
			pObject.transform.localPosition = new Vector3(0,0,-1);
			
			// Removing the prefab's own panel leaves its widgets to be drawn by the enclosing
			// draggable panel once the row is parented under the grid.
			UIPanel panel = pObject.GetComponent<UIPanel>();
			if( panel != null )
				Destroy( panel );
		
			// Rows stay inactive and unparented until AttachChildren places them for the selected
			// tab.
			pObject.SetActive(false);
			
			if(setter.pInfo == null)
			{
				Debug.LogError("AchievementController, Cannot setter.pInfo nID = " + nAchievementID);
				continue;
			}
			
			//List에 넣어준다.
			mSkip[emulate] = true;


			// nCategory indexes the six-slot array directly, so it must lie in 0..5. Lists are
			// created on first use.
			if(listAchievement[setter.pInfo.nCategory] == null)
			{
				listAchievement[setter.pInfo.nCategory] = new List<GameObject>();
			}

			listAchievement[setter.pInfo.nCategory].Add(pObject);
		}
	}

	/// <summary>
	/// Deactivates every row under the grid, then unparents them all. The objects stay alive
	/// because they are still held in listAchievement.
	/// </summary>
	public void DetachChildren()
	{
		for(int i = 0; i < pGrid.transform.childCount; ++i)
		{
			GameObject go = pGrid.transform.GetChild(i).gameObject;

			go.SetActive(false);
		}

		pGrid.transform.DetachChildren();
	}

	private Constant.E_ACHIEVEMENT_CATEGORY eCategoryType = Constant.E_ACHIEVEMENT_CATEGORY.E_ACHIEVEMENT_CATEGORY_COMMON;

	float nBatchedCount = 0;

	bool bUpdateListAnimation = false;
	int nListRewardAnimationIndex = 0;
	int nListAnimationIndex = 0;

	int nListRewardAnimationIndexMax = 0;
	int nListAnimationIndexMax = 0;

	private void ListAnimation()
	{
		if(!bUpdateListAnimation)
		{
			return;
		}

		float nOffset = -100.0f;

		if(nListRewardAnimationIndex < listAchievement[(int)eCategoryType].Count)
		{
			Achievement_Setter setter = listAchievement[(int)eCategoryType][nListRewardAnimationIndex].GetComponent<Achievement_Setter>();
			if(setter.objectRewardButton.activeSelf)
			{
				listAchievement[(int)eCategoryType][nListRewardAnimationIndex].SetActive(true);
				listAchievement[(int)eCategoryType][nListRewardAnimationIndex].transform.parent = pGrid.transform;
				listAchievement[(int)eCategoryType][nListRewardAnimationIndex].transform.localScale = Vector3.one;
				listAchievement[(int)eCategoryType][nListRewardAnimationIndex].transform.localPosition = new Vector3(0, nBatchedCount * nOffset, -1);
				nBatchedCount++;

				nListRewardAnimationIndex++;
			}
		}

		if(nListRewardAnimationIndex >=listAchievement[(int)eCategoryType].Count && nListAnimationIndex < listAchievement[(int)eCategoryType].Count)
		{
			Achievement_Setter setter = listAchievement[(int)eCategoryType][nListAnimationIndex].GetComponent<Achievement_Setter>();
			if(!setter.objectRewardButton.activeSelf)
			{
				listAchievement[(int)eCategoryType][nListAnimationIndex].SetActive(true);
				listAchievement[(int)eCategoryType][nListAnimationIndex].transform.parent = pGrid.transform;
				listAchievement[(int)eCategoryType][nListAnimationIndex].transform.localScale = Vector3.one;
				listAchievement[(int)eCategoryType][nListAnimationIndex].transform.localPosition = new Vector3(0, nBatchedCount * nOffset, -1);
				nBatchedCount++;

				nListAnimationIndex++;
			}
		}

		//끝
		if(nListRewardAnimationIndex >=listAchievement[(int)eCategoryType].Count && nListAnimationIndex >= listAchievement[(int)eCategoryType].Count)
		{
			bUpdateListAnimation = false;
		}
	}

	/// <summary>
	/// Lays out the chosen category's rows in the grid, 100 units apart downward, starting from the
	/// top of the scroll range. Rows are sorted by name, then placed in two passes: rows with an
	/// active reward button first, then the rest.
	/// </summary>
	public void AttachChildren( Constant.E_ACHIEVEMENT_CATEGORY eType )
	{
		this.eCategoryType = eType;


		float nOffset = -100.0f;


		nBatchedCount = 0;
		nListRewardAnimationIndex = 0;
		nListAnimationIndex = 0;
		
		pScroll.scrollValue = 0;
		
		// Sorting changes the stored list order, so later calls see the same order.
		listAchievement[(int)eType].Sort(SortByName); 


		//애니메이션 리스트
		bUpdateListAnimation = true;

		//보상 보기

		nListRewardAnimationIndexMax = 0;
		nListAnimationIndexMax = 0;


		// First pass: only claimable rows. With 2 claimable rows and 3 others, claimable rows land
		// at y 0 and -100, and the others at -200, -300 and -400.
		for(int i = 0; i < listAchievement[(int)eType].Count; ++i)
		{
			Achievement_Setter setter = listAchievement[(int)eType][i].GetComponent<Achievement_Setter>();

			// Rows whose object name is "Goal machine" are left out of both passes and stay
			// detached.
			if(setter.name == "Goal machine")
			{
				continue;
			}

			if(!setter.objectRewardButton.activeSelf)
			{
				continue;
			}

			nListRewardAnimationIndexMax++;
			listAchievement[(int)eType][i].SetActive(true);
			listAchievement[(int)eType][i].transform.parent = pGrid.transform;
			listAchievement[(int)eType][i].transform.localScale = Vector3.one;
			listAchievement[(int)eType][i].transform.localPosition = new Vector3(0, nBatchedCount * nOffset, -1);
			nBatchedCount++;
		}

		// Second pass continues from the same nBatchedCount, so these rows start directly below
		// the claimable ones.
		for(int i = 0; i < listAchievement[(int)eType].Count; ++i)
		{
			Achievement_Setter setter = listAchievement[(int)eType][i].GetComponent<Achievement_Setter>();

			if(setter.name == "Goal machine")
			{
				continue;
			}

			if(setter.objectRewardButton.activeSelf)
			{
				continue;
			}

			nListAnimationIndexMax++;
			listAchievement[(int)eType][i].SetActive(true);
			listAchievement[(int)eType][i].transform.parent = pGrid.transform;
			listAchievement[(int)eType][i].transform.localScale = Vector3.one;
			listAchievement[(int)eType][i].transform.localPosition = new Vector3(0, nBatchedCount * nOffset, -1);
			nBatchedCount++;
		}

	}


	/// <summary>
	/// PVP Action generated by NGUI event
	/// </summary>
	public void OnPvP()
	{
		// Skips the rebuild when this tab is already shown, unless UpdateType forced it. Storing
		// itself in doCommand lets FixedUpdate and UpdateType rerun this tab later.
		if(eCategoryType == Constant.E_ACHIEVEMENT_CATEGORY.E_ACHIEVEMENT_CATEGORY_PVP && !bForceUpdate)
		{
			return;
		}

		bForceUpdate = false;

		SetActivePanel("pvp");
		doCommand = OnPvP;
		DetachChildren();
		AttachChildren( Constant.E_ACHIEVEMENT_CATEGORY.E_ACHIEVEMENT_CATEGORY_PVP );
	}
	
	/// <summary>
	/// PVE Action generated by NGUI event
	/// </summary>
	public void OnPvE()
	{
		if(eCategoryType == Constant.E_ACHIEVEMENT_CATEGORY.E_ACHIEVEMENT_CATEGORY_PVE && !bForceUpdate)
		{
			return;
		}
		
		bForceUpdate = false;

		SetActivePanel("pve");
		doCommand = OnPvE;
		DetachChildren();
		AttachChildren( Constant.E_ACHIEVEMENT_CATEGORY.E_ACHIEVEMENT_CATEGORY_PVE );
	}
	
	/// <summary>
	/// Common Action generated by NGUI event
	/// </summary>
	public void OnCommon()
	{
		if(eCategoryType == Constant.E_ACHIEVEMENT_CATEGORY.E_ACHIEVEMENT_CATEGORY_COMMON && !bForceUpdate)
		{
			return;
		}
		
		bForceUpdate = false;


		SetActivePanel("common");
		doCommand = OnCommon;
		DetachChildren();
		AttachChildren( Constant.E_ACHIEVEMENT_CATEGORY.E_ACHIEVEMENT_CATEGORY_COMMON );
	}
	
	/// <summary>
	/// Training Action generated by NGUI event
	/// </summary>
	public void OnTraining()
	{
		if(eCategoryType == Constant.E_ACHIEVEMENT_CATEGORY.E_ACHIEVEMENT_CATEGORY_TRAINING && !bForceUpdate)
		{
			return;
		}
		
		bForceUpdate = false;


		SetActivePanel("training");
		doCommand = OnTraining;
		DetachChildren();
		AttachChildren( Constant.E_ACHIEVEMENT_CATEGORY.E_ACHIEVEMENT_CATEGORY_TRAINING );

	}
	
	/// <summary>
	/// Season Action generated by NGUI event
	/// </summary>
	public void OnSeason()
	{
		if(eCategoryType == Constant.E_ACHIEVEMENT_CATEGORY.E_ACHIEVEMENT_CATEGORY_SEASON && !bForceUpdate)
		{
			return;
		}
		
		bForceUpdate = false;


		SetActivePanel("season");
		doCommand = OnSeason;
		DetachChildren();
		AttachChildren( Constant.E_ACHIEVEMENT_CATEGORY.E_ACHIEVEMENT_CATEGORY_SEASON );
	}

	/// <summary>
	/// Social Action generated by NGUI event
	/// </summary>
	public void OnSocial()
	{
		if(eCategoryType == Constant.E_ACHIEVEMENT_CATEGORY.E_ACHIEVEMENT_CATEGORY_SOCIAL && !bForceUpdate)
		{
			return;
		}
		
		bForceUpdate = false;


		SetActivePanel("social");
		doCommand = OnSocial;
		DetachChildren();
		AttachChildren( Constant.E_ACHIEVEMENT_CATEGORY.E_ACHIEVEMENT_CATEGORY_SOCIAL );
	}

	/// <summary>
	/// Fills and shows the claim popup. One step marker is shown per completed step. The background
	/// width grows with the maximum step, and up to two rewards are laid out.
	/// </summary>
	public void OpenRewardPopup(string sTypeName, int nStep, int nMaxStep, int nRewardCount, string sRewardName1, string sRewardSprite1, string sCount1, string sRewardName2, string sRewardSprite2, string sCount2, int nID)
	{
		labelTypeName.text = sTypeName;

		labelStep.text = StringTable.Get(115000008) + " " + nStep;
		// Markers below nStep are shown and the rest hidden: nStep 3 with five markers shows
		// indices 0 to 2.
		for(int i = 0; i < objectStep.Length; ++i)
		{
			if(i < nStep)
			{
				objectStep[i].SetActive(true);
			}
			else
			{
				objectStep[i].SetActive(false);
			}

		}

		// Width is 5 plus 12 per step, so nMaxStep 4 gives an x scale of 53.
		float val = 5 + (nMaxStep * 12);
		Vector3 vec = spriteStepBackground.transform.localScale;
		vec.x = val;
		spriteStepBackground.transform.localScale = vec;

		// Any count other than 1 or 2 leaves both reward objects in their previous active state.
		if(nRewardCount == 1)
		{
			objectReward1.SetActive(true);
			objectReward2.SetActive(false);
		}
		else if(nRewardCount == 2)
		{
			objectReward1.SetActive(true);
			objectReward2.SetActive(true);
		}

		spriteItem1.spriteName = sRewardSprite1;
		spriteItem1.MakePixelPerfect();
		labelItemCount1.text =  sCount1;

		labelItemName1.text = sRewardName1;
		
		// Currency-like rewards show only a grouped number with no name label. sCount1 must then
		// be an integer string, since int.Parse throws otherwise; "12500" becomes "12,500".
		if(sRewardName1 == "Cash" || sRewardName1 == "Point" || sRewardName1 == "EXP")
		{
			labelItemName1.gameObject.SetActive(false);

			int nTemp = int.Parse(sCount1);
			labelItemCount1.text = nTemp.ToString("#,##0");
			Vector3 vec1 = labelItemCount1.transform.localPosition;
			vec1.x = 0;
			vec1.y = -68;
			labelItemCount1.transform.localPosition = vec1;
		}
		else
		{
			labelItemName1.gameObject.SetActive(true);
			labelItemCount1.text = "x" + sCount1;


			// The count label is placed 18 units to the right of the name label's scaled width. A
			// name at x 10 with relative width 4 and scale 20 puts the count at x 10 + 80 + 18 =
			// 108.
			Vector2 vec2 = labelItemName1.relativeSize;
			float nMulX = labelItemName1.transform.localScale.x;

			float nWorldX = vec2.x * nMulX;


			Vector3 vec3 = labelItemName1.transform.localPosition;
			vec3.x = vec3.x + nWorldX + 18;
			vec3.y = -68;
			vec3.z = -15;
			
			labelItemCount1.transform.localPosition = vec3;
		}

		// The second reward is filled only when its sprite is assigned, independent of
		// nRewardCount.
		if(spriteItem2 != null)
		{
			spriteItem2.spriteName = sRewardSprite2;
			labelItemCount2.text =  sCount2;
			
			spriteItem2.MakePixelPerfect();

			labelItemName2.text = sRewardName2;
			
			if(sRewardName2 == "Cash" || sRewardName2 == "Point" || sRewardName2 == "EXP")
			{
				labelItemName2.gameObject.SetActive(false);
				int nTemp = int.Parse(sCount2);
				labelItemCount2.text = nTemp.ToString("#,##0");
				
				Vector3 vec1 = labelItemCount2.transform.localPosition;
				vec1.x = 0;
				vec1.y = -68;
				labelItemCount2.transform.localPosition = vec1;
			}
			else
			{
				labelItemName2.gameObject.SetActive(true);
				labelItemCount2.text = "x" + sCount2;
				
				Vector2 vec4 = labelItemName2.relativeSize;
				float nMulX = labelItemName2.transform.localScale.x;
				
				float nWorldX = vec4.x * nMulX;
				
				Vector3 vec5 = labelItemName2.transform.localPosition;
				vec5.x = vec5.x + nWorldX + 18;
				vec5.y = -68;
				vec5.z = -15;
				
				labelItemCount2.transform.localPosition = vec5;
			}

		}

		// Stored so the send handler knows which achievement to claim.
		nRewardID = nID;
		
		objectRewardPopup.SetActive(true);
	}

	public void CloseRewardPopup()
	{
		// Resetting to 0 makes OnSendReward ignore presses after the popup closes.
		nRewardID = 0;
		objectRewardPopup.SetActive(false);
	}

	public void OnSendReward()
	{
		if(nRewardID == 0)
		{
			return;
		}

		// The claim packet carries the achievement ID as a four-byte value. Closing right after
		// clears the ID, so a second press does not send again.
		NetworkModule.OutPacket packet = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_RewardAchievement);
		
		packet.Encode4(nRewardID);

		
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(packet, Protocol.EINTERCLIENT.NUM_IC);

		CloseRewardPopup();
	}

	public UIImageButton buttonPVP = null;
	public UISprite spritePVPButton = null;
	
	public UIImageButton buttonPVE = null;
	public UISprite spritePVEButton = null;
	
	public UIImageButton buttonCommon = null;
	public UISprite spriteCommonButton = null;
	
	public UIImageButton buttonTraining = null;
	public UISprite spriteTrainingButton = null;
	
	public UIImageButton buttonSeason = null;
	public UISprite spriteSeasonButton = null;
	
	public UIImageButton buttonSocial = null;
	public UISprite spriteSocialButton = null;

	/// <summary>
	/// A selected tab uses the pressed sprite for every state and a plain black label. An
	/// unselected tab gets separate normal and hover sprites and a white label with a drop shadow.
	/// The button needs a UILabel among its children.
	/// </summary>
	protected virtual void SetTopMenuButtonImage(bool isOn, ref UIImageButton ImageButton, ref UISprite ButtonBack)
	{		
		UILabel label = ImageButton.gameObject.GetComponentInChildren<UILabel>();

		if(isOn == true)
		{
			ImageButton.hoverSprite = "tab2_2_c";
			ImageButton.pressedSprite = "tab2_2_c";
			ImageButton.normalSprite = "tab2_2_c";			
			ButtonBack.spriteName = "tab2_2_c";

			label.color = new Color(0,0,0);
			label.effectStyle = UILabel.Effect.None;
			label.deep = false;
		}
		else
		{		
			ImageButton.hoverSprite = "tab2_2_r";
			ImageButton.pressedSprite = "tab2_2_c";
			ImageButton.normalSprite = "tab2_2";	
			ButtonBack.spriteName = "tab2_2";

			label.color = new Color(1,1,1);
			label.effectStyle = UILabel.Effect.Shadow;
			label.effectDistance = new Vector2(2.0f, 2.0f);
			label.effectColor = new Color(0,0,0,130);
			label.deep = true;
		}
		
		ImageButton.UpdateImage();
	}

	
	/// <summary>
	/// The argument names the tab to highlight: the matching button is drawn selected and the other
	/// five unselected. A string matching none of "pvp", "pve", "common", "training", "season" or
	/// "social" leaves all six unselected.
	/// </summary>
	protected void SetActivePanel(string WithoutPanel)
	{
		
		// Test TopMenu Buttons
		if(WithoutPanel != "pvp")
		{
			SetTopMenuButtonImage(false, ref buttonPVP, ref spritePVPButton);
		}
		else if(WithoutPanel == "pvp")
		{
			SetTopMenuButtonImage(true, ref buttonPVP, ref spritePVPButton);
		}

		if(WithoutPanel != "pve")
		{
			SetTopMenuButtonImage(false, ref buttonPVE, ref spritePVEButton);
		}
		else if(WithoutPanel == "pve")
		{
			SetTopMenuButtonImage(true, ref buttonPVE, ref spritePVEButton);
		}

		if(WithoutPanel != "common")
		{
			SetTopMenuButtonImage(false, ref buttonCommon, ref spriteCommonButton);
		}
		else if(WithoutPanel == "common")
		{
			SetTopMenuButtonImage(true, ref buttonCommon, ref spriteCommonButton);
		}

		if(WithoutPanel != "training")
		{
			SetTopMenuButtonImage(false, ref buttonTraining, ref spriteTrainingButton);
		}
		else if(WithoutPanel == "training")
		{
			SetTopMenuButtonImage(true, ref buttonTraining, ref spriteTrainingButton);
		}

		if(WithoutPanel != "season")
		{
			SetTopMenuButtonImage(false, ref buttonSeason, ref spriteSeasonButton);
		}
		else if(WithoutPanel == "season")
		{
			SetTopMenuButtonImage(true, ref buttonSeason, ref spriteSeasonButton);
		}

		if(WithoutPanel != "social")
		{
			SetTopMenuButtonImage(false, ref buttonSocial, ref spriteSocialButton);
		}
		else if(WithoutPanel == "social")
		{
			SetTopMenuButtonImage(true, ref buttonSocial, ref spriteSocialButton);
		}

	}

	/// <summary>
	/// Set by UpdateType so a tab handler rebuilds even when its tab is already shown; every
	/// handler clears it.
	/// </summary>
	bool bForceUpdate = false;

	//프리팹에서 삽입하지 않는다.
	private List<GameObject>[] listAchievement = new List<GameObject>[6];

	/// <summary>
	/// The handler of the tab last shown, rerun by FixedUpdate and UpdateType to redraw the current
	/// tab.
	/// </summary>
	private DoCommand doCommand;
}
