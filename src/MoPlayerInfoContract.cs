using UnityEngine;

/// <summary>
/// Contract section of the player info popup: days left, the renewal and, for an owned player,
/// the release.
/// </summary>
public class MoPlayerInfoContract : MonoBehaviour {

	[SerializeField] private PlayerInformation_ContractController contract;

	public void Activate(MoPlayerInfoPopup.Message _playerInfoMsg){
		UpdatePlayerInfo( _playerInfoMsg );
	}

	public void UpdatePlayerInfo (MoPlayerInfoPopup.Message _playerInfoMsg) {
		contract.UpdateUI( _playerInfoMsg.playerInfo );
	}
}
