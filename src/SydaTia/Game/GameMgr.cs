using System.Collections;
using System.IO;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// The application root: hosts the modules and starts the game. It runs the start process
    /// and, once that has finished, starts the gameplay and opens the main screen (and, once, in a
    /// later session, the rate prompt).
    /// </summary>
    public class GameMgr : TMonoSingleton<GameMgr>
    {
        #region Public

        /// <summary>
        /// Adds a module to the application root; its OnComAwake has run when this returns.
        /// </summary>
        public T AddCom<T>() where T : AbstractModule
        {
            return gameObject.AddComponent<T>();
        }

        #endregion

        #region Private

        private void Start()
        {
            StartCoroutine(StartGame());
        }

        /// <summary>
        /// Passes the app going to the background and coming back on to the game; args[0] is the
        /// paused flag.
        /// </summary>
        private void OnApplicationPause(bool pauseStatus)
        {
            TSingleton<EventSystem>.S.Send(EngineEventID.OnApplicationPauseChange, pauseStatus);
        }

        private IEnumerator StartGame()
        {
            StartProcessModule startProcess = AddCom<StartProcessModule>();
            while (!startProcess.isFinish)
            {
                yield return null;
            }

            // The tables are loaded and the modules are up, so the gameplay can start.
            GameplayMgr.S.InitGameplay();

            // The main screen reads game data when it opens, so it opens after InitGameplay.
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.MainPanel);
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.TopPanal);

            // A later session (a saved game exists) asks for a rating, once: the prompt counts its
            // opening. It is checked before the time record below saves this session's game.
            if (File.Exists(GameDataHandler.s_path) && SocialMgr.S.ratePanelOpenCount == 0)
            {
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.RatePanel);
            }

            // The launch counts as a return to the game: the offline reward is offered over the
            // main screen, and the play time recording starts.
            GameplayMgr.S.CheckTimeReward();
        }

        #endregion
    }
}
