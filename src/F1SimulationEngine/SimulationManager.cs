/*
 * Keeps the simulated match as two parallel lists, one EventNode and one MatchContext per step,
 * and moves them over the network in ranges. EncodeInterim writes every entry from a start index
 * to the end. DecodeInterim reads such a range, drops stored entries past it, and overwrites or
 * appends each decoded entry through StoreInterim. Analyze then turns one stored entry into player
 * evaluation changes, team and player statistics, and highlights, looking at neighbouring stored
 * entries to decide assists, passers, shots on target and saves. Init must run before the
 * match-data properties are read, because the constructor leaves MatchData and MatchSetting null.
 */
using System;
using System.Collections.Generic;
using F1Logger;

namespace F1SimulationEngine
{
    public class SimulationManager
    {
        private const byte nStrategyChangeMargin = 5;

        /// <summary>
        /// The team scale runs in steps of 5 from -10 up to 10, centred on Normal 0; the individual
        /// scale below has the same shape in steps of 1, from -2 to 2.
        /// </summary>
        private const Int16 nTeamMental_MaxValue = 10;
        private const Int16 nTeamMental_GreatValue = 5;
        private const Int16 nTeamMental_Normal = 0;
        private const Int16 nTeamMental_LittleValue = -5;
        private const Int16 nTeamMental_MinValue = -10;
        private const float fStaminaValue = 0.06f;

        private const Int16 nIndividual_MaxValue = 2;
        private const Int16 nIndividual_GreatValue = 1;
        private const Int16 nIndividual_Normal = 0;
        private const Int16 nIndividual_LittleValue = -1;
        private const Int16 nIndividual_MinValue = -2;

        public PseudoRandom m_Random = new PseudoRandom();
        public CMatchData OrigineMatchData;

        //  subs
        public List<EventNodeSubstitution> m_SubstitutionList; // Event-Substitute

        /// <summary>
        /// Index i in resultNode and index i in resultContext describe the same step. Encoding,
        /// storing and the analysis helpers all index both lists with one counter, so the two
        /// counts must stay equal.
        /// </summary>
        public List<EventNode> resultNode;
        public List<MatchContext> resultContext;

        /// <summary>
        /// The lists are created only here. Init clears them instead of replacing them, so any
        /// reference to them held elsewhere stays valid across matches.
        /// </summary>
        public SimulationManager()
        {
            resultNode = new List<EventNode>();
            resultContext = new List<MatchContext>();
            m_SubstitutionList = new List<EventNodeSubstitution>();
        }

        public CMatchData MatchData { get; set; }
        public CMatchSetting MatchSetting { get; set; }

        /// <summary>
        /// Reads through MatchSetting, so it throws until Init has run or MatchSetting has been
        /// assigned.
        /// </summary>
        public bool HasDifficulty { get { return MatchSetting.DifficultyForPVE != 0; } }
        public byte DifficultyForPVE { get { return MatchSetting.DifficultyForPVE; } }

        public Int32 HomeTeamCSN
        {
            get
            {
                return MatchData.HomeInfo.nManagerCSN;
            }
        }

        public Int32 AwayTeamCSN
        {
            get
            {
                return MatchData.AwayInfo.nManagerCSN;
            }
        }

        /// <summary>
        /// Resets the manager for a new match: match data and settings become fresh instances, and
        /// all stored steps and substitutions are removed.
        /// </summary>
        public void Init()
        {
            MatchData = new CMatchData();
            MatchSetting = new CMatchSetting();

            resultNode.Clear();
            resultContext.Clear();
            m_SubstitutionList.Clear();
        }

        /// <summary>
        /// A full snapshot is an interim range that starts at index 0.
        /// </summary>
        public void EncodeInto(NetworkModule.OutPacket oPacket)
        {
            EncodeInterim(ref oPacket, 0);
        }

        public void DecodeFrom(NetworkModule.InPacket iPacket)
        {
            DecodeInterim(iPacket);
        }

