namespace Ixberex
{
    /// <summary>
    /// The application's settings. Initialised first in the start, before any table is loaded.
    /// </summary>
    public class AppConfig : TSingleton<AppConfig>
    {
        public void InitAppConfig()
        {
            Log.i("AppConfig init");
        }
    }
}
