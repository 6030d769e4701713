/*
 * Asks whether to keep or drop unsaved strategy edits before leaving an edit view, then runs
 * _NextAction. Commit checks the substitution rule first; on success it sends the change and shows
 * a loading effect until the commit response calls _DoNextAndClose. Revert rolls back and
 * continues at once.
 */
using UnityEngine;

public class MoMatchStartegyExitPopup : MonoBehaviour {
    public  System.Action   _NextAction;

    [SerializeField]
    MoOverlayedWindow       _PopupWindow;
    [SerializeField]
    GameObject              _ButtonS;

    /// <summary>
    /// Returns true when there is nothing to save, so the caller can go on; otherwise it opens the
    /// popup and returns false.
    /// </summary>
    public bool SkipOrActivate() {
        if(MoMatchStartegy.TeamInfoChanger.IsChanged()) {
            Activate();
            return false;
        }

        return true;
    }
    public void Activate() {
        _ButtonS.SetActive(true);
        _PopupWindow.Activate();
    }

    public void _OnCloseClick() {
        _Close();
    }
    public void _OnCommitClick() {
        if(!MoMatchStartegy.TeamInfoChanger.IsStratgyAppliable()) {
            _Close();
            _AddInValidStrategyPopup();
            return;
        }

        MoMatchStartegy.TeamInfoChanger.AsyncCommit(_DoNextAndClose);
        Util.LoadingEffect(0f);
    }
    public void _OnRevertClick() {
        MoMatchStartegy.TeamInfoChanger.Revert();
        _DoNextAndClose();
    }
    
    void _DoNextAndClose() {
        Util.DeleteLoadingEffect();

        if(_NextAction != null)
            _NextAction();
        _Close();
    }
    void _Close() {
        gameObject.SetActive(false);
    }

    void _AddInValidStrategyPopup() {
        Util.AddMessageBox(
            _nStringId:     250104, 
            _type:          MessageBox.TYPE.OK, 
            _OkCallBack:    null, 
            _CancelCallBack: null, 
            _ActiveCallBack: null);
    }
}
