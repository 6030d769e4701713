/*
 * On every enable after the first, runs postChecked for each tab content whose tab control is
 * checked and has a callback.
 */
using UnityEngine;

public class MoTeamFormationView : MonoBehaviour
{
    private bool started = false;
    [SerializeField]
    private MoTabContent[] _TabContentS;

    void OnEnable()
    {
        // The first OnEnable only sets the flag.
        if (!started) { started = true; return; }

        if (_TabContentS == null) return;

        for (int i = 0; i < _TabContentS.Length; ++i)
        {
            MoTabContent _selected = _TabContentS[i];
            if (_selected.tabCtrl.isChecked && _selected.postChecked != null)
            {
                _TabContentS[i].postChecked();
            }
        }
    }
}
