/*
 * Keeps a play time total across sessions. Awake loads the saved total from PlayerPrefs as a
 * string, and Update tracks seconds since startup. OnDestroy adds the two and saves the sum back.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class TimeRecordMgr : TMonoSingleton<TimeRecordMgr>
    {
        private long m_GameRecordTime;
        private float m_CurGameTime;

        public long CurGameTime
        {
            // Truncates fractional seconds; for example, 12.9 becomes 12.
            get { return (long)m_CurGameTime; }
        }

        public long GameTotalTime
        {
            get
            {
                return CurGameTime + m_GameRecordTime;
            }
        }

        private string m_StrGameRecordTime = string.Empty;
        private string m_StrTimeRecordName= "m_StrTimeRecordName";

        private void Awake()
        {
            m_StrGameRecordTime =  PlayerPrefs.HasKey(m_StrTimeRecordName) ? 
                    PlayerPrefs.GetString(m_StrTimeRecordName) : "0";
            // A missing key gives "0"; a stored string that is not a whole number makes long.Parse
            // throw.
            m_GameRecordTime = long.Parse(m_StrGameRecordTime);
        }

        private void Update()
        {
            if (Time.time.Equals(0)) return;
            m_CurGameTime = Time.time;
        }

        private void OnDestroy()
        {
            PlayerPrefs.SetString(m_StrTimeRecordName,(m_GameRecordTime+CurGameTime).ToString() );
        }
    }
}