        /// <summary>
        /// The wire layout is an Int16 start index and an Int16 entry count. Then, for each entry,
        /// come its Int16 node id, the Substitute payload if the node is a substitution, and its
        /// context. For example, with 10 stored entries and nBeginIndex 7, it writes 7 and 3 and
        /// then entries 7, 8 and 9. Both header values are cast to Int16, so indices above
        /// Int16.MaxValue do not fit.
        /// </summary>
        public void EncodeInterim(ref NetworkModule.OutPacket oPacket, Int16 nBeginIndex)
        {
            oPacket.Encode2(nBeginIndex);
            oPacket.Encode2((Int16)(resultNode.Count - nBeginIndex));
            for (int i = nBeginIndex; i < resultNode.Count; ++i)
            {
                oPacket.Encode2((Int16)resultNode[i].Id);
                // The reader expects a Substitute payload only when the id is eEventSubstitution,
                // so substitution nodes must carry that id for the stream to stay aligned.
                if (resultNode[i] as EventNodeSubstitution != null)
                {
                    (resultNode[i] as EventNodeSubstitution).subs.EncodeInto(oPacket);
                }
                // The context comes after any Substitute payload, which is the order DecodeInterim
                // reads them in.
                resultContext[i].EncodeInto(oPacket);
            }
        }

        /// <summary>
        /// Applies a range written by EncodeInterim. For example, with 10 stored entries, start 2
        /// and count 3, entries 5 to 9 are dropped and entries 2 to 4 are overwritten. With start 7
        /// and count 5, nothing is dropped, entries 7 to 9 are overwritten, and 10 and 11 are
        /// appended.
        /// </summary>
        public void DecodeInterim(NetworkModule.InPacket iPacket)
        {
            int nBeginIndex = iPacket.Decode2();
            int nCount = iPacket.Decode2();
            // A start beyond the stored count is rejected because StoreInterim can only append at
            // the end, so a gap would misalign indices. This check runs before anything is
            // changed, and on rejection the rest of the packet is left unread.
            if (nBeginIndex < 0 || nCount < 0 || nBeginIndex > resultNode.Count || resultNode.Count != resultContext.Count)
            {
                F1Logger.Logger.LogError(string.Format("DecodeInterim invalid range. begin[{0}] count[{1}] stored[{2}]", nBeginIndex, nCount, resultNode.Count));
                return;
            }
            // nRangeTo is one past the last index the packet covers. Stored entries at or beyond
            // it are stale, so both lists are cut there together.
            int nRangeTo = nBeginIndex + nCount;
            if (resultNode.Count > nRangeTo)
            {
                resultNode.RemoveRange(nRangeTo, resultNode.Count - nRangeTo);
                resultContext.RemoveRange(nRangeTo, resultContext.Count - nRangeTo);
            }

            nCount += nBeginIndex;
            int i = nBeginIndex;
            while (i < nCount)
            {
                EventNodeID nodeId = (EventNodeID)iPacket.Decode2();
                // An unknown id stops decoding at once. Entries stored earlier in this packet stay
                // in place, leaving the lists partly updated.
                if (Singleton<SimPreparer>.UniqueInstance.EventNodeMap.ContainsKey(nodeId) == false)
                {
                    F1Logger.Logger.LogError(string.Format("DecodeInterim unknown node id[{0}]", (int)nodeId));
                    return;
                }
                EventNode node;
                // A substitution needs its own node object to hold the decoded Substitute. It is
                // built from the map's substitution template, while every other id passes the
                // map's entry straight on.
                if (nodeId == EventNodeID.eEventSubstitution)
                {
                    EventNodeSubstitution subNode = new EventNodeSubstitution(Singleton<SimPreparer>.UniqueInstance.EventNodeMap[EventNodeID.eEventSubstitution]);
                    subNode.subs = new Substitute();
                    subNode.subs.DecodeFrom(iPacket);
                    node = subNode;
                }
                else
                {
                    node = Singleton<SimPreparer>.UniqueInstance.EventNodeMap[nodeId];
                }

                MatchContext context = new MatchContext();
                context.DecodeFrom(iPacket);

                // StoreInterim increments i through ref, which is what advances this loop.
                StoreInterim(ref i, node, context);
            }
        }

