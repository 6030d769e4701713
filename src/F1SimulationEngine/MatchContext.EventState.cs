/*
 * Adds per-side event slots to MatchContext. For each of sides A and B it holds the assisting, F1,
 * F2, fouling, goalkeeping and injured players, plus float timings for these roles, some split
 * into before and after values. Neither MatchContext constructor, nor EncodeInto or DecodeFrom,
 * touches these fields, so a copied or decoded context starts them at their defaults.
 */
namespace F1SimulationEngine
{
    using System;

    public partial class MatchContext
    {
        public float FirstHalfTime;
        public uint FirstHalfTimeAdd;
        public uint match_id_for_log;
        public CMatchPlayer playerAAssist;
        public CMatchPlayer playerAF1;
        public CMatchPlayer playerAF2;
        public CMatchPlayer playerAFoul;
        public CMatchPlayer playerAGoalKeeper;
        public CMatchPlayer playerAInjured;
        public CMatchPlayer playerBAssist;
        public CMatchPlayer playerBF1;
        public CMatchPlayer playerBF2;
        public CMatchPlayer playerBFoul;
        public CMatchPlayer playerBGoalKeeper;
        public CMatchPlayer playerBInjured;
        public float timeA;
        public float timeAssist;
        public float timeAssistAfter;
        public float timeAssistBefore;
        public float timeB;
        public float timeBlockBefore;
        public float timeF1;
        public float timeF1After;
        public float timeF1Before;
        public float timeF2;
        public float timeF2After;
        public float timeF2Before;
        public float timeFoul;
        public float timeGoalKeeper;
        public float timeGoalKeeperBefore;
        public float timeInjured;
        public float timeInjuredAfter;
        public float timeInjuredBefore;
    }
}
