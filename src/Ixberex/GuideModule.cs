using SydaTia.Game;

namespace Ixberex
{
    /// <summary>
    /// Sets up the guide manager. Guides start being tracked once the world has loaded, because
    /// their triggers and commands read the game data and the world and UI objects.
    /// </summary>
    public class GuideModule : AbstractModule
    {
        protected override void OnComAwake()
        {
            TSingleton<EventSystem>.S.Register(EventID.OnWorldLoaded, OnWorldLoaded);
        }

        private void OnWorldLoaded(int key, params object[] param)
        {
            TSingleton<EventSystem>.S.UnRegister(EventID.OnWorldLoaded, OnWorldLoaded);
            TMonoSingleton<GuideMgr>.S.StartGuideTrack();
        }
    }
}
