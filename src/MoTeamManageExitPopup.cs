/*
 * Asks before leaving team management when TeamInfo has unsaved changes: commit saves and then
 * runs _NextAction, revert discards and then runs it, and close just hides the popup.
 */
using UnityEngine;
using System;

public class MoTeamManageExitPopup : MonoBehaviour
{
    private MoTeamInfoChanger _TeamInfoChanger = new MoTeamInfoChanger();
    public Action _NextAction;
    private string _NextSceneName { get; set; }
    [SerializeField]
    private MoOverlayedWindow _PopupWindow;
    [SerializeField]
    private GameObject _ButtonS;


    /// <summary>
    /// Returns true when the caller may go on at once; otherwise opens the popup and returns false.
    /// </summary>
    public bool SkipOrActivate()
    {
        if (_TeamInfoChanger.IsChanged) { Activate(); return false; }
        return true;
    }

    public void Activate()
    {
        _ButtonS.SetActive(true);
        _PopupWindow.Activate();
    }

    public void _OnCloseClick()
    {
        _NextSceneName = string.Empty;
        _Close();
    }

    public void _OnCommitClick()
    {
        // Buttons stay hidden while the save runs; _DoNextAndClose removes the loading effect once
        // every save has answered.
        _ButtonS.SetActive(false);
        _TeamInfoChanger.AsyncCommit(_DoNextAndClose);
        Util.LoadingEffect(0f);
    }

    public void _OnRevertClick()
    {
        _TeamInfoChanger.Revert();
        _DoNextAndClose();
    }

    private void _DoNextAndClose()
    {
        Util.DeleteLoadingEffect();
        if (_NextAction != null) { _NextAction(); }
        _Close();
    }

    private void _Close()
    {
        _NextSceneName = string.Empty;
        gameObject.SetActive(false);
    }
}
