namespace Ixberex
{
    /// <summary>
    /// Started by the start process. No rule for it is configured in the loaded tables, so it only
    /// reports that it ran.
    /// </summary>
    public class SecurityMgr : TSingleton<SecurityMgr>
    {
        public void DoSecurityChecker()
        {
            Log.i("SecurityMgr DoSecurityChecker");
        }
    }
}
