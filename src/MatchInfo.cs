/*
 * Match result records that are copied and serialised field by field. MatchHighlight holds one
 * timed event and sorts by time, MatchStatistics holds team totals, and MatchRecordPlayer holds
 * one player's match line. MatchRecordTeam gathers a team's statistics, squad of match players,
 * player records and manager info. Its EncodeInto and DecodeFrom walk these in one fixed order, so
 * the two methods have to stay matched.
 */
using System;
using System.Collections.Generic;

public class MatchHighlight : IComparable<MatchHighlight>
{
    public MatchHighlight()
    { }

    public MatchHighlight(MatchHighlight pSrc)
    {
        this.nManagerCSN = pSrc.nManagerCSN;
        this.nPlayerSrl = pSrc.nPlayerSrl;
        this.EventTime = pSrc.EventTime;
        this.IsHomeTeam = pSrc.IsHomeTeam;
        this.nPlayerID = pSrc.nPlayerID;
        this.nJerseyNumber = pSrc.nJerseyNumber;
        this.Type = pSrc.Type;
    }

    public int nManagerCSN { get; set; }
    public long nPlayerSrl { get; set; }
    public int EventTime { get; set; }
    public bool IsHomeTeam { get; set; }
    public int nPlayerID { get; set; }
    public byte nJerseyNumber { get; set; }
    public HIGHLIGHT Type { get; set; }

    /// <summary>
    /// Sorts by EventTime ascending, and at equal times by Type descending. Events at 12 and 30 put
    /// 12 first, and two events at 30 with Type 3 and Type 1 put Type 3 first.
    /// </summary>
    public int CompareTo(MatchHighlight comp)
    {
        if (comp.EventTime != this.EventTime)
        {
            return this.EventTime - comp.EventTime;
        }

        return (int)comp.Type - (int)this.Type;
    }

    /// <summary>
    /// Reads a 4-byte nManagerCSN, 8-byte serial, 4-byte time, 1-byte home flag, 4-byte player id,
    /// 1-byte jersey and 1-byte type, the same layout EncodeInto writes.
    /// </summary>
    public void DecodeFrom(NetworkModule.InPacket iPacket)
    {
        this.nManagerCSN = (int)iPacket.Decode4();
        this.nPlayerSrl = (long)iPacket.Decode8();
        this.EventTime = (int)iPacket.Decode4();
        // Any nonzero byte reads as true; EncodeInto writes the flag back as exactly 1 or 0.
        this.IsHomeTeam = !(iPacket.Decode1() == 0);
        this.nPlayerID = (int)iPacket.Decode4();
        this.nJerseyNumber = iPacket.Decode1();
        this.Type = (HIGHLIGHT)iPacket.Decode1();
    }


    public void EncodeInto(NetworkModule.OutPacket oPacket)
    {
        oPacket.Encode4(this.nManagerCSN);
        oPacket.Encode8(this.nPlayerSrl);
        oPacket.Encode4(this.EventTime);
        byte isHomeTeam = this.IsHomeTeam ? (byte)1 : (byte)0;
        oPacket.Encode1(isHomeTeam);
        oPacket.Encode4(this.nPlayerID);
        oPacket.Encode1(this.nJerseyNumber);
        oPacket.Encode1((byte)this.Type);

    }

}

public class MatchStatistics
{
    public MatchStatistics()
    {
        Clear();
    }

    public MatchStatistics(MatchStatistics arg)
    {
        this.Posession = arg.Posession;
        this.ShootCount = arg.ShootCount;
        this.ValidShootCount = arg.ValidShootCount;
        this.PassCount = arg.PassCount;
        this.Freekick = arg.Freekick;
        this.CornerKick = arg.CornerKick;
        this.SuperSave = arg.SuperSave;
        this.Tackle = arg.Tackle;        
        this.Goal = arg.Goal;
        this.Assist = arg.Assist;
        this.ShootoutGoal = arg.ShootoutGoal;
    }
    public int Posession { get; set; }
    public int ShootCount { get; set; }
    public int ValidShootCount { get; set; }
    public int PassCount { get; set; }
    public int Freekick { get; set; }
    public int CornerKick { get; set; }
    public int SuperSave { get; set; }
    public int Tackle { get; set; }
    public byte Goal { get; set; }
    public byte Assist { get; set; }
    public byte ShootoutGoal { get; set; }

    /// <summary>
    /// Eight 4-byte counters followed by three 1-byte counts, so Goal, Assist and ShootoutGoal can
    /// only hold 0 to 255.
    /// </summary>
    public void DecodeFrom(NetworkModule.InPacket iPacket)
    {
        this.Posession = (int)iPacket.Decode4();
        this.ShootCount = (int)iPacket.Decode4();
        this.ValidShootCount = (int)iPacket.Decode4();
        this.PassCount = (int)iPacket.Decode4();
        this.Freekick = (int)iPacket.Decode4();
        this.CornerKick = (int)iPacket.Decode4();
        this.SuperSave = (int)iPacket.Decode4();
        this.Tackle = (int)iPacket.Decode4();
        this.Goal = iPacket.Decode1();
        this.Assist = iPacket.Decode1();
        this.ShootoutGoal = iPacket.Decode1();
    }

