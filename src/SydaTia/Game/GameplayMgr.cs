/*
 * Runs the game session. InitGameplay sets up tables, data and managers, loads the world in a
 * coroutine and subscribes to events. On each resume, CheckTimeReward measures time away from the
 * stored last-play stamp, may open the offline earnings panel, and restarts a timer that saves
 * data and refreshes that stamp every minute.
 */
namespace SydaTia.Game
{
    using UnityEngine;
    using SydaTia.Game;
    using Ixberex;
    using UnityEngine.SceneManagement;
    using System;
    using System.Collections;

    public class GameplayMgr : TMonoSingleton<GameplayMgr>
    {
        [SerializeField] Transform m_EntityRoot;
        [SerializeField] GameObject m_Water;

        /// <summary>
        /// Id of the repeating save timer, kept so that StartTimeRecord can cancel it before
        /// posting a new one.
        /// </summary>
        int m_GameplayTimer = 0;
        bool m_IsBgMusicPlaying = false;

        public static bool s_UseMultiSceneMode = false;

        /// <summary>
        /// Set by OnWatchingAD events; while true, a resume skips the offline reward check.
        /// </summary>
        bool m_IsWatchingAD = false;

        /// <summary>
        /// Minimum offline seconds from the config table; the gap must be strictly larger than this
        /// to earn the reward.
        /// </summary>
        private int GetShowTimeRewardMinTime
        {
            get
            {
                return TDGlobalConfigTable.GetOfflineLeastTime();
            }
        }

        #region Engine Event

        #region TMonoBasedEvent
        protected void OnApplicationPauseChange(int key, params object[] args)
        {
            bool lIsPaused = (bool)args[0];

            if (!lIsPaused)
            {
                Log.i("Game Unpause.");

                if(m_IsWatchingAD)
                {
                    Log.w("Is watching ad, OfflineEarnPanel should not prop");
                    return;
                }

                CheckTimeReward();
            }
        }
        #endregion

        #endregion

        #region Public

        public void InitGameplay()
        {
            TDTalentTable.Init();
            TDMonsterTable.Init();
            TDTreasureBoxConfigTable.Init();

            GameDataMgr.S.Init();

            EffectMgr.S.Init();

            ShipsMgr.S.Init();
            MonstersMgr.S.Init();
            TreasureBoxesMgr.S.Init();

            WorldBgController.S.Init();

            TPMgr.S.Init();

            UILoader.S.Init();

            I18Mgr.S.SwitchLanguage(SystemLanguage.English);

            StartCoroutine(LoadWorldScene());

            RegisterEvent();
        }

        #endregion

        #region Private
        private void RegisterEvent()
        {
            EventSystem.S.Register(EngineEventID.OnApplicationPauseChange, OnApplicationPauseChange);

            EventSystem.S.Register(EventID.OnNewWorldUnlocked, HandleEvent);
            EventSystem.S.Register(EventID.OnWatchingAD, HandleEvent);
        }

        /// <summary>
        /// In multi-scene mode the world scene is loaded additively and one frame is yielded,
        /// because LoadScene finishes on the next frame; the world is then built under m_EntityRoot
        /// and music starts.
        /// </summary>
        private IEnumerator LoadWorldScene()
        {
            if (s_UseMultiSceneMode)
            {
                SceneManager.LoadScene("WorldScene", LoadSceneMode.Additive);

                yield return null;

                Scene worldScene = SceneManager.GetSceneByName("WorldScene");
                Scene main = SceneManager.GetSceneByName("Game");
            }

            WorldLoader.S.LoadWorld(m_EntityRoot);

            MusicMgr.S.PlayBgMusic();
            MusicMgr.S.StartPlayWaveSound();
        }

        public void CheckTimeReward()
        {
            // An empty stored stamp means there is no earlier record, so no reward is computed and
            // only the timer starts.
            string lastPlayTimeString = GameData.LastPlayTimeString;
            if (!string.IsNullOrEmpty(lastPlayTimeString))
            {
                //Get system zero timed DateTime.
                DateTime zero = new DateTime(1970, 1, 1, 0, 0, 0, 0);

                //convert to timestamp string
                string currTimeString = UnityExtensions.GetTimeStamp();

                if (!string.IsNullOrEmpty(currTimeString))
                {
                    // The new stamp is stored before the gap is measured, so a later resume
                    // measures from now.
                    GameData.LastPlayTimeString = currTimeString;

                    //convert last play time to DateTime.
                    long ms;
                    // Stamps are milliseconds since 1970 UTC, and if parsing fails ms stays 0.
                    // Example: a stamp 600000 ms before now gives an offlineTime of 600.
                    long.TryParse(lastPlayTimeString, out ms);
                    DateTime currTime = DateTime.UtcNow;
                    DateTime lastPlayTime = zero.AddMilliseconds(ms);

                    int offlineTime = (int)(currTime - lastPlayTime).TotalSeconds;

                    Log.i("GamePlayerMgr, ship count is: " +  GameDataMgr.S.GetShipInUseData().GetShipListInWorld().Count + " offline time is: " + offlineTime);

                    // The panel needs all three conditions: a gap above the minimum, at least one
                    // ship in the world, and guide 3 finished. It receives the gap in seconds.
                    if (offlineTime > GetShowTimeRewardMinTime &&
                        GameDataMgr.S.GetShipInUseData().GetShipListInWorld().Count > 0 &&
                        GuideMgr.S.IsGuideFinish(3))
                    {
                        UIMgr.S.OpenPanel(UIID.OfflineEarnPanel, offlineTime);
                    }
                }
            }

            // This runs whether or not a reward was checked.
            StartTimeRecord();
        }

        void StartTimeRecord()
        {
            OnGameTimeRecord(0);
            // Records once now, then every 60 real seconds, repeating; a resume replaces the
            // previous timer instead of adding one.
            Timer.S.Cancel(m_GameplayTimer);
            m_GameplayTimer = Timer.S.Post2Really(OnGameTimeRecord, 60, -1);
        }

        /// <summary>
        /// Serves both the direct call and the timer; count is only logged. It saves the game data,
        /// then writes the stamp that CheckTimeReward later compares against.
        /// </summary>
        void OnGameTimeRecord(int count)
        {
            Log.i("OnGameTimeRecord : " + count);

            GameDataMgr.S.Save();

            //Save game time and offline accumulation
            string timeString = UnityExtensions.GetTimeStamp();
            if (!string.IsNullOrEmpty(timeString))
            {
                GameData.LastPlayTimeString = timeString;
            }
        }

        void HandleEvent(int eventId, params object[] param)
        {
            if (eventId.Equals((int)EventID.OnNewWorldUnlocked))
            {
                // Each event expects exactly one argument; a wrong shape is logged and ignored.
                if (param == null || param.Length != 1)
                {
                    Log.e("Handle msg OnAllHarborInThisWorldUnlocked, but param pattern wrong!");
                    return;
                }

                int newWorld = (int)param[0];

                // Ships and harbors are cleared first, and then ChangeWorld is scheduled through
                // CallWithDelay.
                ShipsMgr.S.Clear();
                HarborMgr.S.Clear();

                this.CallWithDelay(()=>
                {
                    WorldLoader.S.ChangeWorld();
                }, -1f);
            }
            else if (eventId.Equals((int)EventID.OnWatchingAD))
            {
                if (param == null || param.Length != 1)
                {
                    Log.e("Handle msg OnWatchingAD, but param pattern wrong!");
                    return;
                }

                // This bool becomes the flag that OnApplicationPauseChange reads.
                m_IsWatchingAD = (bool)param[0];
            }
        }
        #endregion
    }
}
