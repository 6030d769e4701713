/*
 * Wires a MoSaveBar's OK and cancel buttons to an abstract commit and revert, rechecking
 * visibility after each.
 */
using UnityEngine;
using System;

public abstract class MoTeamInfoSaveBarBase : MonoBehaviour
{
    #region properties 
    public abstract bool Active { get; set; }
    public abstract void CheckVisible();
    #endregion

    public Action OnSaveResponse;
    public Action OnCancelResponse;

    // === implement this ===
    protected abstract void _AsyncCommit(Action _response);
    protected abstract void _Revert();
    // === / implement this ===

    #region unity messages
    public virtual void Reset()
    {
    }

    protected void Awake()
    {
        // A bar set in the inspector is kept; otherwise one on the same object is used, and with
        // none Awake throws.
        if (_SaveBar == null) { _SaveBar = GetComponent<MoSaveBar>(); } // nullable
        if (_SaveBar == null) { throw new InvalidOperationException(" Mo TeamInfo Save bar needs MoSaveBar."); }

        _SaveBar.OnOk = _OnOk;
        _SaveBar.OnCancle = _OnCancle;
    }
    #endregion

    /// <summary>
    /// The loading effect stays up until _OnSaveResponse removes it. If nothing changed, the bar is
    /// hidden and no commit is made.
    /// </summary>
    protected void _OnOk()
    {
        CheckVisible();
        // Visibility is recomputed first, so a bar hidden by the subclass rule makes OK do
        // nothing.
        if (!_SaveBar.visible) { return; }
        Util.LoadingEffect(0f);
        _AsyncCommit(_OnSaveResponse);
    }

    protected virtual void _OnSaveResponse()
    {
        Util.DeleteLoadingEffect();

        // After a save, CheckVisible lets the subclass hide the bar once the data match again,
        // before OnSaveResponse runs.
        CheckVisible();
        if (OnSaveResponse != null) { OnSaveResponse(); }
    }

    protected void _OnCancle()
    {
        _Revert();
        CheckVisible();
        if (OnCancelResponse != null) { OnCancelResponse(); }
    }

    [SerializeField]
    protected MoSaveBar _SaveBar;
}
