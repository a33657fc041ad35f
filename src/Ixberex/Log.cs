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

        private static string Format(object msg, object[] args)
        {
            string text = msg == null ? "null" : msg.ToString();
            if (args == null || args.Length == 0)
            {
                return text;
            }
            return string.Format(text, args);
        }
    }
}
