/*
 * Moves one shared player table under the content of whichever tab is checked, and asks the table
 * to show that tab's header columns. Refresh hands the team's player list to the table, shows a
 * loading effect and replays the checked tab's handler. That handler rebuilds the table over
 * several frames and removes the loading effect when done.
 */
using System.Collections;
using UnityEngine;

public class MoPlayerTableTab : MonoBehaviour
{
    [SerializeField]
    protected MoPlayerTable _PlayerTable;
    [SerializeField]
    protected MoTabContent[] _TabContentS;

    /// <summary>
    /// Each tab shows header columns 0–2 plus its own half-open range. Tab 2, for example, shows
    /// columns 0–2 and 17–24, eleven headers in all. Tab indices index this array, so at most six
    /// tabs are supported.
    /// </summary>
    public static readonly int[][,] _VisibleColumnS = new int[][,]
    {
        new int[,]{{0, 3}, {3, 10}},
        new int[,]{{0, 3}, {10, 17}},
        new int[,]{{0, 3}, {17, 25}},
        new int[,]{{0, 3}, {25, 33}},
        new int[,]{{0, 3}, {33, 41}},
        new int[,]{{0, 3}, {41, 45}}
    };

    protected void Awake()
    {
        for (int i = 0; i < _TabContentS.Length; ++i)
        {
            // Copies the loop variable so that each lambda captures its own tab index.
            int index = i;
            _TabContentS[index].postChecked =
                new MoTabCtrl.DelegateCheck(() =>
                {
                    StartCoroutine(OnPostCheckContent(index));
                });
        }
    }

    protected IEnumerator OnPostCheckContent(int _index)
    {
        // The table is deactivated before being reparented under a different tab, then reactivated
        // one frame later.
        if (_TabContentS[_index].transform != _PlayerTable.transform.parent)
        {
            Util.SetSafeActive(_PlayerTable.gameObject, false);
            Util.AddChildWithLocality(_TabContentS[_index].transform, _PlayerTable.transform);
        }
        yield return null;
        Util.SetSafeActive(_PlayerTable.gameObject, true);
        yield return null;

        _PlayerTable.ReShowColumnS(_VisibleColumnS[_index], _index);

        // 코루틴에 따른 로딩 이펙트 처리
        Util.DeleteLoadingEffect();
    }

    public void Refresh()
    {
        UserManager uMan = Singleton<UserManager>.UniqueInstance;
        TeamInfo teamInfo = uMan.TeamInfo;
        Util.LoadingEffect(0.0f);

        // Build only marks the list for a lazy rebuild; the rows are made by the checked tab's
        // handler below.
        _PlayerTable.Build(teamInfo.m_lPlayerList);
        Util.SetSafeActive(_PlayerTable.gameObject, false);

        for (int i = 0; i < _TabContentS.Length; ++i)
        {
            if(_TabContentS[i].tabCtrl.isChecked)
            {
                _TabContentS[i].postChecked();
                break;
            }
        }
    }
}
