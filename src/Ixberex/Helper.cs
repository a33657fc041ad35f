using System;
using System.Globalization;
using UnityEngine;

namespace Ixberex
{
    public static class Helper
    {
        /// <summary>
        /// Reads an "RRGGBBAA" hex string, e.g. "78FFB1FF".
        /// </summary>
        public static Color String2ColorHex(string rrggbbaa)
        {
            float r = int.Parse(rrggbbaa.Substring(0, 2), NumberStyles.HexNumber) / 255f;
            float g = int.Parse(rrggbbaa.Substring(2, 2), NumberStyles.HexNumber) / 255f;
            float b = int.Parse(rrggbbaa.Substring(4, 2), NumberStyles.HexNumber) / 255f;
            float a = int.Parse(rrggbbaa.Substring(6, 2), NumberStyles.HexNumber) / 255f;
            return new Color(r, g, b, a);
        }

        /// <summary>
        /// Splits text at the separator and reads each part as an int, e.g. "10|20|30".
        /// </summary>
        public static int[] String2IntArray(string text, string separator)
        {
            string[] parts = text.Split(new string[] { separator }, StringSplitOptions.None);
            int[] result = new int[parts.Length];
            for (int i = 0; i < parts.Length; ++i)
            {
                result[i] = int.Parse(parts[i]);
            }
            return result;
        }
    }
}
