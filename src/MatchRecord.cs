/*
 * Holds one match's result: league, round and slot ids, a highlight list and a record for each
 * team. It can be built empty, deep-copied from another record, or seeded from simulation match
 * data with each side's squad and manager CSN. Lookups by manager CSN or player serial check home
 * before away. Encoding and decoding share one field order, and decoding sorts the highlights
 * after reading them.
 */
using System;
using System.Collections.Generic;

public class MatchRecord {
    public int nLeagueID;
    public byte nRound;
    public byte nMatchSlot;
    /// <summary>
    /// Neither the copy constructor nor the packet methods carry this flag.
    /// </summary>
    public bool nReceived;

    public MatchRecordTeam sHomeTeamRecord;
    public MatchRecordTeam sAwayTeamRecord;

    public List<MatchHighlight> highlight;

    public MatchRecord() {
        highlight = new List<MatchHighlight>();
        sAwayTeamRecord = new MatchRecordTeam();
        sHomeTeamRecord = new MatchRecordTeam();
    }

    public MatchRecord(MatchRecord record) {
        nLeagueID = record.nLeagueID;
        nRound = record.nRound;
        nMatchSlot = record.nMatchSlot;

        // Each highlight is cloned, so the copy and the source don't share entries.
        highlight = new List<MatchHighlight>();
        foreach (var item in record.highlight) {
            highlight.Add(new MatchHighlight(item));
        }

        sAwayTeamRecord = new MatchRecordTeam(record.sAwayTeamRecord);
        sHomeTeamRecord = new MatchRecordTeam(record.sHomeTeamRecord);
    }

    /// <summary>
    /// The league, round and slot ids stay zero here, and highlights start empty.
    /// </summary>
    public MatchRecord(F1SimulationEngine.CMatchData matchData) {
        highlight = new List<MatchHighlight>();
        sHomeTeamRecord = new MatchRecordTeam(matchData.HomeInfo.squad);
        sHomeTeamRecord.nManagerCSN = matchData.HomeInfo.nManagerCSN;
        sAwayTeamRecord = new MatchRecordTeam(matchData.AwayInfo.squad);
        sAwayTeamRecord.nManagerCSN = matchData.AwayInfo.nManagerCSN;
    }

    // 都沒中回傳 null
    public MatchStatistics GetStatistics(int nManagerCSN) {
        // Home is checked first, so if both sides have the same CSN, the home statistics are
        // returned.
        if (sHomeTeamRecord.nManagerCSN == nManagerCSN) {
            return sHomeTeamRecord.statistics;
        }

        if (sAwayTeamRecord.nManagerCSN == nManagerCSN) {
            return sAwayTeamRecord.statistics;
        }

        return null;
    }

    public F1SimulationEngine.CMatchPlayer FindMatchPlayer(long serial) {
        // The away side is searched only when the home lookup returns null.
        return sHomeTeamRecord.FindMatchPlayer(serial) ?? sAwayTeamRecord.FindMatchPlayer(serial);
    }

    public MatchReward.Outcome WhoisWinner() {
        int homeTotalGoal = sHomeTeamRecord.statistics.Goal;
        int awayTotalGoal = sAwayTeamRecord.statistics.Goal;

        int homeShootoutGoal = sHomeTeamRecord.statistics.ShootoutGoal;
        int awayShootoutGoal = sAwayTeamRecord.statistics.ShootoutGoal;

        // Regular goals decide first. With goals at 2-2 and a 4-3 shootout, home wins. At 1-1 with
        // both shootout counts zero, the result is a draw.
        if (homeTotalGoal > awayTotalGoal) {
            return MatchReward.Outcome.HOMEWIN;
        } else if (homeTotalGoal < awayTotalGoal) {
            return MatchReward.Outcome.AWAYWIN;
        } else if (homeShootoutGoal == 0 && awayShootoutGoal == 0) {
            return MatchReward.Outcome.DRAW;
        } else if (homeShootoutGoal > awayShootoutGoal) {
            return MatchReward.Outcome.HOMEWIN;
        } else if (homeShootoutGoal < awayShootoutGoal) {
            return MatchReward.Outcome.AWAYWIN;
        } else {
            // Reached only when the shootout counts are equal and non-zero, e.g. 3-3, which yields
            // HOMEWIN.
            return MatchReward.Outcome.HOMEWIN;
        }
    }

    #region Network Interface
    public void DecodeFrom(NetworkModule.InPacket iPacket) {
        nLeagueID = (int)iPacket.Decode4();
        nRound = iPacket.Decode1();
        nMatchSlot = iPacket.Decode1();

        // Clearing first stops a repeated decode from appending to the old highlights.
        highlight.Clear();
        int nCntByToSend = (int)iPacket.Decode4();
        for (int i = 0; i < nCntByToSend; i++) {
            MatchHighlight tempHightlight = new MatchHighlight();
            tempHightlight.DecodeFrom(iPacket);
            highlight.Add(tempHightlight);
        }

        // Sorts with MatchHighlight's default comparer, so the list order can differ from the wire
        // order, and a later EncodeInto writes the sorted order.
        highlight.Sort();
        sHomeTeamRecord.DecodeFrom(iPacket);
        sAwayTeamRecord.DecodeFrom(iPacket);
    }

    /// <summary>
    /// The layout is a 4-byte league, 1-byte round, 1-byte slot, a 4-byte highlight count, the
    /// highlights, then the home and away records, matching DecodeFrom.
    /// </summary>
    public void EncodeInto(NetworkModule.OutPacket oPacket) {
        oPacket.Encode4(nLeagueID);
        oPacket.Encode1(nRound);
        oPacket.Encode1(nMatchSlot);
        oPacket.Encode4(highlight.Count);
        for (int i = 0; i < highlight.Count; i++) {
            MatchHighlight actionInfo = highlight[i];
            actionInfo.EncodeInto(oPacket);
        }
        sHomeTeamRecord.EncodeInto(oPacket);
        sAwayTeamRecord.EncodeInto(oPacket);
    }
    #endregion
}
