/*
 * Draws one starting position on the autosub board. Reset shows the position's own large icon with
 * the player area hidden. SetPlayerInfo then overlays the chosen substitute's shortened surname,
 * preferred-position icon and jersey number. A click is passed to ClickDelegate, so the owning
 * view decides what selection means.
 */
using UnityEngine;
using System;




public class MoAutosubPlayerPiece : MonoBehaviour {


    /// <summary>
    /// Assigned by the owner; OnClick does nothing while this is null.
    /// </summary>
    public Action<MoAutosubPlayerPiece> ClickDelegate;

    [SerializeField]
    private GameObject _PlayerInfoParent;

    [SerializeField]
    private UISprite _PositionMarker;

    [SerializeField]
    private UILabel _NameLabel;

    [SerializeField]
    private UILabel _PositionLabel;

    [SerializeField]
    private GameObject _Hilight;

    public Position Position {
        get;
        internal set;
    }
    // 포지션은 최초 망에서 정해지는것이 아니기 때문에
    // Reset으로 최초 데이터를 도배하도록 한다.

    public bool IsHilight
    {
        get {
            return _Hilight.activeSelf;
        }
        set {
            _Hilight.SetActive(value);
        }
    }

    public bool VisiblePlayerInfo
    {
        get {
            return _PlayerInfoParent.activeSelf;
        }
        set {
            _PlayerInfoParent.SetActive(value);
        }
    }

    /// <summary>
    /// Also renames the GameObject after the position and clears the jersey label, so a piece
    /// reused for another player shows no stale number.
    /// </summary>
    public void Reset(Position _pos)
    {
        // Show default information
        name = _pos.ToString();
        Position = _pos;
        _PositionMarker.spriteName = SpriteNameMap.PieceIconLarge(Position);
        _PositionLabel.text = string.Empty;

        IsHilight = false;
        VisiblePlayerInfo = false;
    }

    public void SetPlayerInfo(PlayerInfo _info)
    {
        // Fill information
        Util.ShortenLabelText(_NameLabel, _info.caConstAttr.sLastName, "...");
        Position prefer = _info.GetPreferPosition();
        _PositionMarker.spriteName = SpriteNameMap.PieceIconLarge(prefer);
        _PositionLabel.text = _info.nJerseyNumber.ToString();
        VisiblePlayerInfo = true;
    }

    private void OnClick() {
        if(null != ClickDelegate)
            ClickDelegate(this);
    }
}