        /// <summary>
        /// When idx is at or past the end of the list, the entry is appended at the current end,
        /// not at idx. Otherwise the slot at idx is overwritten. In both cases the stored node
        /// comes from SimPreparer.Factory and the stored context is a new MatchContext built from
        /// the argument, not the caller's instance.
        /// </summary>
        internal void StoreInterim(ref int idx, EventNode node, MatchContext context)
        {
            if (resultNode.Count <= idx)
            {
                resultNode.Add(Singleton<SimPreparer>.UniqueInstance.Factory(node));
                resultContext.Add(new MatchContext(context));
            }
            else
            {
                resultNode[idx] = Singleton<SimPreparer>.UniqueInstance.Factory(node);
                resultContext[idx] = new MatchContext(context);
            }

            // A mismatch is only logged; execution goes on with misaligned lists.
            if (resultNode.Count != resultContext.Count)
            {
                F1Logger.Logger.LogError("StoreInterim result count miss !!!");
            }

            // The increment comes last so callers can loop on idx without adding to it themselves.
            idx++;
        }

        /// <summary>
        /// The neighbour checks (assistor, passer, shot on target, super save) read resultNode and
        /// resultContext at idx, not the node argument. So idx must be the stored position of this
        /// event, and for punches the result depends on whether the following entry has been stored
        /// yet.
        /// </summary>
        public void Analyze(int idx, EventNode node, MatchContext context, MatchRecord record, int nTime)
        {
            node.MakeText(MatchData, context); // 유닛 텍스트 만들기

            CMatchPlayer playerA = null;
            // A player stays null when the context has none. Most cases below pass the players to
            // SafeAdd/SafeMinusEvaluation, which throw on null, or dereference them directly, so
            // those events need both of their players present.
            if (context.playerA != null)
            {
                playerA = MatchData.GetPlayer(context.playerA.m_nCSN, context.playerA.m_nPlayerSrl);
            }
            CMatchPlayer playerB = null;
            if (context.playerB != null)
            {
                playerB = MatchData.GetPlayer(context.playerB.m_nCSN, context.playerB.m_nPlayerSrl);
            }

            // Event ids not listed below change nothing beyond the text built above.
            switch (node.Id)
            {
                // 승부차기 슛 실패.
                case EventNodeID.eEventShootoutLineout:
                // In these misses, playerA is the kicker and the only player involved.
                case EventNodeID.eEventShootoutCrossbar:
                    SafeMinusEvaluation(playerA, 1); // 킥커 -
                    AddHighlight(nTime, HIGHLIGHT.SHOOTOUT_NO_GOAL, playerA, record);
                    break;
                // In saved shootout kicks, the roles flip: playerA is the defender and playerB is
                // the kicker, so the highlight names playerB.
                case EventNodeID.eEventShootoutPunching:
                case EventNodeID.eEventShootoutCatch:
                    SafeAddEvaluation(playerA, 2); // 수비수 +
                    SafeMinusEvaluation(playerB, 1); // 킥커 -
                    AddHighlight(nTime, HIGHLIGHT.SHOOTOUT_NO_GOAL, playerB, record);
                    break;
                case EventNodeID.eEventShootoutGoal:
                    SafeAddEvaluation(playerA, 3); // 킥커 +
                    SafeMinusEvaluation(playerB, 2); // 수비수 -
                    // Only the kicker's team statistics count the shootout goal.
                    MatchStatistics statisticsSGoalA = record.GetStatistics(playerA.m_nCSN);
                    statisticsSGoalA.ShootoutGoal++;
                    AddHighlight(nTime, HIGHLIGHT.SHOOTOUT_GOAL, playerA, record);
                    break;

                case EventNodeID.eEventPenaltyGoal:
                    {
                        CMatchPlayer assistor;
                        if (FindValidAssistor(idx, out assistor) == true)
                        {
                            if (assistor.m_nPlayerSrl != playerA.m_nPlayerSrl) // 킥커가 리바운드 해서 득점했을 수도.
                            {
                                SafeAddEvaluation(assistor, 3); // 어시스트 +
                                MatchStatistics statisticsAssist = record.GetStatistics(assistor.m_nCSN);
                                statisticsAssist.Assist++;
                                assistor.statistics.nAssist++;
                                AddHighlight(nTime, HIGHLIGHT.ASSIST, assistor, record);
                            }
                        }

                        SafeAddEvaluation(playerA, 5); // 킥커 +
                        SafeMinusEvaluation(playerB, 2); // GK -
                        // The goal, a possession and, when the stored entry at idx is a goal, a
                        // shot on target are all added to the scorer's team statistics.
                        MatchStatistics statisticsPGoalA = record.GetStatistics(playerA.m_nCSN);
                        statisticsPGoalA.Posession++;
                        statisticsPGoalA.Goal++;
                        if (CheckValidShootOnTarget(idx))
                        {
                            statisticsPGoalA.ValidShootCount++;
                        }
                        playerA.statistics.nGoal++;
                        playerA.statistics.nShoot++;
                        AddHighlight(nTime, HIGHLIGHT.GOAL, playerA, record);
                    }
                    break;
                case EventNodeID.eEventGoal:
                    {
                        CMatchPlayer assistor;
                        if (FindValidAssistor(idx, out assistor))
                        {
                            if (assistor.m_nPlayerSrl != playerA.m_nPlayerSrl) // 킥커/수비수가 리바운드 해서 득점했을 수도.
                            {
                                SafeAddEvaluation(assistor, 3);
                                MatchStatistics statisticsAssist = record.GetStatistics(assistor.m_nCSN);
                                statisticsAssist.Assist++;
                                assistor.statistics.nAssist++;
                                AddHighlight(nTime, HIGHLIGHT.ASSIST, assistor, record);
                            }
                        }

                        // The scorer's +8 is mirrored by the goalkeeper's -8 below. On each side,
                        // teammates also get a ±3 share.
                        SafeAddEvaluation(playerA, 8); // 야투자 +
                        MatchStatistics statisticsGoalA = record.GetStatistics(playerA.m_nCSN);
                        statisticsGoalA.Posession++;
                        statisticsGoalA.Goal++;
                        if (CheckValidShootOnTarget(idx))
                        {
                            statisticsGoalA.ValidShootCount++;
                        }
                        playerA.statistics.nShoot++;
                        playerA.statistics.nGoal++;
                        // The squad values are copied into a list so they can be indexed by
                        // position in the nested loop.
                        List<CMatchPlayer> squadA = new List<CMatchPlayer>(MatchData.GetSquad(playerA.m_nCSN).Values);
                        // For each position value from GK up to 23, the first player in squad
                        // order gets +3 if the context deems them reasonable, they are not the
                        // scorer, and they hold that position. The break limits the bonus to one
                        // player per position: if two eligible teammates share a position, only
                        // the earlier one gets it.
                        for (int j = (int)Position.GK; j < 24; j++)
                        {
                            for (int iA = 0; iA < squadA.Count; iA++)
                            {
                                if (context.IsReasonablePlayer(squadA[iA]) == false)
                                    continue;

                                if (playerA.m_nPlayerSrl == squadA[iA].m_nPlayerSrl)
                                    continue; // 킥커/수비수는 제외.

                                if (j == squadA[iA].m_nPosition)
                                {
                                    SafeAddEvaluation(squadA[iA], 3);
                                    break;
                                }
                            }
                        }

                        SafeMinusEvaluation(playerB, 8); // GK -
                        // This is the same per-position sweep over the conceding squad, with a
                        // 3-point penalty, skipping the goalkeeper playerB.
                        List<CMatchPlayer> squadB = new List<CMatchPlayer>(MatchData.GetSquad(playerB.m_nCSN).Values);
                        for (int j = (int)Position.GK; j < 24; j++)
                        {
                            for (int iA = 0; iA < squadB.Count; iA++)
                            {
                                if (context.IsReasonablePlayer(squadB[iA]) == false)
                                    continue;

                                if (playerB.m_nPlayerSrl == squadB[iA].m_nPlayerSrl)
                                    continue; // GK는 제외.

                                if (j == squadB[iA].m_nPosition)
                                {
                                    SafeMinusEvaluation(squadB[iA], 3);
                                    break;
                                }
                            }
                        }
                        AddHighlight(nTime, HIGHLIGHT.GOAL, playerA, record);
                    }
                    break;
                case EventNodeID.eEventSubstitution:
                    {
                        EventNodeSubstitution subNode = node as EventNodeSubstitution;
                        if (subNode == null)
                        {
                            break;
                        }

                        // The players come from the Substitute payload rather than from the
                        // context, and no evaluation changes. A node that is not an
                        // EventNodeSubstitution records nothing.
                        Substitute subs = subNode.subs;
                        CMatchPlayer outPlayer = MatchData.GetPlayer(subs.ManagerCSN, subs.OutPlayerSrl);
                        AddHighlight(nTime, HIGHLIGHT.SUBSTITUTE_OUT, outPlayer, record);
                        CMatchPlayer inPlayer = MatchData.GetPlayer(subs.ManagerCSN, subs.InPlayerSrl);
                        AddHighlight(nTime, HIGHLIGHT.SUBSTITUTE_IN, inPlayer, record);
                    }
                    break;

                // Both players are credited for the completed pass. The passer credit that follows
                // takes playerB of this same entry.
                case EventNodeID.eEventPassCatch:
                    SafeAddEvaluation(playerA, 1);
                    SafeAddEvaluation(playerB, 1);
                    {
                        CMatchPlayer passer;
                        if (FindValidPasser(idx, out passer))
                        {
                            MatchStatistics statisticsPass = record.GetStatistics(passer.m_nCSN);
                            statisticsPass.Posession++;
                            statisticsPass.PassCount++;
                            passer.statistics.nPass++;
                        }
                    }
                    break;

                case EventNodeID.eEventPass:
                    {
                        CMatchPlayer passer;
                        // A plain pass credits a passer only when the stored entry just before it
                        // is also a pass. In that case the previous entry's playerA is credited,
                        // so a pass at index 0 credits no one.
                        if (FindValidPasser(idx, out passer))
                        {
                            MatchStatistics statisticsPass = record.GetStatistics(passer.m_nCSN);
                            statisticsPass.Posession++;
                            statisticsPass.PassCount++;
                            passer.statistics.nPass++;
                        }
                    }
                    break;

                // A saved penalty is the largest single swing in the evaluation: +10 for the
                // goalkeeper and -5 for the kicker.
                case EventNodeID.eEventPenaltyCatchGK:
                    SafeAddEvaluation(playerA, 10); // GK +
                    SafeMinusEvaluation(playerB, 5); // 킥커 -
                    MatchStatistics statisticsPenaltyCatchA = record.GetStatistics(playerA.m_nCSN);
                    statisticsPenaltyCatchA.Posession++;
                    statisticsPenaltyCatchA.SuperSave++;
                    playerA.statistics.nSave++;
                    break;

                case EventNodeID.eEventCrossbar:
                    SafeAddEvaluation(playerA, 1);
                    MatchStatistics statisticsCrossbar = record.GetStatistics(playerA.m_nCSN);
                    statisticsCrossbar.Posession++;
                    statisticsCrossbar.ShootCount++;
                    playerA.statistics.nShoot++;
                    break;

                // These interceptions all credit playerA and debit playerB by 3.
                case EventNodeID.eEventPassIntercept:
                case EventNodeID.eEventThrowInIntercept:
                case EventNodeID.eEventGoalKickIntercept:
                case EventNodeID.eEventFreeKickIntercept:
                    SafeAddEvaluation(playerA, 3);
                    SafeMinusEvaluation(playerB, 3);
                    MatchStatistics statisticsIntercept = record.GetStatistics(playerA.m_nCSN);
                    statisticsIntercept.Posession++;
                    playerA.statistics.nIntercept++;
                    break;

                case EventNodeID.eEventSteal:
                    SafeAddEvaluation(playerA, 2);
                    SafeMinusEvaluation(playerB, 2);
                    MatchStatistics statisticsSteal = record.GetStatistics(playerA.m_nCSN);
                    statisticsSteal.Posession++;
                    // The team record counts a steal as a tackle, while the player's own
                    // statistics count it as an interception.
                    statisticsSteal.Tackle++;
                    playerA.statistics.nIntercept++;
                    break;

                case EventNodeID.eEventBallCatchGK:
                    SafeAddEvaluation(playerA, 2); // GK +
                    MatchStatistics statisticsBallCatchA = record.GetStatistics(playerA.m_nCSN);
                    statisticsBallCatchA.Posession++;
                    // SuperSave is counted unconditionally here. CheckValidSuperSave also accepts
                    // eEventBallCatchGK without further checks, so the kicker's shot below also
                    // counts as on target when the stored entry at idx is this catch.
                    statisticsBallCatchA.SuperSave++;
                    playerA.statistics.nSave++;

                    SafeAddEvaluation(playerB, 1); // 상대킥커 +
                    MatchStatistics statisticsBallCatchB = record.GetStatistics(playerB.m_nCSN);
                    statisticsBallCatchB.Posession++;
                    if (CheckValidShootOnTarget(idx))
                    {
                        statisticsBallCatchB.ValidShootCount++;
                    }
                    break;
                case EventNodeID.eEventPunchingGK:
                    SafeAddEvaluation(playerA, 2); // GK +
                    MatchStatistics statisticsPunchingA = record.GetStatistics(playerA.m_nCSN);
                    statisticsPunchingA.Posession++;
                    // A punch counts as a super save only if the next stored entry is not a goal
                    // or penalty goal, or if no next entry exists. For example, a punch at 8
                    // followed by eEventGoal at 9 adds a save but no SuperSave.
                    if (CheckValidSuperSave(idx))
                    {
                        statisticsPunchingA.SuperSave++;
                    }
                    playerA.statistics.nSave++;

                    SafeAddEvaluation(playerB, 1); // 상대킥커 +
                    MatchStatistics statisticsPunchingB = record.GetStatistics(playerB.m_nCSN);
                    statisticsPunchingB.Posession++;
                    // For a punch, the on-target test uses the same next-entry rule as the super
                    // save, so the kicker gets a shot on target exactly when the goalkeeper gets a
                    // super save.
                    if (CheckValidShootOnTarget(idx))
                    {
                        statisticsPunchingB.ValidShootCount++;
                    }
                    break;

                case EventNodeID.eEventLineout:
                case EventNodeID.eEventOffside:
                case EventNodeID.eEventBounceOff:
                case EventNodeID.eEventGoalLineout:
                case EventNodeID.eEventShootLineout:
                case EventNodeID.eEventCornerLineout:
                    // Every way the ball goes dead or the play breaks down costs playerA 1 point
                    // and still counts as a possession for their team.
                    SafeMinusEvaluation(playerA, 1);
                    MatchStatistics statisticsLineout = record.GetStatistics(playerA.m_nCSN);
                    statisticsLineout.Posession++;
                    break;

                case EventNodeID.eEventBallCatch:
                    MatchStatistics statisticsBallCatch = record.GetStatistics(playerA.m_nCSN);
                    statisticsBallCatch.Posession++;
                    break;

                case EventNodeID.eEventMarking:
                    MatchStatistics statisticsMarking = record.GetStatistics(playerA.m_nCSN);
                    statisticsMarking.Posession++;
                    // Both players' teams are credited with a possession for a marking duel.
                    MatchStatistics statisticsMarking2 = record.GetStatistics(playerB.m_nCSN);
                    statisticsMarking2.Posession++;
                    break;

                case EventNodeID.eEventLightInjury:
                case EventNodeID.eEventSeriousInjury:
                    // bInjury 1 and 3 produce light and serious highlights for playerB. Any other
                    // nonzero value only applies the 1-point penalty to playerA. For example,
                    // bInjury 2 gives -1 and no highlight.
                    if (context.bInjury != 0)
                    {
                        SafeMinusEvaluation(playerA, 1);
                        if (context.bInjury == 1)
                        {
                            AddHighlight(nTime, HIGHLIGHT.INJURY_LIGHT, playerB, record);
                        }
                        else if (context.bInjury == 3)
                        {
                            AddHighlight(nTime, HIGHLIGHT.INJURY_SERIOUS, playerB, record);
                        }
                    }
                    break;

                case EventNodeID.eEventYellowCard:
                case EventNodeID.eEventLightInjuryYellowCard:
                case EventNodeID.eEventSeriousInjuryYellowCard:
                    // The card and injury checks are independent: an injury here adds only a
                    // highlight, without the evaluation penalty used in the pure injury case.
                    if (context.RYCard == 1)
                    {
                        SafeMinusEvaluation(playerA, 1);
                        playerA.statistics.bYellowCard++;
                        AddHighlight(nTime, HIGHLIGHT.YELLOW_CARD, playerA, record);
                    }
                    if (context.bInjury != 0)
                    {
                        if (context.bInjury == 1)
                        {
                            AddHighlight(nTime, HIGHLIGHT.INJURY_LIGHT, playerB, record);
                        }
                        else if (context.bInjury == 3)
                        {
                            AddHighlight(nTime, HIGHLIGHT.INJURY_SERIOUS, playerB, record);
                        }
                    }
                    break;
                case EventNodeID.eEventYellowCard2nd:
                case EventNodeID.eEventLightInjuryYellowCard2nd:
                case EventNodeID.eEventSeriousInjuryYellowCard2nd:
                    // A second yellow raises the yellow-card count and shows as a red-card
                    // highlight, with a 5-point penalty.
                    if (context.RYCard == 2)
                    {
                        SafeMinusEvaluation(playerA, 5);
                        playerA.statistics.bYellowCard++;
                        AddHighlight(nTime, HIGHLIGHT.RED_CARD, playerA, record);
                    }
                    if (context.bInjury != 0)
                    {
                        if (context.bInjury == 1)
                        {
                            AddHighlight(nTime, HIGHLIGHT.INJURY_LIGHT, playerB, record);
                        }
                        else if (context.bInjury == 3)
                        {
                            AddHighlight(nTime, HIGHLIGHT.INJURY_SERIOUS, playerB, record);
                        }
                    }
                    break;
                case EventNodeID.eEventRedCard:
                case EventNodeID.eEventLightInjuryRedCard:
                case EventNodeID.eEventSeriousInjuryRedCard:
                    // A straight red needs RYCard 3 and costs 10 points, the largest penalty in
                    // this switch.
                    if (context.RYCard == 3)
                    {
                        SafeMinusEvaluation(playerA, 10);
                        playerA.statistics.bRedCard++;
                        AddHighlight(nTime, HIGHLIGHT.RED_CARD, playerA, record);
                    }
                    if (context.bInjury != 0)
                    {
                        if (context.bInjury == 1)
                        {
                            AddHighlight(nTime, HIGHLIGHT.INJURY_LIGHT, playerB, record);
                        }
                        else if (context.bInjury == 3)
                        {
                            AddHighlight(nTime, HIGHLIGHT.INJURY_SERIOUS, playerB, record);
                        }
                    }
                    break;

                case EventNodeID.eEventIndirectFreeKick:
                case EventNodeID.eEventDirectFreeKick:
                    SafeAddEvaluation(playerA, 1);
                    MatchStatistics statisticsFreeKickBall = record.GetStatistics(playerA.m_nCSN);
                    statisticsFreeKickBall.Posession++;
                    statisticsFreeKickBall.Freekick++;
                    break;

                case EventNodeID.eEventShoot:
                case EventNodeID.eEventFreeKickShoot:
                case EventNodeID.eEventPenaltyKickShoot:
                    SafeAddEvaluation(playerA, 1);
                    MatchStatistics statisticsShoot = record.GetStatistics(playerA.m_nCSN);
                    statisticsShoot.Posession++;
                    statisticsShoot.ShootCount++;
                    break;

                case EventNodeID.eEventCornerKick:
                    // Corner kicks add team statistics only; no evaluation changes.
                    MatchStatistics statisticsCornerKick = record.GetStatistics(playerA.m_nCSN);
                    statisticsCornerKick.Posession++;
                    statisticsCornerKick.CornerKick++;
                    break;
            }
        }

