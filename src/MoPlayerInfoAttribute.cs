using UnityEngine;

/// <summary>
/// Attribute section of the player info popup: the attack, defense and PM pages, where an owned
/// player's stat points are spent by hand; the popup asks to save them when it closes.
/// </summary>
public class MoPlayerInfoAttribute : MonoBehaviour {

	[SerializeField] private PlayerInformation_StatusController status;

	public void Activate(MoPlayerInfoPopup.Message _playerInfoMsg){
		UpdatePlayerInfo( _playerInfoMsg );
	}

	public void UpdatePlayerInfo (MoPlayerInfoPopup.Message _playerInfoMsg) {
		PlayerInfo info = _playerInfoMsg.playerInfo;
		status.UpdateUI( info );
		status.objectAttack.UpdateUI( info, false );
		status.objectDefense.UpdateUI( info, false );
		status.objectPM.UpdateUI( info, false );
	}
}
