/*
 * Holds one skill level's data. Only nBaseID, nParam1 and nParam2 are carried by the copy
 * constructor and the packet methods, always in that order, and the level is derived as nSkillID
 * minus nBaseID.
 */
using System;

namespace F1SimulationEngine {
    [Serializable]
    public class TFSkillLevel {
        public int nSkillID;        // 實際技能 (ex skillA=110310) 
        public int nBaseID;         // 抽獎給的ID (ex skillA = 303101)
        public uint nExp;            // skillA發動機率 
        public int nEffectID;       // skillA id
        public int nParam1;
        public int nParam2;
        public string sName;
        public int nNameStringID;
        public string sIconL;
        public string sIconS;
        public string sSkillExplane;
        public int sSkillExplaneStringID;
        public int nPCost;          //P點的精消耗
        public int nCashCost;       //技能解鎖需要的現金
        public bool bMidSpecificPosition;   //是否能裝備在中後場
        public bool bDefSpecificPosition;   //是否能裝備在後衛
        public bool bStSpecificPosition;    //是否能裝備在前鋒
        public bool bGkSpecificPosition;    //是否能裝備在守門員
        public bool bAllSpecificPosition;   //是否能裝备在隨意位置
		
        public TFSkillLevel() {

        }

        /// <summary>
        /// Copies only the three wire fields, so nSkillID, the names, the costs and the position
        /// flags stay at their defaults.
        /// </summary>
        public TFSkillLevel(TFSkillLevel skill) {
            nBaseID = skill.nBaseID;
            nParam1 = skill.nParam1;
            nParam2 = skill.nParam2;
        }
        #region Network Interface
        /// <summary>
        /// Writes three ints in the same order that DecodeFrom reads them, so the two methods must
        /// change together.
        /// </summary>
        public void EncodeInto(NetworkModule.OutPacket oPacket) {
            oPacket.Encode4(nBaseID);
            oPacket.Encode4(nParam1);
            oPacket.Encode4(nParam2);
        }

        public void DecodeFrom(NetworkModule.InPacket iPacket) {
            nBaseID = (int)iPacket.Decode4();
            nParam1 = (int)iPacket.Decode4();
            nParam2 = (int)iPacket.Decode4();
        }
        #endregion
        /// <summary>
        /// 1005 and 1000 would give level 5; neither the copy constructor nor DecodeFrom sets
        /// nSkillID.
        /// </summary>
        public int GetLevel() {
            return nSkillID - nBaseID;
        }
    }
}