        /// <summary>
        /// Throws a plain Exception on a null player. Updates made earlier in the same Analyze call
        /// are already applied when this aborts it.
        /// </summary>
        private void SafeAddEvaluation(CMatchPlayer player, byte value)
        {
            if (player != null)
            {
                player.Evaluation += value;
            }
            else // DEBUG.
            {
                throw new System.Exception();
            }
        }

        private void SafeMinusEvaluation(CMatchPlayer player, byte value)
        {
            if (player != null)
            {
                player.Evaluation -= value;
            }
            else// DEBUG.
            {
                throw new System.Exception();
            }
        }

        /// <summary>
        /// Highlights are appended to the record in call order. The player must be non-null, and
        /// the home or away side is taken from the player's manager CSN.
        /// </summary>
        private void AddHighlight(int nTime, HIGHLIGHT type, CMatchPlayer player, MatchRecord record)
        {
            MatchHighlight highlight = new MatchHighlight();
            highlight.Type = type;
            highlight.EventTime = nTime;
            highlight.nManagerCSN = player.m_nCSN;
            highlight.nPlayerSrl = player.m_nPlayerSrl;
            highlight.nPlayerID = player.m_nPlayerID;
            highlight.IsHomeTeam = MatchData.IsHomeTeam(highlight.nManagerCSN);

            record.highlight.Add(highlight);
        }

