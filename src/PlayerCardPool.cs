/*
 * Indexes player-card items so the players a card can yield can be listed. Item codes map to
 * PlayerCard entries that name a card pool, and each pool sets position, stat, grade and optional
 * player-list filters. AddPlayer tests one player against every pool already registered and
 * appends it to the list of each pool it passes, so pools and player lists must be loaded before
 * players. GetPlayerPoolList then follows item code to card to pool to the stored list and returns
 * the player ids.
 */
using System;
using System.Collections.Generic;
using F1Logger;
using Constant;
using UnityEngine;

public class CreateUserMessage {
    public int nPlayerID;
    public int nIndex;
    public int nItemID;
    public bool bIsHome;
}

public class PlayerCard {
    public int nItemCode;

    public int nCardPoolId;
    public int nProbabilityId;

    public PlayerCard(int _nItemCode, int _nCardPoolId, int _nProbabilityId) {
        nItemCode = _nItemCode;

        nCardPoolId = _nCardPoolId;
        nProbabilityId = _nProbabilityId;
    }
}

public class PlayerCardPool {
    public int nCardPoolId;

    public int nRoasterType;
    public int nPosition;
    public int nMinStat;
    public int nMinGrade;
    public int nPlayerListId;

    public PlayerCardPool(int _nCardPoolId, int _nRoasterType, int _nPosition, int _nMinStat, int _nMinGrade, int _nPlayerListId) {
        nCardPoolId = _nCardPoolId;
        nRoasterType = _nRoasterType;
        nPosition = _nPosition;
        nMinStat = _nMinStat;
        nMinGrade = _nMinGrade;
        nPlayerListId = _nPlayerListId;
    }
}

public class PlayerCardManager : Singleton<PlayerCardManager> {

    /// <summary>
    /// Keyed by item code.
    /// </summary>
    private Dictionary<int, PlayerCard> m_mPlayerCard = new Dictionary<int, PlayerCard>();
    /// <summary>
    /// Keyed by card pool id; AddPlayerCardPool rejects repeated ids.
    /// </summary>
    private Dictionary<int, PlayerCardPool> m_mPlayerCardPool = new Dictionary<int, PlayerCardPool>();
    /// <summary>
    /// Maps a player-list id to the player ids allowed by pools whose nPlayerListId equals it.
    /// </summary>
    private Dictionary<int, HashSet<int>> m_mPlayerCardPlayerIdList = new Dictionary<int, HashSet<int>>();
    /// <summary>
    /// Maps a card pool id to the players AddPlayer matched to it, in the order they were added.
    /// </summary>
    private Dictionary<int, List<SimplePlayerInfo>> m_mPlayerList = new Dictionary<int, List<SimplePlayerInfo>>();

    public struct SimplePlayerInfo {
        public int nPlayerId;
        public int nGrade;
    }

    /// <summary>
    /// ALL matches any position; NONE is returned by GetPlayerCardPosition for positions outside
    /// the known ranges, and only ALL pools accept those players.
    /// </summary>
    private enum PlayerCardPosition {
        ALL = 0,
        ST,
        MF,
        DF,
        GK,

        NONE,
    }

    public PlayerCardManager() {
    }

    public bool IsPlayerCardItem(int _nCode) {
        return m_mPlayerCard.ContainsKey(_nCode);
    }

    public void AddPlayerCardData(int _nItemCode, int _nCardPoolId, int _nProbabilityId) {
        PlayerCard playerCard = new PlayerCard(_nItemCode, _nCardPoolId, _nProbabilityId);
        // Dictionary.Add throws when the item code is already present.
        m_mPlayerCard.Add(_nItemCode, playerCard);
    }

    public bool AddPlayerCardPool(int _nCardPoolId, int _nRoasterType, int _nPosition, int _nMinStat, int _nMinGrade, int _nPlayerListId) {
        PlayerCardPool playerCardPool = new PlayerCardPool(_nCardPoolId, _nRoasterType, _nPosition, _nMinStat, _nMinGrade, _nPlayerListId);

        // The first pool with a given id is kept; a repeat is logged and reported as false.
        if(m_mPlayerCardPool.ContainsKey(_nCardPoolId) == false) {
            m_mPlayerCardPool.Add(_nCardPoolId, playerCardPool);
            return true;
        }
        else {
            F1Logger.Logger.LogError("Error duplication PlayerCardPool ID");
            return false;
        }
    }

    public int GetPlayerCardPoolCount() {
        return m_mPlayerCardPool.Count;
    }

    public void AddPlayerCardPlayerList(int _nListId, int _nPlayerId) {
        if (m_mPlayerCardPlayerIdList.ContainsKey(_nListId) == false) {
            HashSet<int> listPlayerID = new HashSet<int>();
            listPlayerID.Add(_nPlayerId);
            m_mPlayerCardPlayerIdList.Add(_nListId, listPlayerID);
        }
        else {
            // The HashSet ignores a player id that is already in the list.
            m_mPlayerCardPlayerIdList[_nListId].Add(_nPlayerId);
        }
    }

