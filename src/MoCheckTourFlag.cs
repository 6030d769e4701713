/*
 * Shows one tour step flag whose look comes from the static parameterS table: ChangeState takes
 * the new TOURSTATE's back sprite and blink setting from it. NGUI's OnPress and OnClick messages
 * are forwarded to onPressAction and onClickAction, and a press also pauses the blink until
 * release. The color properties read and write the UIButton's colors directly.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MoCheckTourFlag : MonoBehaviour
{
    public TOURSTATE state { get; internal set; }
    public Action<bool> onPressAction;
    public Action onClickAction;

    public Color disabledColor { get { return button.disabledColor; } set { button.disabledColor = value; } }
    public Color defaultColor { get { return button.defaultColor; } set { button.defaultColor = value; } }
    public Color pressedColor { get { return button.pressed; } set { button.pressed = value; } }

    void Awake()
    {
        // Only state is set here, so a first ChangeState(STATE_LOCK) returns early and leaves the
        // sprite and blink as serialized.
        state = TOURSTATE.STATE_LOCK;
    }

    public void ChangeState(TOURSTATE _newState)
    {
        if (state == _newState) { return; }
        Parameter _paramS = parameterS[_newState];
        back.spriteName = _paramS.spriteName;
        isBlinkOn = _paramS.needBlink;
        state = _newState;
    }

    public void DisableButton()
    {
        button.isEnabled = false;
    }

    #region update functions
    void OnPress(bool _isDown)
    {
        // On release the blink comes back only if the current state's entry asks for it, which in
        // the table is STATE_NOW alone.
        isBlinkOn = _isDown ? false : needBlink;
        if (onPressAction != null) { onPressAction(_isDown); }
    }

    void OnClick()
    {
        if (onClickAction == null) { return; }
        onClickAction();
    }

    void OnDrag(Vector2 vTemp)
    {
        button.UpdateColor(true, true);
    }
    #endregion

    #region properties
    bool isBlinkOn
    {
        get { return blink.gameObject.activeSelf; }
        set
        {
            if (blink.gameObject.activeSelf == value) { return; }
            // Turning on activates the object, plays the tween forward and resets it to its start;
            // the early return above keeps a repeated set from restarting it.
            if (value) { blink.gameObject.SetActive(true); blink.Play(forward: true); blink.Reset(); }
            else { blink.gameObject.SetActive(false); }
        }
    }

    bool needBlink { get { return parameterS[state].needBlink; } }
    #endregion

    [SerializeField]
    private UISprite back;
    [SerializeField]
    private UITweener blink;
    [SerializeField]
    private UIButton button;

    class Parameter
    {
        public string spriteName;
        public bool needBlink;
        public Parameter(string _spriteName, bool _needBlink)
        {
            spriteName = _spriteName;
            needBlink = _needBlink;
        }
    }
    private static Dictionary<TOURSTATE, Parameter> parameterS;
    static MoCheckTourFlag()
    {
        // Built once per type; STATE_ALLMATCH_POSSIBLE and STATE_CLEAR share one sprite, and a
        // state missing from this table makes the ChangeState lookup throw KeyNotFoundException.
        var _value = new Dictionary<TOURSTATE, Parameter>();
        _value.Add(TOURSTATE.STATE_NOW, new Parameter("i_ball1", true));
        _value.Add(TOURSTATE.STATE_LOCK, new Parameter("i_lock1", false));
        _value.Add(TOURSTATE.STATE_NEXTPOSSIBLE, new Parameter("i_ball2", false));
        _value.Add(TOURSTATE.STATE_ALLMATCH_POSSIBLE, new Parameter("i_complete", false));
        _value.Add(TOURSTATE.STATE_CLEAR, new Parameter("i_complete", false));
        parameterS = _value;
    }
}
