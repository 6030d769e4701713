/*
 * Builds a list of league match rows and shows the rows of one or two rounds, filtered by whether
 * the user plays in them. On its first call, InitObject groups the league's matches by round into
 * lDayLeague, and CreateObject makes one hidden ScheduleTime row per match, stored at the same
 * indices in lChildList. OnUpdateData then detaches the rows shown before (ClearChild), reparents
 * the chosen rounds' rows under ParentObject 30 units apart (AttachData), and starts
 * orderToShowChildItem, which reveals them top to bottom while growing the background sprite. Rows
 * are reused across calls, never rebuilt.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RankingTodayItem : MonoBehaviour
{
	/// <summary>
	/// When true, only matches where the user is home or away are shown; when false, only matches
	/// the user is not in.
	/// </summary>
	public bool bIsMine = true;
	public Constant.LEAGUE_TYPE  LeagueType;
	
	/// <summary>
	/// Outer index is the round number; lChildList[r][k] is the row built for lDayLeague[r][k], so
	/// the two lists must stay parallel.
	/// </summary>
	public List<List<SingleLeague>> lDayLeague = new List<List<SingleLeague>>();
	public List<List<GameObject>> lChildList = new List<List<GameObject>>();

	/// <summary>
	/// Local y of the next row to attach; ClearChild resets it to 0 and each attached row lowers it
	/// by 30.
	/// </summary>
	public float fPosY;
	public F1GridMargin gridMargin;

	public int iNum;
	public UISprite spriteBackground;
	public GameObject ParentObject;
	public UIF1Grid grid;

	void OnEnable()
	{
		// Started by name so that OnUpdateData can stop it by the same name.
		StartCoroutine("orderToShowChildItem");
	}

	/// <summary>
	/// 플레이어 팀의 A 매치(홈)와 B 매치(원정) 및 상대 모든 매치(홈/원정) 경기 결과를 화면에 그린다
	/// </summary>
	/// <param name="nRound1">첫 번째 라운드</param>
	/// <param name="nRound2">두 번째 라운드 (-1이면 없음)</param>
	public void OnUpdateData(int nRound1, int nRound2)
	{
		if(gameObject.activeInHierarchy)
		{
			// Stops a running reveal before the children are swapped out from under it.
			StopCoroutine("orderToShowChildItem");
		}
		// Order matters: rows must exist before ClearChild hides the old ones and AttachData
		// attaches the requested rounds.
		InitObject();
		ClearChild();
		AttachData(nRound1, nRound2);

		for (int i = 0; i < ParentObject.transform.childCount; i++)
		{
			UIPanel childPanel = ParentObject.transform.GetChild(i).GetComponent<UIPanel>();
			if (childPanel != null)
			{
				Destroy(childPanel);
			}
		}

		if (grid != null)
		{
			grid.F1RepositionNow = true;
		}

		// Coroutines can only be started on an active object; otherwise OnEnable starts the reveal
		// later.
		if(gameObject.activeInHierarchy)
		{
			StartCoroutine("orderToShowChildItem");
		}
	}

	#region OrderToShowChildItem
	
	/// <summary>
	/// ScheduleTimeMgr를 가진 리스트 항목들을 차례로 보여준다
	/// </summary>
	IEnumerator orderToShowChildItem()
	{
		if (ParentObject != null)
		{
			List<OrderRankItem> rankItemArray = new List<OrderRankItem>();
			
			for (int i = 0; i < ParentObject.transform.childCount; ++i)
			{
				OrderRankItem rankItem;
				rankItem.y = ParentObject.transform.GetChild(i).localPosition.y;
				rankItem.itemObject = ParentObject.transform.GetChild(i).gameObject;
				rankItemArray.Add (rankItem);
			}
			
			// CompareTo is negated, so rows sort by descending y: the row at y 0 comes first, then
			// -30, -60, and so on.
			rankItemArray.Sort ();
			
			if (0 < rankItemArray.Count)
			{
				// AttachData leaves rows inactive, so an active first row means the list is
				// already shown (for example on re-enable) and nothing is revealed again.
				if (rankItemArray[0].itemObject.activeSelf)
				{
					yield break;
				}
			}
	
			// Spreads the reveal over about one second, capped at 0.05 s per row: 10 rows give
			// 0.1, capped to 0.05; 40 rows give 0.025. With no children the division gives
			// infinity, Min returns 0.05, and the loop does not run.
			float delayTime = 1.0f / ParentObject.transform.childCount;
			delayTime = Mathf.Min(delayTime, 0.05f);
			float fBotMargin = 9.0f;
	
			for (int i = 0; i < rankItemArray.Count; ++i)
			{
				rankItemArray[i].itemObject.SetActive (true);
				// Background height is 30 per revealed row plus the 9 margin, so after the third
				// row (i = 2) it is 99.
				spriteBackground.transform.localScale = new UnityEngine.Vector3(719.0f, 30.0f * (i+1) + fBotMargin, 1.0f);
				
				yield return new WaitForSeconds(delayTime);
			}
		}

		yield return null;
	}
	
	struct OrderRankItem : System.IComparable<OrderRankItem>
	{
		public float 		y;
		public GameObject 	itemObject;
		
		public int CompareTo(OrderRankItem other)
		{
			return y.CompareTo(other.y) * -1;
		}
	};
	#endregion
	
	//자식 오브젝트를 비활성화하고 떼어내는 함수..!
	public void ClearChild()
	{
		// Falls back to the named children when the references are not assigned.
		if(ParentObject == null)
			ParentObject = gameObject.transform.Find("Panel_DetachChild").gameObject;
		if(spriteBackground == null)
			spriteBackground = gameObject.transform.Find("Sprite_ScheduleBackground").GetComponent<UISprite>();

		for (int i = 0; i < ParentObject.transform.childCount; i++)
		{

			// Rows are hidden before DetachChildren moves them to the scene root, where they wait
			// in lChildList until AttachData reparents them.
			ParentObject.transform.GetChild(i).gameObject.SetActive(false);
		}

		ParentObject.transform.DetachChildren();
		fPosY = 0;
	}

	//위치지정과 같은 오브젝트 객체를 미리 생성 해놓는 함수!
	public void InitObject()
	{
		// Builds only once; later calls keep the rows made from the league data as it was on the
		// first call.
		if (lChildList.Count == 0)
		{
			LeagueInfo leagueinfo = UserManager.UniqueInstance.LeagueInfo;

			if(LeagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL)
			{
				// Normal leagues get 30 round slots, and cup and champions get 13. A match's
				// nRound is used directly as the slot index, so it must lie below that count, or
				// the list indexer throws.
				for(int i=0; i < 30; ++i)
				{
					lChildList.Add(new List<GameObject>());
					lDayLeague.Add(new List<SingleLeague>());
				}

				for(int i=0; i<leagueinfo.m_lLeagueNormal.Count; ++i)
				{
					lDayLeague[leagueinfo.m_lLeagueNormal[i].nRound].Add(leagueinfo.m_lLeagueNormal[i]);
				}


				
			}
			else if (LeagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CUP)
			{
				for(int i=0; i < 13; ++i)
				{
					lChildList.Add(new List<GameObject>());
					lDayLeague.Add(new List<SingleLeague>());
				}

				for(int i=0; i<leagueinfo.m_lLeagueCup.Count; ++i)
				{
					lDayLeague[leagueinfo.m_lLeagueCup[i].nRound].Add(leagueinfo.m_lLeagueCup[i]);
				}
				
			}
			else if(LeagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS)
			{
				for(int i=0; i < 13; ++i)
				{
					lChildList.Add(new List<GameObject>());
					lDayLeague.Add(new List<SingleLeague>());
				}

				for(int i=0; i<leagueinfo.m_lLeagueChamps.Count; ++i)
				{
					lDayLeague[leagueinfo.m_lLeagueChamps[i].nRound].Add(leagueinfo.m_lLeagueChamps[i]);
				}
			}

			// Rounds are ordered by SingleLeague's own comparison, except for champions, which
			// keep the data order.
			if(LeagueType != Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS)
			{
				for(int i = 0;i<lDayLeague.Count;i++)
				{
					lDayLeague[i].Sort();
				}
			}

			CreateObject();
		}
	}
	
	public void CreateObject()
	{
		UserInfo userInfo = UserManager.UniqueInstance.UserInfo;
		for(int i=0; i<lDayLeague.Count;i++)
		{
			for(int j=0;j<lDayLeague[i].Count;j++)
			{
				// The name joins round and position without a separator, so round 3, match 12
				// gives "ScheduleTime312".
				GameObject targetPrefab = (GameObject)Instantiate(Resources.Load("Prefabs/PvP_Prefab/ScheduleTime"));
				targetPrefab.name = "ScheduleTime" + i + "" + j;
				ScheduleTimeMgr targetMgr = targetPrefab.GetComponent<ScheduleTimeMgr>();
				
				// Two-digit fields, so 9:05 shows as "09 : 05".
				string strTime = lDayLeague[i][j].stMatchTime.Hour.ToString("D2") + " : " + lDayLeague[i][j].stMatchTime.Minute.ToString("D2");
				
				// Button sprites are picked by league type; any other type gets the friend set.
				if(lDayLeague[i][j].nLeagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL)
				{
					targetMgr.LeagueTime.imgTimeButton.normalSprite = "pvp_list_label_league";
					targetMgr.LeagueTime.imgTimeButton.hoverSprite  = "pvp_list_label_league_r";
					targetMgr.LeagueTime.imgTimeButton.pressedSprite = "pvp_list_label_league_c";
				}
				else if(lDayLeague[i][j].nLeagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS)
				{
					targetMgr.LeagueTime.imgTimeButton.normalSprite = "pvp_list_label_super";
					targetMgr.LeagueTime.imgTimeButton.hoverSprite  = "pvp_list_label_super_r";
					targetMgr.LeagueTime.imgTimeButton.pressedSprite = "pvp_list_label_super_c";
				}
				else if(lDayLeague[i][j].nLeagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CUP)
				{
					targetMgr.LeagueTime.imgTimeButton.normalSprite = "pvp_list_label_cup";
					targetMgr.LeagueTime.imgTimeButton.hoverSprite  = "pvp_list_label_cup_r";
					targetMgr.LeagueTime.imgTimeButton.pressedSprite = "pvp_list_label_cup_c";
				}
				else
				{
					targetMgr.LeagueTime.imgTimeButton.normalSprite = "pvp_list_label_friend";
					targetMgr.LeagueTime.imgTimeButton.hoverSprite  = "pvp_list_label_friend_r";
					targetMgr.LeagueTime.imgTimeButton.pressedSprite = "pvp_list_label_friend_c";
				}
				targetMgr.LeagueTime.imgTimeButton.UpdateImage();
				
				targetMgr.LeagueTime.labelTime.text = strTime;
				targetMgr.SetUserInfo(true,lDayLeague[i][j].homeUser);
				targetMgr.SetUserInfo(false,lDayLeague[i][j].awayUser);
				
				
				//Center
				GameObject goCenter = null;
				
				// Finished matches get the score center, and every other state gets the VS center
				// with the neutral score sprite.
				if(lDayLeague[i][j].eMatchState == MATCHSTATE.MATCH_FINISHED)
				{
					CreateCenterPrefab(ref goCenter, targetPrefab, "Prefabs/PvP_Prefab/2_CenterInfo");
					ScheduleScore scoreMgr = goCenter.transform.GetComponent<ScheduleScore>();
					scoreMgr.labelScoreL.text = lDayLeague[i][j].nHomeGoal.ToString();
					scoreMgr.labelColon.text = ":";
					scoreMgr.labelScoreR.text = lDayLeague[i][j].nAwayGoal.ToString();
					scoreMgr.nLeagueID = lDayLeague[i][j].nLeagueID;
					scoreMgr.nRound = lDayLeague[i][j].nRound;
					scoreMgr.nMatchSlot = lDayLeague[i][j].nMatchSlot;
					
					// Result is judged from the user's side: as home, more home goals is a win; as
					// away, the comparison is reversed, so a 2-1 home score with the user away
					// shows the loss sprite. Matches without the user get the plain score sprite.
					if(lDayLeague[i][j].homeUser.nCSN == userInfo.CSN || lDayLeague[i][j].awayUser.nCSN == userInfo.CSN)
					{
						if(lDayLeague[i][j].homeUser.nCSN == userInfo.CSN)
						{
							if(lDayLeague[i][j].nHomeGoal > lDayLeague[i][j].nAwayGoal)
							{
								scoreMgr.imgScoreButton.normalSprite = "pvp_list_score_w";
								scoreMgr.imgScoreButton.hoverSprite  = "pvp_list_score_w_r";
								scoreMgr.imgScoreButton.pressedSprite = "pvp_list_score_w_c";
							}
							else if(lDayLeague[i][j].nHomeGoal == lDayLeague[i][j].nAwayGoal)
							{
								scoreMgr.imgScoreButton.normalSprite = "pvp_list_score_d";
								scoreMgr.imgScoreButton.hoverSprite  = "pvp_list_score_d_r";
								scoreMgr.imgScoreButton.pressedSprite = "pvp_list_score_d_c";
							}
							else
							{
								scoreMgr.imgScoreButton.normalSprite = "pvp_list_score_l";
								scoreMgr.imgScoreButton.hoverSprite  = "pvp_list_score_l_r";
								scoreMgr.imgScoreButton.pressedSprite = "pvp_list_score_l_c";
							}
						}
						else
						{
							if(lDayLeague[i][j].nHomeGoal < lDayLeague[i][j].nAwayGoal)
							{
								scoreMgr.imgScoreButton.normalSprite = "pvp_list_score_w";
								scoreMgr.imgScoreButton.hoverSprite  = "pvp_list_score_w_r";
								scoreMgr.imgScoreButton.pressedSprite = "pvp_list_score_w_c";
							}
							else if(lDayLeague[i][j].nHomeGoal == lDayLeague[i][j].nAwayGoal)
							{
								scoreMgr.imgScoreButton.normalSprite = "pvp_list_score_d";
								scoreMgr.imgScoreButton.hoverSprite  = "pvp_list_score_d_r";
								scoreMgr.imgScoreButton.pressedSprite = "pvp_list_score_d_c";
							}
							else
							{
								scoreMgr.imgScoreButton.normalSprite = "pvp_list_score_l";
								scoreMgr.imgScoreButton.hoverSprite  = "pvp_list_score_l_r";
								scoreMgr.imgScoreButton.pressedSprite = "pvp_list_score_l_c";
							}
						}
					}
					else
					{
						scoreMgr.imgScoreButton.normalSprite = "pvp_list_score1";
						scoreMgr.imgScoreButton.hoverSprite  = "pvp_list_score1_r";
						scoreMgr.imgScoreButton.pressedSprite = "pvp_list_score1_c";
					}
					
					scoreMgr.imgScoreButton.UpdateImage();
				}
				else if(lDayLeague[i][j].eMatchState == MATCHSTATE.MATCH_SIMULATING || lDayLeague[i][j].eMatchState == MATCHSTATE.MATCH_PENDING)
				{
					CreateCenterPrefab(ref goCenter, targetPrefab, "Prefabs/PvP_Prefab/2_CenterVS");
					
					UIImageButton imagebutton = goCenter.transform.Find("Image Button").GetComponent<UIImageButton>();
					imagebutton.normalSprite = "pvp_list_score";
					imagebutton.hoverSprite  = "pvp_list_score_r";
					imagebutton.pressedSprite = "pvp_list_score_c";
					imagebutton.UpdateImage();
				}
				else
				{
					CreateCenterPrefab(ref goCenter, targetPrefab, "Prefabs/PvP_Prefab/2_CenterVS");
					
					UIImageButton imagebutton = goCenter.transform.Find("Image Button").GetComponent<UIImageButton>();
					imagebutton.normalSprite = "pvp_list_score";
					imagebutton.hoverSprite  = "pvp_list_score_r";
					imagebutton.pressedSprite = "pvp_list_score_c";
					imagebutton.UpdateImage();
				}
				// The row is stored at the same [i] as its match and stays inactive until
				// AttachData and the reveal.
				lChildList[i].Add(targetPrefab);
				targetPrefab.SetActive(false);
			}
		}

	}
	
	/// <summary>
	/// Any SystemException, such as a round index past the list, is logged as a warning, leaving
	/// whatever rows were already attached.
	/// </summary>
	public void AttachData(int nRound1,int nRound2)
	{
		
		try
		{
			// An empty first round shrinks the background to one row (30 + 9) and returns at once,
			// so nRound2 is not attached even if it has matches.
			if(lChildList[nRound1].Count == 0)
			{
				Debug.Log ("DAY LEAGUE IS NULL");
				spriteBackground.transform.localScale = new UnityEngine.Vector3(719.0f, 30.0f + 9.0f, 1.0f);
				gridMargin.mHeight = -40;
				return;
			}

			UserInfo userInfo = UserManager.UniqueInstance.UserInfo;

			for(int i = 0; i < lChildList[nRound1].Count; i ++ )
			{
				if(bIsMine)
				{
					if(userInfo.CSN != lDayLeague[nRound1][i].homeUser.nCSN && userInfo.CSN != lDayLeague[nRound1][i].awayUser.nCSN)
					    continue;
				}
				else
				{
					if(userInfo.CSN == lDayLeague[nRound1][i].homeUser.nCSN || userInfo.CSN == lDayLeague[nRound1][i].awayUser.nCSN)
					    continue;
				}
				// Kept inactive so the reveal coroutine shows it in order, and each row is placed
				// 30 units below the previous one.
				lChildList[nRound1][i].SetActive(false);
				lChildList[nRound1][i].transform.parent = ParentObject.transform;
				lChildList[nRound1][i].transform.localScale = new UnityEngine.Vector3(1.0f, 1.0f, 1.0f);
				lChildList[nRound1][i].transform.localPosition = new UnityEngine.Vector3(0, fPosY, 0);
				fPosY -= 30;
			}
			
			
			// -1 means no second round; its rows continue below the first round's rows.
			if(nRound2 != -1)
			{
				for(int j = 0; j < lChildList[nRound2].Count; j++)
				{
					if(bIsMine)
					{
						if(userInfo.CSN != lDayLeague[nRound2][j].homeUser.nCSN && userInfo.CSN != lDayLeague[nRound2][j].awayUser.nCSN)
						    continue;
					}
					else
					{
						if(userInfo.CSN == lDayLeague[nRound2][j].homeUser.nCSN || userInfo.CSN == lDayLeague[nRound2][j].awayUser.nCSN)
						    continue;
					}
					
					lChildList[nRound2][j].SetActive(false);
					lChildList[nRound2][j].transform.parent = ParentObject.transform;
					lChildList[nRound2][j].transform.localScale = new UnityEngine.Vector3(1.0f, 1.0f, 1.0f);
					lChildList[nRound2][j].transform.localPosition = new UnityEngine.Vector3(0, fPosY, 0);
					fPosY -= 30;
				}
			}
			
			float fset = 30;
			
			
			
			// Margin is the final fPosY minus 30: three rows leave fPosY at -90, giving -120.
			gridMargin.mHeight = fPosY - fset;

			// When the filter attached nothing, a fixed -40 margin is used and the grid
			// repositions.
			if(ParentObject.transform.childCount == 0)
			{
				gridMargin.mHeight = -40;
				grid.F1RepositionNow = true;
			}

		}
		catch (System.SystemException e)
		{
			Debug.LogWarning("Ranking Error - nRound1 : " + nRound1 + "(" + e + ")");
		}
}
	
	/// <summary>
	/// Assigns the new center object through ref and parents it under the row at the fixed offset
	/// (45, -2, -1).
	/// </summary>
	private void CreateCenterPrefab(ref GameObject goCenter, GameObject goParent, string strPrefabName)
	{
		goCenter = (GameObject)Instantiate (Resources.Load (strPrefabName));
		goCenter.transform.parent = goParent.transform;
		goCenter.transform.localScale = new UnityEngine.Vector3 (1.0f, 1.0f, 1.0f);
		goCenter.transform.localPosition = new UnityEngine.Vector3 (45.0f, -2.0f, -1.0f);
	}
}