    public void EncodeInto(NetworkModule.OutPacket oPacket)
    {
        oPacket.Encode4(this.Posession);
        oPacket.Encode4(this.ShootCount);
        oPacket.Encode4(this.ValidShootCount);
        oPacket.Encode4(this.PassCount);
        oPacket.Encode4(this.Freekick);
        oPacket.Encode4(this.CornerKick);
        oPacket.Encode4(this.SuperSave);
        oPacket.Encode4(this.Tackle);
        oPacket.Encode1(this.Goal);
        oPacket.Encode1(this.Assist);
        oPacket.Encode1(this.ShootoutGoal);
    }

    public void Clear()
    {
        this.Posession = 0;
        this.ShootCount = 0;
        this.ValidShootCount = 0;
        this.PassCount = 0;
        this.Freekick = 0;
        this.CornerKick = 0;
        this.SuperSave = 0;
        this.Tackle = 0;
        this.Goal = 0;
        this.Assist = 0;
        this.ShootoutGoal = 0;
    }
}

public class MatchRecordPlayer : IComparable<MatchRecordPlayer>
{
    /// <summary>
    /// Copied by the copy constructor but neither encoded nor decoded, so after DecodeFrom it keeps
    /// whatever value the object already had.
    /// </summary>
    public int nManagerCSN;
    public long nPlayerSrl;
    public int nPlayerID;
    public short nPosition;
    public byte nJerseyNumber;
    public int nLevel;
    public int nStats;
    public int nSkillID;
    public byte nGoal;
    public byte nAssist;
    public byte fEvaluation;
    public byte bMoM;
    public byte nTendency;

    public MatchRecordPlayer()
    {
    }

    public MatchRecordPlayer(MatchRecordPlayer pSrc)
    {
        this.nManagerCSN = pSrc.nManagerCSN;
        this.nPlayerSrl = pSrc.nPlayerSrl;
        this.nPlayerID = pSrc.nPlayerID;
        this.nPosition = pSrc.nPosition;
        this.nJerseyNumber = pSrc.nJerseyNumber;
        this.nLevel = pSrc.nLevel;
        this.nStats = pSrc.nStats;
        this.nSkillID = pSrc.nSkillID;
        this.nGoal = pSrc.nGoal;
        this.nAssist = pSrc.nAssist;
        this.fEvaluation = pSrc.fEvaluation;
        this.bMoM = pSrc.bMoM;
        this.nTendency = pSrc.nTendency;
    }

    public void DecodeFrom(NetworkModule.InPacket iPacket)
    {
        this.nPlayerSrl = (long)iPacket.Decode8();
        this.nPlayerID = (int)iPacket.Decode4();
        this.nPosition = (short)iPacket.Decode2();
        this.nJerseyNumber = iPacket.Decode1();
        this.nLevel = (int)iPacket.Decode4();
        this.nStats = (int)iPacket.Decode4();
        this.nSkillID = (int)iPacket.Decode4();
        this.nGoal = iPacket.Decode1();
        this.nAssist = iPacket.Decode1();
        this.fEvaluation = iPacket.Decode1();
        this.bMoM = iPacket.Decode1();
        this.nTendency = iPacket.Decode1();
    }

    public void EncodeInto(NetworkModule.OutPacket oPacket)
    {
        oPacket.Encode8(this.nPlayerSrl);
        oPacket.Encode4(this.nPlayerID);
        oPacket.Encode2(this.nPosition);
        oPacket.Encode1(this.nJerseyNumber);
        oPacket.Encode4(this.nLevel);
        oPacket.Encode4(this.nStats);
        oPacket.Encode4(this.nSkillID);
        oPacket.Encode1(this.nGoal);
        oPacket.Encode1(this.nAssist);
        oPacket.Encode1(this.fEvaluation);
        oPacket.Encode1(this.bMoM);
        oPacket.Encode1(this.nTendency);
    }

    /// <summary>
    /// Orders records by nPosition ascending, so in a sorted list position 1 comes before position
    /// 4.
    /// </summary>
    public int CompareTo(MatchRecordPlayer other)
    {
        return this.nPosition.CompareTo(other.nPosition);
    }
}

public class MatchRecordTeam
{
    public MatchRecordTeam()
    {
        this.managerInfo = new BaseManagerInfo();
        this.statistics = new MatchStatistics();
        this.squad = new Dictionary<long, F1SimulationEngine.CMatchPlayer>();
        this.mRecordPlayer = new Dictionary<long, MatchRecordPlayer>();
    }

