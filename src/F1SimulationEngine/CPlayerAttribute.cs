/*
 * Holds a player's fixed profile and variable ability scores and moves both through network
 * packets. TFPlayerConstAttr decodes physical, position and grade fields from the packet. It then
 * fills the names, nationality and birthdate from permanent player data keyed by nPlayerID and
 * derives nAge from that birthdate. TFPlayerVarAttr keeps eighteen scores: indices 0 to 5 for
 * offence, 6 to 11 for defence and 12 to 17 for PM, and its sum and add helpers use those ranges.
 */
using System;
using UnityEngine;
namespace F1SimulationEngine
{
    [System.Serializable]
    public struct TFPlayerConstAttr
    {
        public int nPlayerID;
        public string sLastName;
        public string sFirstName;
        public short nNationality;
        public string stBirthdate;
        public short nAge;
        public short nHeight;
        public short nHeightPercent;
        public short nWeight;
        public short nWeightPercent;

        public short nPreferPosition1;
        public short nPreferPosition2;
        public Foot nPreferredFoot;

        public short nGrade;
        public short nHeightDispersionFomula;
        public short nAgeRange;
        public short nHeightRange;
        public short nWeightRange;
        public short nPlayerScoreRange;


        /// <summary>
        /// Splits stBirthdate on '/' and takes the third part as the birth year, which it subtracts
        /// from the server clock's current year. Month and day are ignored, so before the birthday
        /// the result is one more than the true age. A string with fewer than three parts, a
        /// non-numeric year or a null birthdate makes the getter throw.
        /// </summary>
        public int Age
        {
            get
            {
                string[] strArr = stBirthdate.Split('/');
                int year = Convert.ToInt32(strArr[2]);
                return ServerTimer.Now.Year - year; 
            }
        }

        public string GetFullName()
        {
            return sFirstName + " " + sLastName;
        }

        /// <summary>
        /// Integer division truncates: nGrade 9250 gives (10000 - 9250) / 100 = 750 / 100 = 7, and
        /// a grade of 10000 gives 0.
        /// </summary>
        public int recycleQuality
        {
            get
            {
                return (10000 - nGrade) / 100;
            }
        }
		
        /// <summary>
        /// nPlayerID must already be set, because it is not read from the packet but drives the
        /// permanent-data lookup below. Since this is a struct, only the instance the call is made
        /// on changes, not copies taken earlier.
        /// </summary>
        public void DecodeFrom(NetworkModule.InPacket iPacket)
        {
            nHeight = (short)iPacket.Decode2();
            nWeight = (short)iPacket.Decode2();
            nPreferPosition1 = (short)iPacket.Decode2();
            nPreferPosition2 = (short)iPacket.Decode2();
            nPreferredFoot = (Foot)iPacket.Decode1();
            nGrade = (short)iPacket.Decode2();
            nHeightDispersionFomula = (short)iPacket.Decode2();
            nAgeRange = (short)iPacket.Decode2();
            nHeightRange = (short)iPacket.Decode2();
            nWeightRange = (short)iPacket.Decode2();
            nPlayerScoreRange = (short)iPacket.Decode2();

            TFPlayer pPermaData = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(nPlayerID);
            this.sLastName = pPermaData.caConstAttr.sLastName;
            this.sFirstName = pPermaData.caConstAttr.sFirstName;
            this.nNationality = pPermaData.caConstAttr.nNationality;
            this.stBirthdate = pPermaData.caConstAttr.stBirthdate;

            this.nAge = (short)this.Age;
        }

        /// <summary>
        /// Writes only the eleven fields DecodeFrom reads, in the same order and widths; the ID,
        /// names, nationality, birthdate and age are not sent.
        /// </summary>
        public void EncodeInto(NetworkModule.OutPacket oPacket)
        {
            oPacket.Encode2(nHeight);
            oPacket.Encode2(nWeight);
            oPacket.Encode2(nPreferPosition1);
            oPacket.Encode2(nPreferPosition2);
            oPacket.Encode1((byte)nPreferredFoot);
            oPacket.Encode2(nGrade);
            oPacket.Encode2(nHeightDispersionFomula);
            oPacket.Encode2(nAgeRange);
            oPacket.Encode2(nHeightRange);
            oPacket.Encode2(nWeightRange);
            oPacket.Encode2(nPlayerScoreRange);			
        }
    }

