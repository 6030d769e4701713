/*
 * Toggles marker sprites for the selected option by reading one row of a fixed table for each
 * option index.
 */
using UnityEngine;

public class MoFocusPassingSelectIllust : MoOrderSelectIllustBase {

    [SerializeField]
    private UISprite[] _MarkerS;

    private static readonly bool[,] _MarkerEnableS = new bool[,] {
        { false, false, false }, 
        { true , false, true  },                
        { true , false, false }, 
        { false, false, true  },
        { false, true,  false },                
    };

    /// <summary>
    /// Row _index gives each marker's state by column. For example, index 1 shows markers 0 and 2
    /// and hides marker 1.
    /// </summary>
    override protected void _OnSelectedIndex( int _index ) {
        for (int index = 0; index < _MarkerS.Length; ++index )
            _MarkerS[index].gameObject.SetActive( _MarkerEnableS[_index, index] );
    }
}