        private bool CheckValidShootOnTarget(int idx)
        {
            // The test reads the stored id at idx. A goal or penalty goal is always on target, and
            // a save counts only when CheckValidSuperSave accepts it.
            if (resultNode[idx].Id == EventNodeID.eEventGoal || resultNode[idx].Id == EventNodeID.eEventPenaltyGoal || CheckValidSuperSave(idx))
            {
                return true;
            }

            return false;
        }

        // for GK.
        private bool CheckValidSuperSave(int idx)
        {
            // A goalkeeper catch always qualifies. A punch qualifies unless the next stored entry
            // is a goal or penalty goal. Every other id returns false.
            if (resultNode[idx].Id == EventNodeID.eEventBallCatchGK)
            {
                return true;
            }
            else if (resultNode[idx].Id == EventNodeID.eEventPunchingGK)
            {
                if (idx + 1 >= resultNode.Count) // 정규시간 종료와 동시에 펀칭.
                {
                    return true;
                }
                if (resultNode[idx + 1].Id != EventNodeID.eEventPenaltyGoal && resultNode[idx + 1].Id != EventNodeID.eEventGoal)
                {
                    return true;
                }
            }

            return false;
        }

        // for Passer
        private bool FindValidPasser(int idx, out CMatchPlayer player)
        {
            // This works only for pass events. A pass-catch credits its own playerB, and a plain
            // pass credits the previous entry's playerA when that entry is also a pass. Every
            // other case returns false with player left null.
            player = null;

            if (resultNode[idx].Id != EventNodeID.eEventPassCatch && resultNode[idx].Id != EventNodeID.eEventPass)
            {
                return false;
            }            

            if (resultNode[idx].Id == EventNodeID.eEventPassCatch)
            {                
                MatchContext context = resultContext[idx];
                if (context.playerB != null)
                {
                    player = MatchData.GetPlayer(context.playerB.m_nCSN, context.playerB.m_nPlayerSrl);
                    return true;
                }
            }
            
            if (resultNode[idx].Id == EventNodeID.eEventPass && idx > 0 && resultNode[idx - 1].Id == EventNodeID.eEventPass)
            {                
                MatchContext context = resultContext[idx - 1];
                if (context.playerA != null)
                {
                    player = MatchData.GetPlayer(context.playerA.m_nCSN, context.playerA.m_nPlayerSrl);
                    return true;
                }
            }            

            return false;
        }

