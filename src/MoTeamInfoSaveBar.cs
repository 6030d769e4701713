/*
 * Team info save bar: visible only while Active is set and TeamInfo has unsaved changes, handing
 * commit and revert to its own MoTeamInfoChanger.
 */
using UnityEngine;
using System;

public class MoTeamInfoSaveBar : MoTeamInfoSaveBarBase
{
    #region implement
    public override bool Active
    {
        get { return _Active; }
        set
        {
            // Visibility is recomputed at once.
            _Active = value;
            CheckVisible();
        }
    }

    public override void CheckVisible()
    {
        _SaveBar.visible = _Active && teamInfoChanger.IsChanged;
    }
    #endregion

    #region implement
    protected override void _AsyncCommit(Action _Response)
    {
        teamInfoChanger.AsyncCommit(_Response);
    }

    protected override void _Revert()
    {
        teamInfoChanger.Revert();
    }
    #endregion

    private bool _Active;
    private MoTeamInfoChanger teamInfoChanger = new MoTeamInfoChanger();
}
