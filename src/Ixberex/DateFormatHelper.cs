namespace Ixberex
{
    public static class DateFormatHelper
    {
        /// <summary>
        /// Seconds as "mm:ss", e.g. 75 gives "01:15".
        /// </summary>
        public static string FormatTime(int seconds)
        {
            return string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
        }
    }
}