        // for Assistor
        private bool FindValidAssistor(int idx, out CMatchPlayer player)
        {
            // Only a stored eEventGoal at idx starts a search. The search walks backwards,
            // skipping punches, crossbars and shots, and the first other entry decides. For
            // example, with PassCatch at 3, Shoot at 4, PunchingGK at 5 and Goal at 6, it skips 5
            // and 4 and returns playerB of entry 3. A Steal at 3 would give false, and so does
            // reaching the start without a decision.
            player = null;

            if (resultNode[idx].Id != EventNodeID.eEventGoal)
            {
                return false;
            }

            for (int j = idx - 1; j >= 0; j--)
            {
                if (resultNode[j].Id == EventNodeID.eEventPunchingGK || resultNode[j].Id == EventNodeID.eEventCrossbar) // 리바운드 슛이었을 수도.
                {
                    continue;
                }

                if (resultNode[j].Id == EventNodeID.eEventShoot) // 프리킥 슛이었을 수도.
                {
                    continue;
                }

                // assist 지급은 최소한 1개의 eEventPassCatch 하마 -> 슛 -> 펀칭/크로스바 -> eEventGoal 만족해야한다.
                if (resultNode[j].Id == EventNodeID.eEventPassCatch)
                {
                    MatchContext context = resultContext[j];
                    if (context.playerB != null)
                    {
                        player = MatchData.GetPlayer(context.playerB.m_nCSN, context.playerB.m_nPlayerSrl);
                    }

                    return true;
                }
                else
                {
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Any CSN that IsHomeTeam does not accept, including an unknown one, updates the away
        /// side.
        /// </summary>
        public void UpdateMatchDataTeam(CMatchDataTeam data)
        {
            if (MatchData.IsHomeTeam(data.nManagerCSN))
            {
                MatchData.HomeInfo.Update(data);
            }
            else
            {
                MatchData.AwayInfo.Update(data);
            }
        }
    }
}
