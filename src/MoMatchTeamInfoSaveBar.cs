/*
 * Adapts the base save bar to in-match strategy changes. OK first checks the substitution rule and
 * shows a message box when it fails, commit and revert go through TeamInfoChanger, and the bar is
 * visible only while it is active and something has changed.
 */
using UnityEngine;

public class MoMatchTeamInfoSaveBar : MoTeamInfoSaveBarBase
{
    public  System.Action   OnOverrideSaveAction;

    bool    _Active;

    void Awake() {       
        base.Awake();

        _SaveBar.OnOk = _OnPreCheckAndOk;
    }

    void _OnPreCheckAndOk() {
        if(MoMatchStartegy.TeamInfoChanger.IsStratgyAppliable() == false) {
            Util.AddMessageBox(
                _nStringId:     250104, 
                _type:          MessageBox.TYPE.OK, 
                _OkCallBack:    null, 
                _CancelCallBack: null, 
                _ActiveCallBack: null);
            return;
        }

        _OnOk();
    }

    public override bool Active {
        get { return _Active; }
        set {
            _Active = value;
            CheckVisible();
        }
    }     

    public override void CheckVisible() {
        var v = _Active && MoMatchStartegy.TeamInfoChanger.IsChanged();
        _SaveBar.visible = v;
    }

    protected override void _AsyncCommit(System.Action _response) {
        // The base class's save response becomes the override action, which MoMatchStartegy sets
        // to GoMatch.
        OnSaveResponse = OnOverrideSaveAction;
        MoMatchStartegy.TeamInfoChanger.AsyncCommit(_response);
    }

    protected override void _Revert() {
         MoMatchStartegy.TeamInfoChanger.Revert();
    }
}
