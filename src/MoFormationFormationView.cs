/*
 * Lists the formations the user can choose. The formation in the user's current slot fills the top
 * note, and every other formation from the permanent table gets a note in a grid. Tab activation
 * hides the detail popup, resets the save bar, wires its responses to _Reset and then rebuilds the
 * list. Detail clicks open the popup, and applying a formation updates TeamInfo and rebuilds the
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoFormationFormationView : MonoBehaviour
{
    #region serial fields
    [SerializeField]
    MoTeamInfoSaveBarBase _SaveBar      = null;
    [SerializeField]
    UIGrid _FormationNoteLayout     = null;

    [SerializeField]
    MoFormationNote _CurrentFormationNote   = null;
    [SerializeField]
    MoFormationDetailPopup _FormationDetailPopup    = null;
    #endregion

    #region proeprties
    Transform _FormationNoteParent {
        get
        {
            return _FormationNoteLayout.transform;
        }
    }

    /// <summary>
    /// Child 0 of the grid is the template for new notes, so the grid must never be left empty.
    /// </summary>
    GameObject _FormationNotePrefab {
        get
        {
            return _FormationNoteLayout.transform.GetChild( 0 ).gameObject;
        }
    }
    #endregion

    void _Activate()
    {
        _FormationDetailPopup.Hide();

        _SaveBar.Reset();
        _SaveBar.OnSaveResponse  = _Reset;
        _SaveBar.OnCancelResponse= _Reset;

        _Reset();
    }

    void Awake() 
    {
        //  Attach on logic.
        GetComponent<MoTabContent>()
            .postChecked    = _Activate;
    }

    void _Reset()
    {
        _SaveBar.CheckVisible();

        // Local variables for easy approach.
        UserManager _userManager       = UserManager.UniqueInstance;
        int         _currentEquipIndex = _userManager.UserInfo.nCurrentFormationNum;
        int         _currentFormationId= _userManager.TeamInfo.m_aFormation[_currentEquipIndex].m_nFormationID;
        Dictionary<int, TFFormation> _table = Singleton<TFPermanentData>.UniqueInstance.GetFormationMap();

        _CurrentFormationNote.SetFormation( _table[_currentFormationId] );

        // Arrange other notes.
        int _needFormationNoteCount = _table.Count - 1; // - current formation.
        _ResizeFormationList(_needFormationNoteCount);
        if( 0 == _needFormationNoteCount ) // proper gameObject hide == no more notes.
        {
            return;
        }
        Transform _parent               = _FormationNoteParent;
        int _position                   = 0;
        // Notes are filled in the dictionary's enumeration order, skipping the current formation,
        // and their delegates are rewired on every rebuild.
        foreach( var _formation in _table )
        {
            if( _formation.Key == _currentFormationId )
            {
                continue;
            }

            MoFormationNote _note       = _parent.GetChild( _position ).GetComponent<MoFormationNote>();
            _note.SetFormation( _formation.Value );
            _note.OnApplyDelegate   = _OnApplyFormation;
            _note.OnDetailDelegate  = _OnDetailFormation;

            ++_position;
        }

        _FormationNoteLayout.Reposition();
    }

    /// <summary>
    /// Keeps at least one note under the grid so a template remains; a count of zero keeps that one
    /// note but hides the grid.
    /// </summary>
    void _ResizeFormationList( int _count )
    {
        Transform _parent = _FormationNoteParent;

        bool _show = false == (_count == 0);
        int _needObject = System.Math.Max( 1, _count );

        GameObject _prefab  = _FormationNotePrefab;
        while( _parent.childCount < _needObject )
        {
            GameObject _new = ( GameObject )Instantiate( _prefab );
            _new.name       = _prefab.name; // Erase '(Clone)'
            Destroy( _new.GetComponent<UIPanel>() );
            Util.AddChildWithLocality( _parent, _new.transform );
        }

        while( _parent.childCount > _needObject )
        {
            Transform _remove  = _parent.GetChild( 0 );
            // Destroy is deferred, so the child is detached first to lower childCount at once;
            // without this the loop would not see the removal.
            _remove.parent     = null; // For immediate erasement.
            Destroy( _remove.gameObject );
        }

        _parent.gameObject.SetActive( _show );
    }

    void _OnDetailFormation( int _id )
    {
        Dictionary<int, TFFormation> _table = Singleton<TFPermanentData>.UniqueInstance.GetFormationMap();
        _FormationDetailPopup.Show( _table[ _id ] );
    }

    void _OnApplyFormation( int _id )
    {
        UserManager _userManager       = UserManager.UniqueInstance;
        TeamInfo    _teamInfo          = _userManager.TeamInfo;

        _teamInfo.ApplyFormation( _id );

        _Reset();
    }
}