    /// <summary>
    /// 카드에 표시하기 위한 선수 Pool을 받아 옴.
    /// </summary>
    /// <param name="_nItemCode"></param>
    /// <param name="pListPlayerID"></param>
    public void GetPlayerPoolList(int _nItemCode, out List<int> pListPlayerID) {
        PlayerCard tempPlayerCard = null;
        m_mPlayerCard.TryGetValue(_nItemCode, out tempPlayerCard);

        // Each failed lookup logs a warning and sets the out list to null, so callers must check
        // for null.
        if (tempPlayerCard == null) {
            F1Logger.Logger.LogWarning("PlayerCardManager::GetPlayerPoolList - PlayerCard is Null!");

            pListPlayerID = null;
            return;
        }

        PlayerCardPool tempPlayerCardPool = null;
        m_mPlayerCardPool.TryGetValue(tempPlayerCard.nCardPoolId, out tempPlayerCardPool);

        if (tempPlayerCardPool == null) {
            F1Logger.Logger.LogWarning("PlayerCardManager::GetPlayerPoolList - PlayerCardPool is NULL!");

            pListPlayerID = null;
            return;
        }

        int nListId = tempPlayerCard.nCardPoolId;

        //일반1, 일반2카드는 4번에 정리해놨으니 4번걸 꺼내 써라~.
        if (nListId == 1 || nListId == 2)
            nListId = 4;

        
        List<SimplePlayerInfo> listPlayer = null;
        m_mPlayerList.TryGetValue(nListId, out listPlayer);

        if (listPlayer == null) {
            F1Logger.Logger.LogWarning("PlayerCardManager::GetPlayerPoolList - PlayerCardPlayerIDList is NULL!");

            pListPlayerID = null;
            return;
        }

        // A new id list is built on each call, so changing it does not touch the stored players.
        pListPlayerID = new List<int>();

        for(int i = 0; i < listPlayer.Count; i++) {
            pListPlayerID.Add(listPlayer[i].nPlayerId);
        }
    }

    /// <summary>
    /// A player can be added to several pools. Calling this twice for one player adds it twice, and
    /// pools added later never see players processed earlier.
    /// </summary>
    public void AddPlayer(int _nPlayerId, int _nPosition, int _nStat, int _nGrade) {

        //PlayerCardPool 검사 하면서 조건에 맞는 경우 PlayerCard 추가.
        foreach (KeyValuePair<int, PlayerCardPool> pair in m_mPlayerCardPool) {
            int npKey = pair.Key;
            PlayerCardPool cPlayerCardPool = pair.Value;


            //포지션 체크.
            if (cPlayerCardPool.nPosition != (int)PlayerCardPosition.ALL && cPlayerCardPool.nPosition != GetPlayerCardPosition(_nPosition)) {
                continue;
            }

            //스텟 체크.
            if (_nStat < cPlayerCardPool.nMinStat) {
                continue;
            }

            //등급 체크.
            if (cPlayerCardPool.nMinGrade * 100 < _nGrade) {
                continue;
            }

            //PlayerId 체크.
            if (cPlayerCardPool.nPlayerListId > 0) {
                if (m_mPlayerCardPlayerIdList.ContainsKey(cPlayerCardPool.nPlayerListId) == false) {
                    continue;
                }

                if (m_mPlayerCardPlayerIdList[cPlayerCardPool.nPlayerListId].Contains(_nPlayerId) == false) {
                    continue;
                }
            }

            SimplePlayerInfo simplePlayerInfo;
            simplePlayerInfo = new SimplePlayerInfo();
            simplePlayerInfo.nPlayerId = _nPlayerId;
            simplePlayerInfo.nGrade = _nGrade;

            if (m_mPlayerList.ContainsKey(npKey)) {
                m_mPlayerList[npKey].Add(simplePlayerInfo);
            }
            else {
                List<SimplePlayerInfo> listPlayer = new List<SimplePlayerInfo>();
                listPlayer.Add(simplePlayerInfo);

                m_mPlayerList.Add(npKey, listPlayer);
            }
        }
    }

    private int GetPlayerCardPosition(int _nPosition) {
        // Ranges are tested in order. Example: GK gives 4, a defender position gives 3, and a
        // value in no range gives NONE, which is 5.
        Position ePos = (Position)_nPosition;

        if (ePos == Position.GK)
            return (int)PlayerCardPosition.GK;

        if (ePos >= Position.DEFENDER_BEGIN && ePos < Position.DEFENDER_END)
            return (int)PlayerCardPosition.DF;

        if (ePos >= Position.MIDFIEDLER_BEGIN && ePos < Position.MIDFIEDER_END)
            return (int)PlayerCardPosition.MF;

        if (ePos >= Position.FORWARD_BEGIN && ePos < Position.FORWARD_END)
            return (int)PlayerCardPosition.ST;

        return (int)PlayerCardPosition.NONE;
    }

    public void Sort() {
        
    }


}