    /// <summary>
    /// Makes new objects for the statistics, squad players and player records. managerInfo is the
    /// same BaseManagerInfo instance as the source's, so a later DecodeFrom on either team rewrites
    /// the manager info seen by both.
    /// </summary>
    public MatchRecordTeam(MatchRecordTeam pSrc)
    {
        this.nManagerCSN = pSrc.nManagerCSN;
        this.statistics = new MatchStatistics(pSrc.statistics);

        this.squad = new Dictionary<long, F1SimulationEngine.CMatchPlayer>();
        foreach (KeyValuePair<long, F1SimulationEngine.CMatchPlayer> el in pSrc.squad)
        {
            this.squad.Add(el.Key, new F1SimulationEngine.CMatchPlayer(el.Value));
        }

        this.mRecordPlayer = new Dictionary<long, MatchRecordPlayer>();
        foreach (KeyValuePair<long, MatchRecordPlayer> el in pSrc.mRecordPlayer)
        {
            this.mRecordPlayer.Add(el.Key, new MatchRecordPlayer(el.Value));
        }

        this.managerInfo = pSrc.managerInfo;
    }

    /// <summary>
    /// Uses the caller's dictionary itself as squad rather than copying it, so changes on either
    /// side show in both; nManagerCSN stays 0.
    /// </summary>
    public MatchRecordTeam(Dictionary<long, F1SimulationEngine.CMatchPlayer> playerList)
    {
        this.squad = playerList;
        this.statistics = new MatchStatistics();
        this.mRecordPlayer = new Dictionary<long, MatchRecordPlayer>();
        this.managerInfo = new BaseManagerInfo();
    }

    /// <summary>
    /// Each collection is written as a 4-byte count, then an 8-byte key and the object's own
    /// encoding for each entry, in the dictionary's enumeration order.
    /// </summary>
    public void EncodeInto(NetworkModule.OutPacket oPacket)
    {
        oPacket.Encode4(this.nManagerCSN);
        statistics.EncodeInto(oPacket); 

        oPacket.Encode4(this.squad.Count);
        foreach (long key in this.squad.Keys)
        {
            F1SimulationEngine.CMatchPlayer obj = squad[key];

            oPacket.Encode8(key);
            obj.EncodeInto(oPacket);
        }

        oPacket.Encode4(this.mRecordPlayer.Count);
        foreach (long key in this.mRecordPlayer.Keys)
        {
            MatchRecordPlayer obj = this.mRecordPlayer[key];

            // The dictionary key is sent separately from the record's own nPlayerSrl, and nothing
            // here checks that the two agree.
            oPacket.Encode8(key);
            obj.EncodeInto(oPacket);
        }

        this.managerInfo.EncodeInto(oPacket);
    }

    /// <summary>
    /// Needs statistics, squad, mRecordPlayer and managerInfo to be non-null, which the
    /// constructors provide when given non-null input. Existing entries are cleared first, and a
    /// key repeated in the packet makes Dictionary.Add throw.
    /// </summary>
    public void DecodeFrom(NetworkModule.InPacket iPacket)
    {
        this.nManagerCSN = (int)iPacket.Decode4();
        this.statistics.DecodeFrom(iPacket);

        this.squad.Clear();
        // The count was written from an int but is read back as unsigned.
        uint size = iPacket.Decode4();
        for (uint i = 0; i < size; ++i)
        {
            long serial = (long)iPacket.Decode8();
            F1SimulationEngine.CMatchPlayer matchPlayer = new F1SimulationEngine.CMatchPlayer();
            matchPlayer.DecodeFrom(iPacket);
            this.squad.Add(serial, matchPlayer);
        }

        this.mRecordPlayer.Clear();
        size = iPacket.Decode4();
        for (uint i = 0; i < size; ++i)
        {
            long nkey = (long)iPacket.Decode8();
            MatchRecordPlayer obj = new MatchRecordPlayer();
            obj.DecodeFrom(iPacket);
            this.mRecordPlayer.Add(nkey, obj);
        }

        // Manager info is read last, matching its place in EncodeInto.
        this.managerInfo.DecodeFrom(iPacket);
    }

    /// <summary>
    /// Returns null when no squad entry has that serial.
    /// </summary>
    public F1SimulationEngine.CMatchPlayer FindMatchPlayer(long serial) 
    {
		F1SimulationEngine.CMatchPlayer ret = null;
        if (this.squad.TryGetValue(serial, out ret))
        {
            return ret;
        }

		return null;
	}

    public int nManagerCSN;
    public MatchStatistics statistics;
    public Dictionary<long, F1SimulationEngine.CMatchPlayer> squad;
    public Dictionary<long, MatchRecordPlayer> mRecordPlayer;
    public BaseManagerInfo managerInfo;
}
