namespace Ixberex
{
    /// <summary>
    /// The resource manager. Assets come from UnityEngine.Resources through ResLoader, so there
    /// is nothing to prepare.
    /// </summary>
    public class ResMgr : TMonoSingleton<ResMgr>
    {
        public void InitResMgr()
        {
            Log.i("ResMgr init");
        }
    }
}
