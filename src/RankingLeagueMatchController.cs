/*
 * Stores the selected normal-league round and refreshes two RankingTodayItem views for it, one on
 * GrayBackMine and one on GrayBackOther. Each view is hidden when its ParentObject has no children
 * after the refresh. The shared normal-league list is sorted in place first.
 */
using UnityEngine;

public class RankingLeagueMatchController : MonoBehaviour {
	
	public GameObject GrayBackMine;
	public GameObject GrayBackOther;
	public byte CurrentRound = 1;
		
	void Start () {
		
	}
	
    void Awake()
	{
		
    }
	
	void Update () 
	{
		
	}
	
	public void OnChangeData(byte nCurrentRound)
	{
		this.CurrentRound = nCurrentRound;
		
		LeagueInfo m_LeagueInfo = Singleton<UserManager>.UniqueInstance.LeagueInfo;
		m_LeagueInfo.m_lLeagueNormal.Sort();
		
		RankingTodayItem MineData = GrayBackMine.GetComponent<RankingTodayItem>();
		MineData.iNum = this.CurrentRound;
		MineData.OnUpdateData(nCurrentRound, -1);
		// Visibility is decided after OnUpdateData, so the child count reflects the round just
		// loaded.
		if(MineData.ParentObject.transform.childCount == 0)
		{
			MineData.gameObject.SetActive(false);
		}
		else
		{
			MineData.gameObject.SetActive(true);
		}
		
		RankingTodayItem OtherData = GrayBackOther.GetComponent<RankingTodayItem>();
		OtherData.iNum = this.CurrentRound;
		OtherData.OnUpdateData(nCurrentRound, -1);
		if(OtherData.ParentObject.transform.childCount == 0)
		{
			OtherData.gameObject.SetActive(false);
		}
		else
		{
			OtherData.gameObject.SetActive(true);
		}
	}
}
