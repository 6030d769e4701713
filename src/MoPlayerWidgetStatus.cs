/*
 * Passes the player info, true and _MaxIconCount to the serialized MoPlayerStatus's SetData.
 */
using UnityEngine;

public class MoPlayerWidgetStatus : MoPlayerWidgetBase
{
    [SerializeField] 
    private int _MaxIconCount;

    [SerializeField]
    private MoPlayerStatus _Status;

    #region implement
    public override void SetPlayerInfo(PlayerInfo _playerInfo)
    {
        _Status.SetData(_playerInfo, true, _MaxIconCount);
    }
    #endregion
}
