/*
 * A singleton that owns the talent buttons and answers level and prerequisite questions from the
 * saved talent data and the talent table. Init must run first: it stores the save data and gives
 * each listed button its level, maximum and state. TalentBtn and TalentBarMgr query it afterwards.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class TalentBtnMgr : TMonoSingleton<TalentBtnMgr>
    {
        private TalentData m_TalentRecordData;

        public System.Collections.Generic.List <TalentBtn> m_TalentBtnList = new System.Collections.Generic.List<TalentBtn> ();

        public void Init (TalentData talentData)
        {
            m_TalentRecordData = talentData;
            foreach (TalentBtn btn in m_TalentBtnList)
            {
                int talentLevel = GetTalentLevel ((int)btn.m_TalentType);
                int talentMaxLevel = GetTalentMaxLevel (btn.m_TalentType);
                TalentBtn.BtnState btnState = GetBtnState (btn.m_TalentType);
                btn.Init (btnState, talentLevel, talentMaxLevel);
            }
        }

        /// <summary>
        /// The prerequisite is checked first, so a talent whose prerequisite is short stays Locked
        /// even at its maximum level. Otherwise, a level at or above the maximum gives MaxLevel,
        /// and anything lower gives Unlocked.
        /// </summary>
        public TalentBtn.BtnState GetBtnState(TalentData.TalentType type)
        {
            if(IsDependedTalentLevelEnough(type).Equals(false))
            {
                return TalentBtn.BtnState.Locked;
            }
            if(IsTalentMaxLevel(type).Equals(true))
            {
                return TalentBtn.BtnState.MaxLevel;
            }
            return TalentBtn.BtnState.Unlocked;
        }

        public bool IsTalentMaxLevel(TalentData.TalentType type)
        {
            int talentLevel = GetTalentLevel ((int)type);
            int maxTalentLevel = GetTalentMaxLevel (type);
            return talentLevel >= maxTalentLevel;
        }

        public bool IsDependedTalentLevelEnough(TalentData.TalentType type)
        {
            TDTalentTable.Data talentData = TDTalentTable.GetTalentData (type);
            int needTalentId = talentData.prerequisiteTalent;
            // A prerequisite id of zero or below means there is none, so the check passes. For
            // example, prerequisite 3 needing level 2 with a saved level of 1 returns false.
            if (needTalentId <= 0)
            {
                return true;
            }
            int dependedTalentLevel = GetTalentLevel (needTalentId);
            int dependedTalentNeedLevel = talentData.prerequisiteTalentLv;
            return dependedTalentLevel >= dependedTalentNeedLevel;
        }

        public int GetTalentLevel(int talentId)
        {
            // Reads the data passed to Init, which is still null before Init runs.
            int levelRecord = m_TalentRecordData.GetTalentLevel (talentId);
            return levelRecord;
        }

        public int GetTalentMaxLevel (TalentData.TalentType type)
        {
            TDTalentTable.Data talentData = GetTalentData (type);
            return talentData.talentMaxLv;
        }

        public int GetDependedTalentId (TalentData.TalentType type)
        {
            TDTalentTable.Data talentData = GetTalentData (type);
            return talentData.prerequisiteTalent;
        }

        public int GetDependedTalentNeedLevel (TalentData.TalentType type)
        {
            TDTalentTable.Data talentData = GetTalentData (type);
            return talentData.prerequisiteTalentLv;
        }

        /// <summary>
        /// The maximum-level and prerequisite getters read the table through this method.
        /// </summary>
        public TDTalentTable.Data GetTalentData(TalentData.TalentType type)
        {
            TDTalentTable.Data talentData = TDTalentTable.GetTalentData(type);
            return talentData;
        }
    }
}
