/*
 * Shows one formation in a popup: Show activates it and fills in the name, the miniature board and
 * the description from the string table.
 */
using UnityEngine;

public class MoFormationDetailPopup : MonoBehaviour
{
    [SerializeField]
    MoFormationFieldBoard _FieldBoard   = null;
    [SerializeField]
    UILabel _FormationName = null;
    [SerializeField]
    UILabel _FormationDesc = null;

    public void Show( TFFormation _formation )
    {
        gameObject.SetActive( true );

        _FormationName.text = _formation.strName;
        _FieldBoard.SetFormation( _formation.baEnablePosition );
        _FormationDesc.text = StringTable.Get( _formation.nDescStringID );
    }

    public void Hide()
    {
        gameObject.SetActive( false );
    }

    /// <summary>
    /// Any click on the popup hides it again.
    /// </summary>
    void OnClick()
    {
        _OnCloseClick();
    }

    void _OnCloseClick()
    {
        gameObject.SetActive( false );
    }
}
