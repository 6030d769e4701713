/*
 * Shows one group's four championship entrants, ranked. On Awake it takes the block of four users
 * for GroupType from the league's user list, sorts them with SortByPtsByChamps and gives them to
 * Team1 to Team4 in that order. With no users loaded, every setter is cleared instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankingChampsGroupDataController : MonoBehaviour
{
	// 그룹 타입
	public Constant.CHAMPS_USER_GROUP GroupType;

	public RankingChampsGroupDataSetter Team1;

	public RankingChampsGroupDataSetter Team2;

	public RankingChampsGroupDataSetter Team3;
	
	public RankingChampsGroupDataSetter Team4;


	public RankingChampsGroupDataSetter[] ArrayDataSetter;

	// 쿼리된 그룹의 유저
	private List<SimpleUserInfo> lGroupUser = new List<SimpleUserInfo>();

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	// 에웨이크에서 
	void Awake()
	{
		UpdateData();
	}

	void UpdateData()
	{
		ArrayDataSetter = new RankingChampsGroupDataSetter[]{ Team1, Team2, Team3, Team4 }; 

		LeagueInfo leagueInfo = Singleton<UserManager>.UniqueInstance.LeagueInfo;

		if( 0 == leagueInfo.m_lChampsUserInfo.Count )
		{
			for( int i = 0; i < ArrayDataSetter.Length; ++i )
			{
				ArrayDataSetter[i].ClearData();
			}
		}
		else
		{
			// 원하는 그룹의 유저를 복사시켜준다.
			for( int i = 0; i < 4; ++i )
			{
				// Group g owns entries 4g to 4g+3, so GroupType 2 reads indices 8 to 11; the list
				// must hold at least that many.
				lGroupUser.Add( leagueInfo.m_lChampsUserInfo[i + ((int)GroupType*4)] );
			}

			lGroupUser.Sort( SimpleUserInfo.SortByPtsByChamps );

			for( int i = 0; i < ArrayDataSetter.Length; ++i )
			{
				ArrayDataSetter[i].OnUpdateData(lGroupUser[i]);
			}
		}
	

	}
}
