/*
 * Shows one formation as a card with its name, three cost bars and a miniature board, and forwards
 * clicks to the owning list by formation id.
 */
using System;
using UnityEngine;

public class MoFormationNote : MonoBehaviour
{
    public System.Action<int>   OnDetailDelegate;
    public System.Action<int>   OnApplyDelegate;

    #region Serial fields
    [SerializeField]
    MoFormationFieldBoard _FieldBoard   = null;
    [SerializeField]
    UILabel _FormaitionName             = null;

    [SerializeField]
    UISprite _AttackSlider              = null;
    [SerializeField]
    UISprite _MidfiedSlider             = null;
    [SerializeField]
    UISprite _DefenseSlider             = null;
    #endregion

    #region Property
    public int                  FormationId     { get; internal set; }
    #endregion

    void Awake()
    {
        // -1 marks a note that has not received a formation yet.
        FormationId = -1;
    }

    public void SetFormation( TFFormation _formation )
    {
        FormationId     = _formation.nFormationID;
        _FormaitionName.text    = _formation.strName;

        // Costs are divided by 10 to give the bar fill, e.g. an offence cost of 7 fills 0.7 of its
        // bar.
        _AttackSlider.fillAmount   = _formation.bOffenceCost / 10.0f;
        _MidfiedSlider.fillAmount  = _formation.bMiddleCost / 10.0f;
        _DefenseSlider.fillAmount  = _formation.bDefenseCost / 10.0f;

        _FieldBoard.SetFormation( _formation.baEnablePosition );
    }

    /// <summary>
    /// Any click on the note asks for the detail view, passing FormationId.
    /// </summary>
    void OnClick()
    {
        _OnDetailClick();
    }

    void _OnDetailClick()
    {
        Debug.Log( _FormaitionName.text );
        if( null != OnDetailDelegate )
        {
            OnDetailDelegate( FormationId );
        }
    }

    void _OnApplyClick()
    {
        if( null != OnApplyDelegate )
        {
            OnApplyDelegate( FormationId );
        }
    }
}
