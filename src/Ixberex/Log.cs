using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Info, warning and error logging. Extra arguments are formatted into the message.
    /// </summary>
    public static class Log
    {
        public static void i(object msg, params object[] args)
        {
            Debug.Log(Format(msg, args));
        }

        public static void w(object msg, params object[] args)
        {
            Debug.LogWarning(Format(msg, args));
        }

        public static void e(object msg, params object[] args)
        {
            Debug.LogError(Format(msg, args));
        }

        private static object Format(object msg, object[] args)
        {
            return args.Length == 0 ? msg : string.Format(msg.ToString(), args);
        }
    }
}
