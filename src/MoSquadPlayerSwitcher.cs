/*
 * Drives the drag-to-swap of a squad row, added to that row once it is held. On creation it gives
 * the row its own UIPanel and moves it under the draggable panel's parent, offset from its start.
 * It records where the touch grabbed it. While dragging it follows the touch and scrolls the list
 * when the row goes past the panel's bounds. A raycast highlights the row under the pointer. On
 * release it asks PreSwitchPositionDelegate whether a swap is allowed, then tweens both rows into
 * each other's places or tweens this row back. After 0.2 s it restores the hierarchy, reports the
 * swap and removes itself.
 */
using System;
using System.Collections;
using UnityEngine;

public class MoSquadPlayerSwitcher : MonoBehaviour
{
    #region Fields
    /// <summary>
    /// Applied to the row's local position at start: 20 units in x and -200 in z while it is being
    /// dragged.
    /// </summary>
    Vector3 _SelectOffset = new Vector3(20.0f, 0.0f, -200.0f);
    /// <summary>
    /// Local position before the lift; this row tweens back to it on cancel, and the other row
    /// tweens to it on a swap.
    /// </summary>
    Vector3 _BeginLocalPosition = Vector3.zero;

    public Action<long, long> SwitchPositionDelegate;
    public Func<long, long, bool> PreSwitchPositionDelegate;    

    Transform _Parent;   //It used when ends drag.
    MoSquadPlayer _SelectedPlayer;
    MoSquadPlayer _UnderlyingPlayer;
    /// <summary>
    /// Given _HandleUnderlyingPlayer as its action; started only while a drag step is scrolling the
    /// panel, and stopped otherwise and on release.
    /// </summary>
    MonoAgentlet _PanelCheckAgent;
    TouchTracker _TouchTracker;
    bool _doDestroy = false;
    bool _doSwitch = false;
    /// <summary>
    /// Slot 0 tweens this row, slot 1 the other row; slot 1 stays null when the row just returns.
    /// </summary>
    UITweener[] _tweenS = new UITweener[2];
    #endregion

