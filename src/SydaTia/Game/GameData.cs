using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// The saved game: the five data parts, saved together by GameDataHandler. The last play time
    /// is kept apart in PlayerPrefs under Define.LAST_PLAY_TIME.
    /// </summary>
    public class GameData
    {
        public PlayerInfoData m_PlayerInfoData = new PlayerInfoData();
        public ShipBoughtData m_ShipBoughtData = new ShipBoughtData();
        public TalentData m_TalentData = new TalentData();
        public ShipInUseData m_ShipInUseData = new ShipInUseData();
        public AreaUnlockData m_AreaUnlockData = new AreaUnlockData();

        /// <summary>
        /// Milliseconds since 1970 as text (UnityExtensions.GetTimeStamp); empty before the first
        /// record.
        /// </summary>
        public static string LastPlayTimeString
        {
            get { return PlayerPrefs.GetString(Define.LAST_PLAY_TIME, string.Empty); }
            set { PlayerPrefs.SetString(Define.LAST_PLAY_TIME, value); }
        }

        /// <summary>
        /// A new save: each part starts from its defaults.
        /// </summary>
        public void SetDefaultValue()
        {
            m_PlayerInfoData.SetDefaultValue();
            m_ShipBoughtData.SetDefaultValue();
            m_TalentData.SetDefaultValue();
            m_ShipInUseData.SetDefaultValue();
            m_AreaUnlockData.SetDefaultValue();
        }
    }
}
