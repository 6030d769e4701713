/*
 * Commits or discards edits to the user's TeamInfo, comparing working data against saved copies
 * part by part: formation, order and tendency. AsyncCommit starts one save per changed part and
 * counts them, and _OnOneSaveResponse calls the stored callback once the count returns to zero.
 */
using UnityEngine;
using System;

// TeamInfoSaveBar을 변경하려면 이것부터 수정하세요.
public class MoTeamInfoChanger
{
    public bool IsChanged { get { return !Singleton<UserManager>.UniqueInstance.TeamInfo.IsEqualTotalData(); } }

    public void AsyncCommit(Action _Response)
    {
        // The count restarts at zero; if no part differs, no save starts and _Response is never
        // called.
        _AwaintingSaveResponseCount = 0;

        TeamInfo _info = Singleton<UserManager>.UniqueInstance.TeamInfo;
        if ( !_info.IsEqualFormationPosition() || !_info.IsEqualFormationAutosub() || !_info.IsEqualFormationAutosubOrder() )
        {
            _info.CommitFormation(_OnOneSaveResponse);
            ++_AwaintingSaveResponseCount;
        }
        if (!_info.IsEqualOrder())
        {
            _info.SaveOrder(_OnOneSaveResponse);
            ++_AwaintingSaveResponseCount;
        }
        if (!_info.IsEqualTendency())
        {
            _info.SaveTendency(_OnOneSaveResponse);
            ++_AwaintingSaveResponseCount;
        }

        _CommitResponseDelegate = _Response;
    }

    public void Revert()
    {
        TeamInfo _info = Singleton<UserManager>.UniqueInstance.TeamInfo;
        UserInfo _userInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
        bool isEqualAutosub = _info.IsEqualFormationAutosub();
        bool isEqualAutosubOrder = _info.IsEqualFormationAutosubOrder();
        // The current formation is replaced by a clone of the original at most once, when its
        // position, autosub or autosub order differs; the flag keeps the second block from cloning
        // again.
        bool notForceReverted = false;
        if (!_info.IsEqualFormationPosition())
        {
            _info.m_aFormation[_userInfo.nCurrentFormationNum] = _info.m_aOriginFormation[_userInfo.nCurrentFormationNum].Clone();
            notForceReverted = true;
        }
        if ((!isEqualAutosub || !isEqualAutosubOrder) && !notForceReverted)
        {
            _info.m_aFormation[_userInfo.nCurrentFormationNum] = _info.m_aOriginFormation[_userInfo.nCurrentFormationNum].Clone();
        }

        if (!_info.IsEqualOrder())
        {
            // Only order slots 1 to 6 are copied back into m_aTempOrder; slot 0 is left as it is.
            for (int i = 1; i < 7; ++i )
            {
                _info.m_aTempOrder[i] = _info.m_aOrder[i].Clone();
            }
        }
        if (!_info.IsEqualTendency())
        {
            _info.RollbackTendency();
        }
    }

    void _OnOneSaveResponse()
    {
        --_AwaintingSaveResponseCount;

        if (_AwaintingSaveResponseCount == 0 && _CommitResponseDelegate != null)
        {
            _CommitResponseDelegate();
        }
    }

    private Action _CommitResponseDelegate;
    private int _AwaintingSaveResponseCount;
}
