/*
 * Lays a formation out on a miniature board by giving successive child pieces the enabled
 * positions in order.
 */
using UnityEngine;

public class MoFormationFieldBoard : MonoBehaviour
{
    [SerializeField]
    MoFieldBoard _FieldBoard = null;
	

    public void SetFormation( byte [] _positionEnabledS )
    {
        Transform _pieceParent  = _FieldBoard.PieceParent;
        // A zero flag only advances the position; a non-zero flag sends the next child that
        // position and places it. For example, flags 1,0,1 put child 0 at position 0 and child 1
        // at position 2.
        for( int _childIndex = 0, _index = 0 ;
                ( _index < 24 )
             && ( _childIndex < _pieceParent.childCount ) ;
        )
        {
            if( 0 == _positionEnabledS[_index] )
            {
                ++_index;
                continue;
            }

            GameObject _pieceObject   = _pieceParent.GetChild( _childIndex ).gameObject;
            _pieceObject.SendMessage( "SetPosition", ( Position )_index );

            _FieldBoard.PlacePlayer( ( Position )_index, _pieceObject );
            
            ++_index;
            ++_childIndex;
        }
    }
}
