/*
 * Forwards clicks of an OK control and a cancel control to the OnOk and OnCancle actions, wired in
 * Start, and does nothing while an action is unset. visible shows or hides the whole object.
 */
using System;
using UnityEngine;

public class MoSaveBar : MonoBehaviour
{
    [SerializeField]
    UIEventListener _OkListnener;
    [SerializeField]
    UIEventListener _CancleListener;

    public bool visible { get { return gameObject.activeSelf; } set { gameObject.SetActive(value); } }

    void Start()
    {
        _OkListnener.onClick = _OnOk;
        _CancleListener.onClick = _OnCancle;
    }

    void _OnOk(GameObject _go)
    {
        if (OnOk != null) OnOk();
    }

    void _OnCancle(GameObject _go)
    {
        if (OnCancle != null) OnCancle();
    }

    public Action OnOk;
    public Action OnCancle;
}
