/*
 * Shows a notice listing roster updates for a season, stacking several copies in depth. setMessage
 * stores the season string id and the player list on the singleton, which should happen before
 * TryShowRosterUpdatePopup. That method starts Create, which waits until the scene is neither
 * Match nor Login, instantiates the notice prefab and passes the stored data to it. Each open
 * notice raises instanceCount, and OnDisable lowers it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RosterUpdateInfo : MonoBehaviour
{
	public int playerID;
	public int playerLevel;
}

public class RosterUpdatePopup : MonoSingleton<RosterUpdatePopup>
{
	System.Action OkCB;
	
	public UILabel titleLabel;
	public UILabel msgLabel;
	
	int seasonStringID;
	List<RosterUpdateInfo> rosterUpdateInfos;
	
	// instance count for positioning
	public static int instanceCount = 0;
	
	IEnumerator Create()
	{
		// Polls once a second while the Match or Login scene is loaded.
		while(!CanShowRosterUpdatePppup())
		{
			yield return new WaitForSeconds(1.0f);
		}
		
		// If login happened less than a second ago, the notice waits another 3 seconds.
		if( ( ServerTimer.Now - Singleton<UserManager>.UniqueInstance.UserInfo.dtLoginTime ).TotalSeconds < 1 ) 
		{
			yield return new WaitForSeconds(3.0f);
		}		

		GameObject go = (GameObject)Instantiate( Resources.Load( "Prefabs/M_RosterNotice" ) );

		if( null != go )
		{
			float baseZ = -500.0f;
			float gap = -50.0f;
			
			// Each open notice sits 50 further forward: with 2 already open, z = -500 + 2 * -50 =
			// -600.
			float z = baseZ + (instanceCount * gap);
			
			instanceCount++;
			
			go.transform.parent = GameObject.Find("Anchor").transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = new Vector3(0,0,z);
			// The data comes from this instance's fields, so the copy shows whatever setMessage
			// last stored on the singleton.
			go.GetComponent<RosterUpdatePopup>().setMessage(seasonStringID, rosterUpdateInfos);
			go.GetComponent<RosterUpdatePopup>().showMessage();
		}
	}
	
	public void TryShowRosterUpdatePopup()
	{
		StartCoroutine( "Create" );
	}
	
	public bool CanShowRosterUpdatePppup()
	{
		if( Application.loadedLevelName == "Match" || Application.loadedLevelName == "Login" )
		{
			return false;
		}
			
		return true;
	}	
	
	public void setMessage( int _SeasonStringID, List<RosterUpdateInfo> _rosterUpdateInfos)
	{
		seasonStringID = _SeasonStringID;
		rosterUpdateInfos = _rosterUpdateInfos;
	}	

	void showMessage()
	{		
		int titleKey = seasonStringID;
		int msgKey = 91040000;
		int msgDetailKey = 91040001;
		
		// The string table is read here with negated ids; for example, seasonStringID 12 is read
		// as -12.
		titleKey = -titleKey;
		msgKey = -msgKey;
		msgDetailKey = -msgDetailKey;
		
		string seasonName = Singleton<StringTable>.UniqueInstance.GetString( titleKey );
		string title = string.Format(Singleton<StringTable>.UniqueInstance.GetString( msgKey ), seasonName); 
	
		titleLabel.text = title;		
		
		string msg = string.Format(Singleton<StringTable>.UniqueInstance.GetString( msgDetailKey ), seasonName);
		
		foreach( RosterUpdateInfo info in rosterUpdateInfos )
		{
			TFPlayer tfPlayer = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(info.playerID);							
			// Each player adds one line such as " - Name Level 3" after the detail text.
			msg += " - " + tfPlayer.GetFullName() + " Level " + info.playerLevel + "\n";
		}
		
		msgLabel.text = msg;
	}	

	void OnOkClicked()
	{
		if( null != OkCB )
			OkCB();
		
		GameObject.Destroy(gameObject);		
	}
	
	void OnClickOk()
	{
		if( null != OkCB )
			OkCB();
		
		GameObject.Destroy(gameObject);
	}
	
	void OnCancelClicked()
	{
		GameObject.Destroy(gameObject);
	}
	
	void OnDisable()
	{
		// Frees this notice's depth slot for the next notice created.
		instanceCount--;
	}
}