    [System.Serializable]
    public class TFPlayerVarAttr
    {
        public short[] aScore = new short[18];
        public TFPlayerVarAttr()
        {
            
        }

        /// <summary>
        /// Each 2-byte value read is added to the matching score in pPlayer.caVarAttr. A packet
        /// value of 15 against a stored 60 leaves 75, so this instance ends up holding that
        /// player's scores plus the packet's offsets.
        /// </summary>
        public void DecodeFrom(NetworkModule.InPacket iPacket, TFPlayer pPlayer)
        {
            for (int i = 0; i < 18; ++i)
            {
                this.aScore[i] = (short)iPacket.Decode2();
                this.aScore[i] += pPlayer.caVarAttr.aScore[i];
            }
        }

        public TFPlayerVarAttr Clone()
        {
            TFPlayerVarAttr pCloneObj = new F1SimulationEngine.TFPlayerVarAttr();
            for (int i = 0; i < 18; ++i)
            {
                pCloneObj.aScore[i] = this.aScore[i];
            }

            return pCloneObj;
        }
		
        public void DecodeFrom(NetworkModule.InPacket iPacket)
        {
            for (int i = 0; i < 18; ++i)
            {
                this.aScore[i] = (short)iPacket.Decode2();
            }
        }

        public void EncodeInto(NetworkModule.OutPacket oPacket)
        {
            for (int i = 0; i < 18; ++i)
            {
                oPacket.Encode2(this.aScore[i]);
            }
        }

        public short GetScore(Constant.PVAIDX _idx)
        {
            return this.aScore[(int)_idx];
        }

        public int GetStatSum()
        {
            int sum = GetOffenseStatSum() + GetDefenseStatSum() + GetPMStatSum();

            return sum;
        }
        
        public int GetCategoryScoreSum(Constant.ESCORE_CATEGORY _eType)
        {
            switch( _eType )
            {
                case Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_ATTACK:
                    {
                        return GetOffenseStatSum();
                    }
                case Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_DEFENSE:
                    {
                        return GetDefenseStatSum();
                    }
                case Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_PM:
                    {
                        return GetPMStatSum();
                    }
            }

            // Any category other than attack, defence or PM sums to 0.
            return 0;
        }
        
        public int GetOffenseStatSum()
        {
            int sum = 0;

            for (int i = 0; i <= 5; ++i)
                sum += this.aScore[i];

            return sum;
        }

        public int GetDefenseStatSum()
        {
            int sum = 0;

            for (int i = 6; i <= 11; ++i)
                sum += this.aScore[i];

            return sum;
        }

        public int GetPMStatSum()
        {
            int sum = 0;

            for (int i = 12; i <= 17; ++i)
                sum += this.aScore[i];

            return sum;
        }

        public void AddOffenseStat(short nValue)
        {
            for (int i = 0; i <= 5; ++i)
                this.aScore[i] += nValue;
        }

        public void AddDefenseStat(short nValue)
        {
            for (int i = 6; i <= 11; ++i)
                this.aScore[i] += nValue;
        }

        public void AddPMStat(short nValue)
        {
            for (int i = 12; i <= 17; ++i)
                this.aScore[i] += nValue;
        }

        /// <summary>
        /// Each product is cast back to short, which drops the fraction: a score of 55 times 0.9
        /// gives 49.5 and is stored as 49.
        /// </summary>
        public void MultiplyAllStat(float fValue)
        {
            for (int i = 0; i < 18; ++i)
                this.aScore[i] = (short)(this.aScore[i] * fValue);
        }
    }

}
