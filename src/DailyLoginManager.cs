/*
 * Holds the daily-login reward table decoded from the server, keyed by day, and opens the login
 * popup. RecvDailyLogin removes any popup child of Anchor named MoDailyLoginPopup and starts
 * CreateDailyLogin, which waits until IsShowDailyLoginPopup allows it and then instantiates the
 * popup prefab from Resources.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using F1Logger;

public class DailyLoginManager : MonoSingleton<DailyLoginManager> {

	public Dictionary<ushort, DailyLoginRewardData>	mDailyReward	= new Dictionary<ushort, DailyLoginRewardData>();
	
	void Start() {	
	}
  
	void Update() 
	{
	}

	public void Reset()
	{
	}

	public void Create()
	{
	}

	private IEnumerator CreateDailyLogin()
	{
		// Right after login the coroutine waits an extra 3 seconds before polling once per second.
		if( (ServerTimer.Now - Singleton<UserManager>.UniqueInstance.UserInfo.dtLoginTime).TotalSeconds < 1.0f )
		{
			yield return new WaitForSeconds(3);
		}
		while ( !	IsShowDailyLoginPopup() )
		{
			yield return new WaitForSeconds(1);
		}

		GameObject 		objDaily 	= null;

		objDaily 	= Resources.Load("Prefabs/MoDailyLoginPopup") as GameObject;
	
		if( objDaily != null )
		{
			GameObject objTest = Instantiate(objDaily) as GameObject;
		}
	}

	public void RecvDailyLogin()
	{
		string			strName			= null;
		strName = "MoDailyLoginPopup";
		
		Transform tran = GameObject.Find("Anchor").transform;
		if ( tran != null )
		{
			Transform obj = tran.FindChild(strName);
			
			if ( obj != null )
			{
				DestroyObject(obj.gameObject);
			}
		}
	
		// Started by name, so renaming CreateDailyLogin breaks this call without a compile error.
		StartCoroutine("CreateDailyLogin");
	}

	public bool IsShowDailyLoginPopup()
	{
		if ( Application.loadedLevelName == "Match" || Application.loadedLevelName == "Login")
			return false;
		MoTutorialUI ui = FindObjectOfType(typeof(MoTutorialUI)) as MoTutorialUI;
		if ( ui != null ) 
		{
			return false;
		}
		
		return	true;
	}

	public void DecodeRewardList(NetworkModule.InPacket iPacket)
	{
		mDailyReward.Clear();
		int		nSize	= (int) iPacket.Decode4();
		for (int i = 0; i < nSize; i++)
		{
			DailyLoginRewardData	rewardData = new DailyLoginRewardData();
			rewardData.DecodeFrom(iPacket);
			// Add throws if two records share a day, and by then the table has already been
			// cleared.
			mDailyReward.Add(rewardData.nDay, rewardData);
		}
	}

	public DailyLoginRewardData GetDailyLoginReward(ushort _nDay) 
	{
		try {
			return mDailyReward[_nDay];
		} catch (KeyNotFoundException) {
			return null;
		}
	}
}
