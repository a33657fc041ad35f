namespace Ixberex
{
    /// <summary>
    /// Started by the start process. No rule for it is configured in the loaded tables, so it only
    /// reports that it ran.
    /// </summary>
    public class SignSystem : TSingleton<SignSystem>
    {
        public void InitSignSystem()
        {
            Log.i("SignSystem InitSignSystem");
        }
    }
}
