/*
 * Edits the team's temporary order levels. Each selector component shows one order kind and
 * reports level changes, which are written into m_aTempOrder and signalled to the save bar.
 */
using UnityEngine;

public class MoFormationOrderView : MonoBehaviour
{
    /// <summary>
    /// Order kinds start at 1, so selector index 0 handles m_aTempOrder[1].
    /// </summary>
    const int   _KindBegin  = 1;
    #region Serial Fields
    [SerializeField]
    MoTeamInfoSaveBarBase _SaveBar          = null;
    [SerializeField]
    MonoBehaviour []      _OderSlectComponentS = null;
    
    #endregion

    System.Action<int> [] _OnOrderChangeS   = null;
    
    #region Property
    TeamInfo.COrder []  _OrderInfoS { 
        get
        {
            return UserManager.UniqueInstance.TeamInfo.m_aTempOrder;
        }
    }
    #endregion
    
    void Awake()
    {
        GetComponent<MoTabContent>()
            .postChecked    = _Reset;

        // Six callbacks are built once; each captures its iteration's own _kind, so callback 0
        // writes kind 1 and callback 5 writes kind 6.
        _OnOrderChangeS     = new System.Action<int>[6];
        for( int _index = 0 ; _index < _OnOrderChangeS.Length ; ++_index )
        {
            int _kind = _KindBegin + _index;
            _OnOrderChangeS[_index] = ( _level ) => _OnOrderChange( _kind, _level ); 
        }
    }

    void _Reset()
    {
        _SaveBar.Reset();
        _SaveBar.OnSaveResponse  = _Reset;
        _SaveBar.OnCancelResponse= _Reset;
        
        TeamInfo.COrder [] _orderS = _OrderInfoS;
        for( int _index = 0 ;
             _index < _OderSlectComponentS.Length ;
             ++_index
        )
        {
            // Each serialized component is used through IOrderSelect and gets the current level
            // plus its fixed callback.
            IOrderSelect _select = _OderSlectComponentS[_index] as IOrderSelect;
            _select.Show( _orderS[_KindBegin + _index].m_nLevel, _OnOrderChangeS[_index] );
        }
    }

    void _OnDataChange()
    {
        _SaveBar.CheckVisible();
    }

    void _OnOrderChange( int _kind, int _level )
    {
        SoundManager.UniqueInstance.PlayEffect( Sound.E_AUDIOCLIP_TYPE.UI_Formation_Order );
        _OrderInfoS[ _kind ].m_nLevel  = ( byte )_level;
        _OnDataChange();
    }
}