    #region Properties
    /// <summary>
    /// Looked up on every access, so this object must carry a UIDragPanelContents.
    /// </summary>
    UIDragPanelContents _DragPanelContents
    {
        get
        {
            return gameObject.GetComponent<UIDragPanelContents>();
        }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Runs inside AddComponent while the finger is still down, so the row lifts at once.
    /// </summary>
    void Awake()
    {
        _Initialize();

        _PanelCheckAgent = MonoAgentlet.Create(this);
        _PanelCheckAgent.Action = _HandleUnderlyingPlayer;
    }

    /// <summary>
    /// If the row is disabled mid-animation, _FireDestroyIf snaps the tweens to their end and
    /// cleans up early; before release _doDestroy is false and nothing happens.
    /// </summary>
    void OnDisable()
    {
        Debug.Log("hi");
        _FireDestroyIf();
    }

    void OnDrag(Vector2 _delta)
    {
        Vector3 _touchPosition = _TouchPosition;
        TouchTracker.LocationResult result = _TouchTracker.CalculatePlayerLocation(_touchPosition);
        // A non-zero offset means the row is pushed past the panel edge. Each drag event then
        // scrolls by 0.1 against that direction, and the agent keeps rechecking the target row
        // while contents move.
        if (result.NomalizedOffsetY != 0)
        {
            _TouchTracker.DraggablePanel.Scroll(-result.NomalizedOffsetY * 0.1f);
            _PanelCheckAgent.Start();
        }
        else
        {
            _PanelCheckAgent.Stop();
        }
        transform.position = result.WorldPosition;

        _HandleUnderlyingPlayer(_touchPosition);
    }

    void OnPress(bool _isDown)
    {
        // The press that started the hold happened before this component existed, so only the
        // release matters.
        if (_isDown) {
            return;
        }

        _Terminate();
    }

    void _Initialize()
    {
        #region Change hierarchy for refined rendering.
        gameObject.AddComponent<UIPanel>();
        NGUITools.MarkParentAsChanged(gameObject);
        #endregion

        // Stops this row from scrolling the panel while it is dragged; _FireDestroyIf turns it
        // back on.
        _DragPanelContents.enabled = false;

        _BeginLocalPosition = transform.localPosition;

        _SelectedPlayer = gameObject.GetComponent<MoSquadPlayer>();

        Vector3 localPosition = transform.localPosition + _SelectOffset;
        transform.localPosition = localPosition;

        _Parent = transform.parent;

        // As a child of the panel's parent, the row no longer moves with the panel's scrolled
        // contents.
        transform.parent = _DragPanelContents.draggablePanel.transform.parent;

        // Must follow the reparenting, because Begin measures bounds and the grab offset from the
        // row's current transform.
        _TouchTracker.PlayerXform = transform;
        _TouchTracker.DraggablePanel = _DragPanelContents.draggablePanel;
        _TouchTracker.Begin(_TouchPosition);
        _TouchTracker.DraggablePanel.mPressed = false;

        MonoSingleton<SoundManager>.UniqueInstance.PlayEffect(Sound.E_AUDIOCLIP_TYPE.UI_Formation_Click, false);
    }

    void _Terminate()
    {
        if (_UnderlyingPlayer != null) {
            _UnderlyingPlayer.IsHilightOn = false;
        }

        // The parent is restored before the tweens start, so their local-position targets are in
        // the original parent's space.
        transform.parent = _Parent;
        _PanelCheckAgent.Stop();
        _SwitchPlayer();
    }

    /// <summary>
    /// Casts along +z from the touch point at this row's depth, ignoring this row's own collider.
    /// The highlight changes only when the hit row differs. A miss, or a collider without
    /// MoSquadPlayer, clears the target.
    /// </summary>
    void _HandleUnderlyingPlayer(Vector2 _position)
    {
        #region Ray cast.
        RaycastHit hit;
        Vector3 origin = new Vector3(_position.x, _position.y, transform.position.z);
        bool isHit = Physics.Raycast(origin, Vector3.forward, out hit);

        if (isHit && hit.collider != _SelectedPlayer.collider) {
            MoSquadPlayer underlyingPlayer = hit.collider.GetComponent<MoSquadPlayer>();
            if (underlyingPlayer != _UnderlyingPlayer) {
                if (_UnderlyingPlayer != null) {
                    _UnderlyingPlayer.IsHilightOn = false;
                }
                if (underlyingPlayer != null) {
                    underlyingPlayer.IsHilightOn = true;
                }

                _UnderlyingPlayer = underlyingPlayer;
            }
        }
        else if (_UnderlyingPlayer != null) {
            _UnderlyingPlayer.IsHilightOn = false;

            _UnderlyingPlayer = null;
        }
        #endregion
    }

    void _HandleUnderlyingPlayer()
    {
        _HandleUnderlyingPlayer(_TouchPosition);
    }

    void _SwitchPlayer()
    {
        // Substitationing player.
        bool changeable = _UnderlyingPlayer != null;
        if (changeable == true && PreSwitchPositionDelegate != null) {
            changeable = PreSwitchPositionDelegate(_SelectedPlayer.PlayerSerial, _UnderlyingPlayer.PlayerSerial);
        }

        if (changeable == true) {
            StartCoroutine("_substitationPlayerAnimation");
        } else {
            StartCoroutine("_resetPlayerAnimation");
        }

        MonoSingleton<SoundManager>.UniqueInstance.PlayEffect(Sound.E_AUDIOCLIP_TYPE.UI_Formation_Move, false);
    }

    void _FireDestroyIf()
    {
        // _doDestroy is cleared first, so the cleanup runs once even if both the coroutine and
        // OnDisable reach it.
        if (_doDestroy == false) {
            return;
        }

        _doDestroy = false;

        UITweener tweener = null;
        for (int i = 0; i < _tweenS.Length; ++i) {
            tweener = _tweenS[i];
            _tweenS[i] = null;
            if (tweener != null) {
                // Jumps each tween to its end before removal, so the rows rest at their targets.
                tweener.Sample(1.0f, true);
                Destroy(tweener);
            }
        }

        #region Restore hierarchy.
        Destroy(gameObject.GetComponent<UIPanel>());
        NGUITools.MarkParentAsChanged(gameObject);
        #endregion

        _DragPanelContents.enabled = true;

        // The swap is reported only after the hierarchy and drag contents are restored.
        if (_doSwitch == true && SwitchPositionDelegate != null) {
            SwitchPositionDelegate(_SelectedPlayer.PlayerSerial, _UnderlyingPlayer.PlayerSerial);
        }
        _doSwitch = false;

        Debug.Log("hi");
        // Removes only this component; the row and its MoSquadPlayer stay.
        Destroy(this);
    }

    IEnumerator _substitationPlayerAnimation()
    {
        Transform underlyingPlayerXform = _UnderlyingPlayer.transform;
        _tweenS[0] = TweenPosition.Begin(gameObject, 0.2f, underlyingPlayerXform.localPosition);
        _tweenS[1] = TweenPosition.Begin(underlyingPlayerXform.gameObject, 0.2f, _BeginLocalPosition);

        _doDestroy = _doSwitch = true;

        yield return new WaitForSeconds(0.2f);

        _FireDestroyIf();
    }

    IEnumerator _resetPlayerAnimation()
    {
        _tweenS[0] = TweenPosition.Begin(gameObject, 0.2f, _BeginLocalPosition);
        _tweenS[1] = null;

        _doDestroy = true;
        _doSwitch = false;

        yield return new WaitForSeconds(0.2f);

        _FireDestroyIf();
    }

    void OnEndAnimation(bool doSwitch, params UITweener[] _tweenS)
    {
        Destroy(gameObject.GetComponent<UIPanel>());
        NGUITools.MarkParentAsChanged(gameObject);

        _DragPanelContents.enabled = true;

        Destroy(this);
    }
    #endregion
    #region Static
    static Vector3 _TouchPosition
    {
        get
        {
            Vector3 mouseTouchPosition = Input.mousePosition;
            return UICamera.currentCamera.ScreenToWorldPoint(mouseTouchPosition);
        }
    }
    #endregion

    #region TouchTracker
    struct TouchTracker
    {
        #region Fields
        public Transform PlayerXform;
        public UIDraggablePanel DraggablePanel;
        float    _PlayerLocalBottom;
        float    _PlayerLocalTop;
        Vector2  _TouchToOrigin;
        #endregion

        /// <summary>
        /// Records the row's top and bottom relative to itself and the offset from touch to row
        /// origin, so the row keeps its grab point while it follows the touch.
        /// </summary>
        public void Begin(Vector3 _TouchPosition)
        {
            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(PlayerXform);
            _PlayerLocalTop = bounds.max.y;
            _PlayerLocalBottom = bounds.min.y;

            _TouchToOrigin = PlayerXform.position - _TouchPosition;
        }

        /// <summary>
        /// Places the row at touch plus grab offset, keeping the row's z. It then asks the panel
        /// how far the row's top-to-bottom span must move to stay inside. Any y correction is
        /// reduced to +1 or -1 and the row is clamped to the corrected spot; no correction yields 0
        /// and the unclamped position.
        /// </summary>
        public LocationResult CalculatePlayerLocation(Vector3 _touchPosition)
        {
            #region Calculate WorldPosition
            LocationResult result = new LocationResult();
            Vector3 localPosition = _touchPosition + (Vector3)_TouchToOrigin;
            localPosition.z = PlayerXform.position.z;
            result.WorldPosition = localPosition;

            result.NomalizedOffsetY = 0;
            #endregion
            #region Check scroll view constraint and calculate SpringPanel instead.
            Transform panelTransform = DraggablePanel.transform;
            Vector3 transformedPosition = panelTransform.InverseTransformPoint(localPosition);
            Vector2 constraint0 = new Vector2(transformedPosition.x, transformedPosition.y + _PlayerLocalBottom);
            Vector2 constraint1 = new Vector2(transformedPosition.x, transformedPosition.y + _PlayerLocalTop);
            Vector3 offset = DraggablePanel.panel.CalculateConstrainOffset(constraint0, constraint1);

            offset.x = offset.z = 0.0f;

            result.NomalizedOffsetY = offset.y > float.Epsilon ? 1 : (offset.y < -float.Epsilon ? -1 : 0);
            if (result.NomalizedOffsetY != 0) {
                result.WorldPosition = DraggablePanel.transform.TransformPoint(transformedPosition + offset);
            }
            #endregion

            return result;
        }

        #region LocationResult
        public struct LocationResult
        {
            public int NomalizedOffsetY;
            public Vector3 WorldPosition;
        }
        #endregion
    }

    #endregion
}
