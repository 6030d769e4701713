/*
 * One row of the release list. SetData copies a player's display values and keeps the player's
 * serial number, and the row's release button is enabled only for unlocked players. A release
 * click asks for confirmation first. ReleasePlayer checks the current formation, sends
 * CI_PlayerRelease, removes the row and asks the parent popup to re-lay its grid.
 */
using UnityEngine;
using NetworkModule;

public class ReleasePlayerPopupItem : MonoBehaviour
{
	[SerializeField]
	UILabel				labelName;
	
	[SerializeField]
	UIRole				role;
	
	[SerializeField]
	UILabel				labelLevel;
	
	[SerializeField]
	UILabel				labelScore;
	
	[SerializeField]
	UIPlayerStatus		status;
	
	[SerializeField]
	UIImageButton		buttonRelease;
	
	[SerializeField]
	GameObject			objectBlack;
	
	long 				nPlayerSrl;

	void Start()
	{
		UIPanel panel = GetComponent<UIPanel>();
		// Removes any UIPanel on the instantiated row, so that the row is drawn by the list's own
		// panel.
		if( panel != null ) Destroy( panel );
	}
	
	public void SetData( PlayerInfo _playerInfo )
	{
		nPlayerSrl = _playerInfo.nPlayerSrl;
		
		labelName.ShortenText( Util.GetPlayerFullName( _playerInfo.nPlayerID ), "..." );
		
		role.Set( _playerInfo.GetPreferPosition() );
		labelLevel.text = _playerInfo.GetPlayerLevel().ToString();
		labelScore.text = Util.GetScoreString( _playerInfo.GetStatSum(), 18 );
	
		status.SetData( _playerInfo );
		
		// Locked players get a disabled button, a dark overlay and a gray label of 86, 86, 86.
		if( _playerInfo.ePlayerLock == PlayerInfo.E_LOCK_TYPE.NONE )
		{
			buttonRelease.isEnabled = true;
			objectBlack.SetActive( false );
		}
		else
		{
			buttonRelease.isEnabled = false;
			objectBlack.SetActive( true );
			buttonRelease.transform.GetComponentInChildren<UILabel>().color = Util.Color24( 86, 86, 86 );
		}
	}
	
	void OnClickRelease()
	{
		// ReleasePlayer runs only if the confirm box's accepting button is chosen.
		Util.AddMessageBox( 52010, MessageBox.TYPE.OK_CANCEL, ReleasePlayer );
	}
	
	void ReleasePlayer()
	{
		UserInfo userInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
		TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
		
		// Check 11player release
		int nPos = teamInfo.m_aFormation[userInfo.nCurrentFormationNum].GetPlayerPosBySrl( nPlayerSrl );
		int nOriginPos = teamInfo.m_aOriginFormation[userInfo.nCurrentFormationNum].GetPlayerPosBySrl( nPlayerSrl );
		// If the player is absent from the current formation (-1) but sits in a different slot in
		// the original formation, the release is refused; for example, current -1 and original 5
		// is blocked, while -1 and -1 passes. If the player is present, slots below 33 are refused
		// and slots 33 or above pass.
		if( nPos == -1 )
		{
			if( nPos != nOriginPos )
			{
				Util.AddMessageBox( 70000101, MessageBox.TYPE.OK );
				return;
			}
		}
		else
		{
			if( nPos < 33 )
			{
				Util.AddMessageBox( 70000102, MessageBox.TYPE.OK );
				return;
			}
		}
		
		// Send packet
		OutPacket op = new OutPacket( Protocol.ECLIENTINTER.CI_PlayerRelease );
		// The serial is written as an 8-byte value to match the long field.
		op.Encode8(nPlayerSrl);
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket( op, Protocol.EINTERCLIENT.NUM_IC );	
		
		// The row destroys itself without waiting for a server reply; Refresh then re-lays the
		// grid on the next frame.
		NGUITools.Destroy( gameObject );
		
		ReleasePlayerPopup releasePopup = (ReleasePlayerPopup)FindObjectOfType( typeof( ReleasePlayerPopup ) );
		if( releasePopup != null )
		{
			releasePopup.Refresh();
		}
	}
	
	void OnClickName()
	{
		Util.CreatePlayerInfoPopup();
		PlayerInformationController controller = (PlayerInformationController)FindObjectOfType( typeof( PlayerInformationController ) );
		if( controller != null )
		{
			PlayerInfo info = Singleton<UserManager>.UniqueInstance.TeamInfo.GetPlayerBySrl( nPlayerSrl );
			if( info != null )
			{
				controller.UpdateUI( info, true, true, true, false );
				// Records this row as the origin of the info popup.
				controller.objectFrom = gameObject;
			}
		}
	}
}
