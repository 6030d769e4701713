/*
 * Places player pieces on a board widget. Pieces are children of PlayerParent_, which sits at
 * FieldCenter moved by PlayerToFieldZ in z. Each piece's local position comes from a normalized
 * field position scaled by FieldSize. Reset clears the pieces, can refit FieldCenter and FieldSize
 * to the board's bounds, and moves the parent; board clicks go to OnBoardClick.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

[Serializable]
public class MoFieldBoard : MonoBehaviour
{
    public Action OnBoardClick;

    [SerializeField]
    protected GameObject Board;
    [SerializeField]
    protected GameObject PlayerPrefab;

    [SerializeField]
    protected Transform PlayerParent_;
    public Transform PieceParent
    {
        get { return PlayerParent_; }
    }

    public bool DoFitFieldToBoard = true;
    public Vector3 FieldCenter = Vector2.zero;
    public Vector2 FieldSize = Vector2.zero;
    public float PlayerToFieldZ = -10.0f;

    void Awake()
    {
        UIEventListener listener = Board.GetComponent<UIEventListener>();
        // A listener is added when the board lacks one, so clicks reach _OnBoardClick.
        if (listener == null) listener = Board.AddComponent<UIEventListener>();
        listener.onClick = _OnBoardClick;

        PlayerParent_.localPosition = new Vector3(
            FieldCenter.x,
            FieldCenter.y,
            FieldCenter.z + PlayerToFieldZ);
    }

    public void Reset()
    {
        RemovePlayerS();
        
        if (DoFitFieldToBoard)
        {
            FitFieldToBoard();
        }

        PlayerParent_.localPosition = new Vector3(
            FieldCenter.x,
            FieldCenter.y,
            FieldCenter.z + PlayerToFieldZ);
    }

    public GameObject PlacePlayer(Position _pos)
    {
        // Positions outside the starting slots give null and create nothing.
        if (_pos < Position.GK || _pos >= Position.STARTING_END)
        {
            return null;
        }

        GameObject player = GameObject.Instantiate(PlayerPrefab) as GameObject;        
        player.name = _pos.ToString();
        
        PlacePlayer(_pos, player);
        
        return player;
    }

    public void PlacePlayer(Position _pos, GameObject _player, bool _isAnimation = false, Action<GameObject> _onFinished = null)
    {
        var go = _player.transform;

        Vector3 preScale = go.localScale;
        Quaternion preRotate = go.localRotation;
        
        if ( go.parent != PlayerParent_ )
            go.parent = PlayerParent_;

        go.localScale = preScale;
        go.localRotation = preRotate;

        if (_isAnimation)
        {
            TweenPosition tweenPosition = TweenPosition.Begin(go.gameObject, 0.2f, GetPlayerPosition(_pos));

            if (_onFinished != null)
            {
                tweenPosition.onFinished = (tween) =>
                {
                    _onFinished(tween.gameObject);
                };
            }
            else
            {
                // Clears any callback left on the tween from an earlier move when this one has
                // none.
                tweenPosition.onFinished = null;
            }
        }
        else
        {
            go.localPosition = GetPlayerPosition(_pos);
        }
    }

    public Vector3 GetPlayerPosition(Position _pos)
    {
        Dictionary<Position, FieldPositionData> dict = PlayerFieldPosition.dictFieldPosition;
        // A position with no entry in the dictionary throws.
        FieldPositionData data = dict[_pos];

        Vector2 fieldPos = PlayerFieldPosition.NormalizeFieldPos(data.PositionVec);
        fieldPos.x *= FieldSize.x;
        // Normalized (0.5, -0.25) with FieldSize (400, 600) gives (200, -150). z is 0, so the z
        // offset comes from the parent.
        fieldPos.y *= FieldSize.y;

        return fieldPos;
    }

    void RemovePlayerS()
    {
        while (PlayerParent_.childCount > 0)
        {
            // Each child is unparented before its deferred destruction, so childCount falls and
            // the loop ends.
            Transform t = PlayerParent_.GetChild(0);
            t.parent = null;

            GameObject.DestroyObject(t.gameObject);
        }
    }

    void FitFieldToBoard()
    {
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(transform, Board.transform);

        Vector3 center = bounds.center;
        // Only x and y of the size are kept, and z is taken from the bounds' minimum rather than
        // its center.
        FieldSize = bounds.size;

        FieldCenter.x = center.x;
        FieldCenter.y = center.y;
        FieldCenter.z = bounds.min.z;            
    }

    void _OnBoardClick(GameObject _go)
    {
        // With no handler, a click does nothing.
        if (OnBoardClick != null)
        {
            OnBoardClick();
            return;
        }
    }
}
