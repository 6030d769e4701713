/*
 * Shows a team's players as stacked rows under column headers that change with the selected tab.
 * Build only stores the list. The rows are made when ReShowColumnS runs: it rebuilds them through
 * a PlayerPool that reuses or instantiates row objects, and names each row so that Layoutor's name
 * sort puts it in place. Over the next frames it lays out rows and separators by height and
 * rebuilds the header columns. Separators move between the layout root and a hidden root,
 * depending on which positions are present. A position switch on a row calls the owner, lays the
 * table out again and may show a role penalty tooltip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoPlayerTable : LocalStringTableAdapter
{
    #region inspectors

    [SerializeField]
    GameObject _PlayerPrefab;
    [SerializeField]
    GameObject _PlayerLayout;
    [SerializeField]
    GameObject _HeaderPrefab;
    [SerializeField]
    HorizontalLayout _HeaderLayout;
    /// <summary>
    /// Awake reads up to three entries: entries 0 and 1 get the "#1" separator suffix and entry 2
    /// the "#2" extended suffix. _EnableSperatorS indexes 0 and 1 directly, so at least two entries
    /// are needed before any build.
    /// </summary>
    [SerializeField]
    GameObject[] _PlayerSeparatorS;
    [SerializeField]
    MoDragItemClipper _PlayerClipper;
    [SerializeField]
    GameObject _DisabledSeparatorRoot;
    [SerializeField]
    Transform _PlayerCacheRoot;
    [SerializeField]
    UIScrollBar _ScrollBar;

    #endregion

    #region fields and properties

    private PlayerPool _PlayerPool = new PlayerPool();
    /// <summary>
    /// Gives the x scale of header column j. It has 45 entries, so column indices passed to
    /// _ReshowHeaderColumnS must stay within 0–44; the last range in MoPlayerTableTab ends at 45,
    /// exclusive.
    /// </summary>
    private static readonly int[] headerColumnWidth = new int[] { 101, 51, 206, 92,  62,  88,  71,         94, 123, 190, 92,  92,  92, 92, 92, 92, 168, 188, 73, 73, 73, 73, 73, 73, 94, 188, 73, 73, 73, 73, 73, 73, 94, 188, 73, 73, 73, 73, 73, 73,       94, 126, 138,    138, 318 };

    public Transform PlayersParent { get { return _PlayerLayout.transform; } }
    /// <summary>
    /// Counts every child of the layout root, separators moved there included, not only player
    /// rows.
    /// </summary>
    public bool Empty { get { return PlayersParent.childCount == 0; } }
    private Layoutor _Layoutor = new Layoutor();
    private MoExtendPlayerSlotItem _ExtendedSlotSeprator;
    private ResizableTooltip _rolePenaltyTooltip;
    #endregion

    #region delegates
    /// <summary>
    /// _AddPlayer copies these onto each row when the row is built, so a later assignment reaches
    /// only rows built afterwards. OnSwitchPosition is the exception: its wrapper reads the field
    /// when it is invoked.
    /// </summary>
    public Action<long> OnPositionClick;
    public Action<long, long> OnSwitchPosition;
    public Func<long, long, bool> OnPreSwitchPosition;
    public Action<long> OnNameClick;
    public Action<MoSquadPlayer, PlayerInfo> OnPostSetPlayerInfo;
    #endregion
    #region Unity messages

    void Awake()
    {
        _CheckTemporaryRoot();
        // The suffixes let Layoutor._FindBound choose a bound from the last character of each
        // child's name: separators 0 and 1 use the separator height, and separator 2 uses the
        // extended height.
        if (_PlayerSeparatorS.Length >= 1 && _PlayerSeparatorS[0] != null)
            _Layoutor.separator.FixNameIf(_PlayerSeparatorS[0]);
        if (_PlayerSeparatorS.Length >= 2 && _PlayerSeparatorS[1] != null)
            _Layoutor.separator.FixNameIf(_PlayerSeparatorS[1]);
        if (_PlayerSeparatorS.Length >= 3 && _PlayerSeparatorS[2] != null)
        {
            _ExtendedSlotSeprator = _PlayerSeparatorS[2].GetComponent<MoExtendPlayerSlotItem>();
            _Layoutor.extended.FixNameIf(_PlayerSeparatorS[2]);
        }

        if (_PlayerClipper == null)
            _PlayerClipper = _PlayerLayout.GetComponent<MoDragItemClipper>();
        // Popped rows are placed under the layout root, and rows left over after a build are
        // parked under the cache root.
        _PlayerPool.activeRoot = _PlayerLayout.transform;
        _PlayerPool.inactiveRoot = _PlayerCacheRoot;
        _PlayerPool.prefab = _PlayerPrefab;

        // The tooltip is created once, placed beside the layout root with its local transform
        // reset. _ShowRolePenalty later anchors it at a row's localPosition plus an offset.
        if (_rolePenaltyTooltip == null)
        {
            _rolePenaltyTooltip = ResizableTooltip.Create("rolePenaltyTooltip");
            Transform tooltipXform = _rolePenaltyTooltip.transform;

            tooltipXform.parent = _PlayerLayout.transform.parent;
            tooltipXform.ResetLocal();

            _rolePenaltyTooltip.leftBoundary = 10.0f;
            _rolePenaltyTooltip.rightBoundary = float.PositiveInfinity;
            _rolePenaltyTooltip.Text.lineWidth = 800;
            _rolePenaltyTooltip.textBorder = new Vector2(20.0f, 20.0f);
        }

        // Any scroll change hides a visible role penalty tooltip through _OnScrollBarChange.
        if (_ScrollBar != null)
            _ScrollBar.onChange = _OnScrollBarChange;
    }

    void _OnScrollBarChange(UIScrollBar scrollbar)
    {
        if (_rolePenaltyTooltip != null && _rolePenaltyTooltip.gameObject.activeSelf)
            _rolePenaltyTooltip.Hide();
    }

    /// <summary>
    /// Makes sure both helper roots exist as siblings of the layout root; it runs in Awake and
    /// again before each rebuild. The separator root is forced inactive so parked separators stay
    /// hidden, while the cache root is forced active even when it was just created inactive.
    /// </summary>
    void _CheckTemporaryRoot()
    {
        Transform parentXform = _PlayerLayout.transform.parent;
        if (_DisabledSeparatorRoot == null)
        {
            GameObject obj = new GameObject("DisabledSepartorRoot");

            obj.transform.parent = parentXform;
            obj.SetActive(false);

            _DisabledSeparatorRoot = obj;
        }

        _DisabledSeparatorRoot.gameObject.SetActive(false);

        if (_PlayerCacheRoot == null)
        {
            GameObject obj = new GameObject("PlayerCacheRoot");

            obj.transform.parent = parentXform;
            obj.SetActive(false);

            _PlayerCacheRoot = obj.transform;
        }

        _PlayerCacheRoot.gameObject.SetActive(true);
    }
    #endregion
    #region MoSquad related methods
    /// <summary>
    /// Build only records the list and marks it dirty; no row changes until _LazyBuild runs from
    /// ReShowColumnS.
    /// </summary>
    List<PlayerInfo> playerList;
    bool playerListOutOfDate;
    public void Build(List<PlayerInfo> _playerList)
    {
        playerList = _playerList;
        playerListOutOfDate = true;
    }
    /// <summary>
    /// Returns true only when it actually rebuilt. It returns false when Build has not supplied a
    /// list or that list is already built, so repeated tab switches reuse the existing rows.
    /// </summary>
    private bool _LazyBuild()
    {
        if (playerList == null || !playerListOutOfDate)
            return false;

        List<PlayerInfo> _playerList = this.playerList;
        playerListOutOfDate = false;

        _CheckTemporaryRoot();

        // The list is sorted before rows are made, but on-screen order is still decided by
        // Layoutor.Run sorting the row names.
        _playerList.SortPlayers();

        bool hasFirstTeam = false;
        bool hasReserve = false;

        // Afterwards the pool holds at most Count reusable rows and current is empty, so each
        // _AddPlayer pop either reuses a row or instantiates the prefab.
        _PlayerPool.ClearAndReserve(playerList.Count);

        for (int i = 0; i < _playerList.Count; i++)
        {
            PlayerInfo _info = _playerList[i];

            _AddPlayer(_info);
            int position = (int)_info.Position;
            // Positions 0–31 set hasFirstTeam, exactly 33 sets hasReserve, and 32 or anything else
            // sets neither. For example, positions {5, 33} show both separators, while {40} shows
            // neither.
            if (0 <= position && position < 24 || 24 <= position && position < 32)
                hasFirstTeam = true;
            else if (33 <= position && position < 34)
                hasReserve = true;
        }

        _EnableSperatorS(hasFirstTeam, hasReserve);

        // Pooled rows that were not popped are reset, parked under the cache root and deactivated.
        _PlayerPool.HidePlayerOnPool();

        return true;
    }

    /// <summary>
    /// Separator 0 follows hasFirstTeam and separator 1 follows hasReserve. Separator 2 appears
    /// only if the extended slot leaves its own object active after Refresh.
    /// </summary>
    private void _EnableSperatorS(bool hasFirstTeam, bool hasReserve)
    {
        _EnableSeprator(_PlayerSeparatorS[0], hasFirstTeam);
        _EnableSeprator(_PlayerSeparatorS[1], hasReserve);
        if (_ExtendedSlotSeprator != null)
        {
            _ExtendedSlotSeprator.Refresh();
            _EnableSeprator(_PlayerSeparatorS[2], _ExtendedSlotSeprator.gameObject.activeSelf);
        }
    }

    /// <summary>
    /// Moving a separator out of the layout root, rather than only deactivating it, matters because
    /// Layoutor.Run gives height to every child of that root, inactive ones included.
    /// </summary>
    void _EnableSeprator(GameObject separator, bool enable)
    {
        if (enable)
        {
            Util.AddChildWithLocality(_PlayerLayout.transform, separator.transform);
            separator.SetActive(true);
        }
        else
        {
            Util.AddChildWithLocality(_DisabledSeparatorRoot.transform, separator.transform);
            separator.SetActive(false);
        }
    }

    /// <summary>
    /// Updates every matching row, then lays the table out once for the whole batch.
    /// </summary>
    public void UpdatePosition(params PlayerInfo[] _playerInfoS)
    {
        for (int i = 0; i < _playerInfoS.Length; ++i)
            _UpdatePosition(_playerInfoS[i]);
        Reposition();
    }

    /// <summary>
    /// Affects only the first row with that serial; a serial with no row does nothing.
    /// </summary>
    public void CheckPosition(long _playerSerial, bool _isCheck)
    {
        Transform parentXform = _PlayerLayout.transform;
        for (int i = 0; i < parentXform.childCount; ++i)
        {
            MoSquadPlayer _player = parentXform.GetChild(i).GetComponent<MoSquadPlayer>();
            if (_player != null && _player.PlayerSerial == _playerSerial)
            {
                _player.CheckPosition(_isCheck);
                break;
            }
        }
    }

    void _UpdatePosition(PlayerInfo _playerInfo)
    {
        Transform parentXform = _PlayerLayout.transform;
        for (int i = 0; i < parentXform.childCount; ++i)
        {
            MoSquadPlayer _player = parentXform.GetChild(i).GetComponent<MoSquadPlayer>();
            if (_player != null && _player.PlayerSerial == _playerInfo.nPlayerSrl)
            {
                _player.UpdatePosition(_playerInfo.Position, _playerInfo.GetPreferPosition());
                // The name encodes the position, and Layoutor sorts by name. Without the rename,
                // the row would keep its old slot after Reposition.
                _player.gameObject.name = _Layoutor.GetSquadPlayerName(_playerInfo);
                break;
            }
        }
    }

    void _ClearPlayerS()
    {
        Transform _xform = _PlayerLayout.transform;

        for (int i = 0; i < _PlayerSeparatorS.Length; i++)
            _PlayerSeparatorS[i].transform.parent = null;
        while (_xform.childCount > 0)
        {
            Transform child = _xform.GetChild(0);
            MoSquadPlayer player = child.GetComponent<MoSquadPlayer>();
            player.Reset();
            Util.AddChildWithLocality(_PlayerCacheRoot, child);
            player.gameObject.SetActive(false);
        }
        for (int i = 0; i < _PlayerSeparatorS.Length; i++)
            _PlayerSeparatorS[i].transform.parent = _xform;
    }

    /// <summary>
    /// The clipper stays disabled while Run moves the rows, and _PostReposition re-enables it one
    /// frame later.
    /// </summary>
    public void Reposition()
    {
        if (_PlayerClipper != null)
            _PlayerClipper.enabled = false;

        _Layoutor.Run(_PlayerLayout.transform);

        StartCoroutine(_PostReposition());
    }

    IEnumerator _PostReposition()
    {
        yield return null;

        if (_PlayerClipper != null)
        {
            // first and last are the lowest and highest names found by the latest Run; they are
            // forced active before being placed on the clipper's ignore list.
            _Layoutor.first.gameObject.SetActive(true);
            _Layoutor.last.gameObject.SetActive(true);
            _PlayerClipper.ignoreList.Clear();
            _PlayerClipper.ignoreList.Add(_Layoutor.first);
            _PlayerClipper.ignoreList.Add(_Layoutor.last);
            _PlayerClipper.enabled = true;
        }
    }

    public VerticalLayout LayoutImpl()
    {
        return _PlayerLayout.GetComponent<VerticalLayout>();
    }

    /// <summary>
    /// Entry point per tab. Each row of _rangeS is a half-open header column range [start, end),
    /// and _index is passed to every current row's SyncPlayerInfo.
    /// </summary>
    public void ReShowColumnS(int[,] _rangeS, int _index)
    {
        StartCoroutine(_AsyncReShowColumnS(_rangeS, _index));
    }

    /// <summary>
    /// Spreads the work over frames: a lazy build, header hidden and rows synced in the first
    /// frame, then a layout pass if rows changed, then the header shown and rebuilt.
    /// </summary>
    IEnumerator _AsyncReShowColumnS(int[,] _rangeS, int _index)
    {
        bool isBuilt = _LazyBuild();

        _HeaderLayout.gameObject.SetActive(false);
        _SyncPlayerColumns(_index);

        yield return null;

        // Layout runs here only after a rebuild, the one case where rows were added or removed.
        // UpdatePosition and the switch handler run their own Reposition.
        if (isBuilt)
            Reposition();

        yield return null;

        _HeaderLayout.gameObject.SetActive(true);
        _ReshowHeaderColumnS(_rangeS);
        yield return null;
    }

    void _AddPlayer(PlayerInfo _playerInfo)
    {
        // Pop takes a reused or new row that is already parented under the layout root and
        // recorded in the pool's current list.
        MoSquadPlayer player = _PlayerPool.Pop();
        GameObject playerGo = player.gameObject;
        if (playerGo.activeSelf) playerGo.SetActive(false);
        playerGo.name = _Layoutor.GetSquadPlayerName(_playerInfo);

        player.OnPostSetPlayerInfo = OnPostSetPlayerInfo;
        player.OnPositionClick = OnPositionClick;
        player.OnPreSwitchPosition = OnPreSwitchPosition;
        player.OnNameClick = OnNameClick;
        // The wrapper is made only when a callback is set at build time. After calling the owner,
        // it lays out the table and shows the role penalty tooltip for the moved player's serial,
        // _from.
        player.OnSwitchPosition = OnSwitchPosition == null ? null : (_from, _to) =>
        {
            if (OnSwitchPosition != null)
                OnSwitchPosition(_from, _to);
            Reposition();

            _ShowRolePenalty(_from);
        };
        player.SetPlayerInfo(_playerInfo);
    }

    /// <summary>
    /// The header count is the sum of the range lengths. For example, {{0,3},{3,10}} gives n = 3 +
    /// 7 = 10 headers; an n of 0 leaves the header untouched.
    /// </summary>
    void _ReshowHeaderColumnS(int[,] _rangeS)
    {
        int n = 0;
        for (int i = 0; i < _rangeS.GetLength(0); ++i)
            n += _rangeS[i, 1] - _rangeS[i, 0];

        if (n == 0)
            return;
        Transform currXform = _HeaderLayout.transform;
        // Header objects are created but never destroyed, so their number only grows; surplus
        // headers are deactivated below.
        while (currXform.childCount < n)
        {
            GameObject obj = UnityEngine.Object.Instantiate(_HeaderPrefab) as GameObject;
            Util.AddChildWithLocality(currXform, obj.transform);
        }

        int index = 0;
        for (int i = 0; i < _rangeS.GetLength(0); ++i)
        {
            for (int j = _rangeS[i, 0]; j < _rangeS[i, 1]; ++j)
            {
                // index is the display slot and j is the column index. In {{0,3},{10,17}}, column
                // 10 lands in slot 3 and its object is renamed "10".
                Header row = new Header(currXform, index);
                row.SetActive(true);
                row.name = string.Format("{0:00}", j);
                UILabel label = row.Label;
                label.text = LocalString(j);
                UISprite container = row.Background;
                Transform containerXform = container.transform;
                Vector3 localScale = containerXform.localScale;

                container.depth = index;
                container.spriteName = "column2";
                localScale.x = headerColumnWidth[j];
                containerXform.localScale = localScale;

                ++index;
            }
        }

        // Hides headers left over from a wider tab; for instance, 11 existing headers after a
        // 10-column tab leave slot 10 inactive.
        while (index < currXform.childCount)
        {
            new Header(currXform, index).SetActive(false);
            ++index;
        }

        // The first visible header gets column1 and slot n-1 gets column3, while the rest keep
        // column2 from the loop. With n = 1 the single header ends as column3.
        UISprite firstBackground = new Header(currXform, 0).Background;
        firstBackground.spriteName = "column1";
        UISprite lastBackground = new Header(currXform, n - 1).Background;
        lastBackground.spriteName = "column3";

        _HeaderLayout.Reposition();
    }

    /// <summary>
    /// Only rows popped during the latest build are in current, so parked rows are not synced.
    /// </summary>
    void _SyncPlayerColumns(int _index)
    {
        BetterList<MoSquadPlayer> current = _PlayerPool.current;
        for (int i = 0; i < current.size; ++i)
            current[i].SyncPlayerInfo(_index);
    }

    /// <summary>
    /// Finds the row by serial and returns early when the row is missing, its position is 24 or
    /// higher, or the penalty level is _0.
    /// </summary>
    void _ShowRolePenalty(long playerSrl)
    {
        MoSquadPlayer _squadPlayer = null;
        Transform parentXform = _PlayerLayout.transform;
        for (int i = 0; i < parentXform.childCount; ++i)
        {
            MoSquadPlayer _player = parentXform.GetChild(i).GetComponent<MoSquadPlayer>();
            if (_player != null && _player.PlayerSerial == playerSrl)
            {
                _squadPlayer = _player;
                break;
            }
        }

        if (_squadPlayer == null)
            return;

        PlayerInfo pi = _squadPlayer.PlayerInfo;
        if ((int)pi.Position >= 24)
            return;

        TFRolePenaltyLevel level = Singleton<TFPermanentData>.UniqueInstance.GetRolePenaltyLevel(pi.GetPreferPosition(), pi.Position);
        if (level == TFRolePenaltyLevel._0)
            return;

        Transform t = _squadPlayer.transform;
        // A row below world y 0 selects the floating variant with offset (50,-10,-50); otherwise
        // the offset is (50,-66,-50), applied to the row's local position.
        bool down = t.position.y < 0;
        Vector3 localPos = t.localPosition;
        localPos += down ? new Vector3(50, -10, -50) : new Vector3(50, -66, -50);

        _rolePenaltyTooltip.IsFloating(down).Anchor(localPos).ShowWithStringId(10308);
    }

    static int _SortByNameAsDesc(Transform a, Transform b)
    {
        return string.Compare(b.name, a.name);
    }
    #endregion

    #region Instantiable classes
    /// <summary>
    /// Wraps one header child by transform. Background and Label look up their named children again
    /// on every access.
    /// </summary>
    struct Header
    {
        Transform _Xform;

        public Header(Transform _xform)
        {
            _Xform = _xform;
        }

        public Header(Transform _parent, int _index)
        {
            _Xform = _parent.GetChild(_index);
        }

        public UISprite Background { get { return _Xform.FindChild("_Background").GetComponent<UISprite>(); } }
        public UILabel Label { get { return _Xform.FindChild("Label").GetComponent<UILabel>(); } }

        public void SetActive(bool _value)
        {
            _Xform.gameObject.SetActive(_value);
        }

        public string name
        {
            get { return _Xform.gameObject.name; }
            set { _Xform.gameObject.name = value; }
        }
    }

    /// <summary>
    /// current holds the rows handed out by Pop since the last ClearAndReserve, and pool holds rows
    /// waiting to be reused.
    /// </summary>
    public class PlayerPool
    {
        public PlayerPool()
        {
            current = new BetterList<MoSquadPlayer>();
            pool = new BetterList<MoSquadPlayer>();
        }

        public BetterList<MoSquadPlayer> current { get; internal set; }
        public BetterList<MoSquadPlayer> pool { get; internal set; }

        public GameObject prefab;
        public Transform activeRoot;
        public Transform inactiveRoot;

        public void ClearAndReserve(int capacity)
        {
            // The swap makes pool the larger list so that more rows are kept. For example, current
            // 10 and pool 2 become pool 10 and current 2.
            if (current.size >= pool.size)
            {
                BetterList<MoSquadPlayer> temp = pool;
                pool = current;
                current = temp;
            }

            // Case 0: When pool already has needed count of slots
            if (pool.size >= capacity)
            {
                Resize(current, 0);
                Resize(pool, capacity);
                return;
            }

            // NOTE: pool.size must be less then 'capacity'
            int endIndex = current.size;
            // With pool 3, current 1 and capacity 12, endIndex stays 1 and pool grows to 4; Pop
            // will instantiate the other 8. With pool 3, current 3 and capacity 5, endIndex
            // becomes 2 and the last remaining row is destroyed.
            if (endIndex + pool.size > capacity)
                endIndex = capacity - pool.size;

            for (int i = 0; i < endIndex; ++i)
                pool.Add(current.Pop());

            Resize(current, 0);
        }

        /// <summary>
        /// A null from the pool means no reusable row is left, so a new row is cloned from prefab.
        /// A prefab lacking MoSquadPlayer yields null, and nothing is recorded in current.
        /// </summary>
        public MoSquadPlayer Pop()
        {
            MoSquadPlayer po = pool.Pop();

            if (po == null)
            {
                GameObject o = GameObject.Instantiate(prefab) as GameObject;
                po = (o == null) ? null : o.GetComponent<MoSquadPlayer>();
            }

            if (po == null)
                return null;

            Transform tr = po.transform;

            if (tr.parent != activeRoot)
                Util.AddChildWithLocality(activeRoot, tr);

            current.Add(po);
            return po;
        }

        /// <summary>
        /// Resets each leftover row, moves it off the layout root and deactivates it, so
        /// Layoutor.Run no longer positions it.
        /// </summary>
        public void HidePlayerOnPool()
        {
            for (int i = 0; i < pool.size; i++)
            {
                MoSquadPlayer item = pool[i];
                item.Reset();
                Transform itemXform = item.transform;
                if (itemXform.parent == activeRoot)
                    Util.AddChildWithLocality(inactiveRoot, item.transform);
                item.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Detaches each row before Destroy because Unity destroys objects at the end of the frame.
        /// Unparenting removes the row from the layout root's children immediately, so later
        /// childCount scans and Run skip it.
        /// </summary>
        static void Resize(BetterList<MoSquadPlayer> list, int _size)
        {
            while (list.size > _size)
            {
                MoSquadPlayer po = list.Pop();
                if (po != null)
                {
                    po.transform.parent = null;
                    UnityEngine.Object.Destroy(po.gameObject);
                }
            }
        }

    }

    public class Layoutor
    {
        public struct ItemBound
        {
            public ItemBound(string aPattern, float aX, float aY, float aHeight)
            {
                pattern = aPattern;
                bound = new Vector3(aX, aY, aHeight);
            }

            public string pattern;
            public Vector3 bound;

            public void FixNameIf(GameObject go)
            {
                if (!go.name.EndsWith(pattern)) go.name += pattern;
            }
        }

        /// <summary>
        /// bound.x is the row's x position, bound.y an offset added to the running y, and bound.z
        /// the height consumed below it.
        /// </summary>
        public ItemBound player = new ItemBound("#0", 4f, 0f, 80f);
        public ItemBound separator = new ItemBound("#1", 539f, -20f, 42f);
        public ItemBound extended = new ItemBound("#2", 539f, -58.5f, 116f);

        public Transform first { get; internal set; }
        public Transform last { get; internal set; }

        /// <summary>
        /// Children are sorted by name and stacked downward. For example, a player row followed by
        /// a "#1" separator puts the player at (4, 0) and the separator at (539, -100), since py
        /// goes 0 → -80 → -122.
        /// </summary>
        public void Run(Transform root)
        {
            List<Transform> list = new List<Transform>(root.childCount);
            for (int i = 0; i < root.childCount; ++i)
                list.Add(root.GetChild(i));
            list.Sort(UIGrid.SortByName);

            float py = 0.0f;
            Transform child = null;
            Vector3 bound = Vector3.zero;

            for (int i = 0; i < list.Count; ++i)
            {
                child = list[i];
                bound = _FindBound(child);

                child.localPosition = new Vector3(bound.x, py + bound.y, 0.0f);
                py -= bound.z;
            }

            if (list.Count == 0)
                first = last = null;
            else
            {
                first = list[0];
                last = list[list.Count - 1];
            }
        }

        /// <summary>
        /// For example, position 5 with serial 255 gives "0~05_ff#0", and position 33 gives a name
        /// starting with "1~33". The leading digit sorts positions below 33 first, and the
        /// two-digit pad keeps positions 0–99 in numeric order.
        /// </summary>
        public string GetSquadPlayerName(PlayerInfo _info)
        {
            Position position = _info.Position;
            bool starting = (int)position < 33;
            return string.Format("{0}~{1:00}_{2:x}{3}", (starting ? 0 : 1), (int)position, _info.nPlayerSrl, player.pattern);
        }

        /// <summary>
        /// Reads the last character as a digit. Any value outside 0–2 returns zero, which places
        /// the child at x 0 at the current y and lets it take no height.
        /// </summary>
        private Vector3 _FindBound(Transform xform)
        {
            string sname = xform.name;
            int pattern = sname[sname.Length - 1] - '0';
            if (pattern < 0 || pattern > 2) return Vector3.zero;

            return pattern == 0 ? player.bound
                : pattern == 1 ? separator.bound
                : extended.bound;
        }
    }
    #endregion
}
