/*
 * Wraps the player info and stat panels, reloading both only when a different player ID is given.
 */
using UnityEngine;

public class MoCreateUserSelectPlayerInfoItem : MonoBehaviour
{

	[SerializeField]
	private MoCreateUserSelectPlayerInfo playerInfo;
	
	[SerializeField]
	private MoCreateUserSelectPlayerStat playerStat;
	
	/// <summary>
	/// -1 makes the first SetData call load.
	/// </summary>
	private int _selectedPlayerId = -1;

	public void SetData( int _nPlayerId )
	{
		if( _selectedPlayerId != _nPlayerId )
		{
			// Recorded before the lookup, so an ID with no player is not retried on later calls.
			_selectedPlayerId = _nPlayerId;
			
			TFPlayer _player = TFPermanentData.UniqueInstance.GetPlayerInfo( _nPlayerId );
			if( _player != null )
			{
				playerInfo.SetData( _player );
				playerStat.SetData( _player );
			}
		}
	}
	
	void OnClickOk()
	{
		GameObject.Destroy(this.gameObject);
	}
	

}
