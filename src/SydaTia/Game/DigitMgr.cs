using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// Number and time text. A value of up to 7 digits is shown as it is; a longer one is cut by
    /// thousands until at most 7 digits remain, and the sign tells how many thousands were cut:
    /// 1234567890 shows 1,234,567K. The digit count alone picks the sign, so GetShowDigitSum and
    /// GetShowDigitSignByLength always agree.
    /// </summary>
    public class DigitMgr : TSingleton<DigitMgr>
    {
        #region Private Variable
        /// <summary>
        /// Digits shown before a value is cut.
        /// </summary>
        private const int MAX_SHOW_DIGIT = 7;
        /// <summary>
        /// Sign per thousands cut: none, thousand, million, billion, trillion.
        /// </summary>
        private static readonly string[] m_DigitSigns = { "", "K", "M", "B", "T" };
        #endregion

        #region Public
        /// <summary>
        /// The value cut to at most 7 digits. Example: 98765432 gives 98765.
        /// </summary>
        public int GetShowDigitSum(long value)
        {
            int cutTimes = GetCutTimes(value.ToString().Length);
            for (int i = 0; i < cutTimes; i++)
            {
                value /= 1000;
            }
            return (int)value;
        }

        /// <summary>
        /// The sign for a raw value of digitCount digits. Example: 8 digits give "K".
        /// </summary>
        public string GetShowDigitSignByLength(int digitCount)
        {
            return m_DigitSigns[GetCutTimes(digitCount)];
        }

        /// <summary>
        /// Cut value with group separators and sign. Example: 98765432 gives "98,765K".
        /// </summary>
        public string GetShowFormatDigitSumSign(long value)
        {
            return string.Format("{0:N0}{1}", GetShowDigitSum(value), GetShowDigitSignByLength(value.ToString().Length));
        }

        /// <summary>
        /// Cut value and sign without separators. Example: 98765432 gives "98765K".
        /// </summary>
        public string GetShowDigitSumSign(long value)
        {
            return GetShowDigitSum(value) + GetShowDigitSignByLength(value.ToString().Length);
        }

        /// <summary>
        /// Countdown as minutes and seconds, with hours in front from one hour up: 75 gives
        /// "01:15", 3725 gives "1:02:05". Below zero shows "00:00".
        /// </summary>
        public string GetCountDownBySum(int seconds)
        {
            if (seconds < 0)
            {
                seconds = 0;
            }
            int hours = seconds / 3600;
            int minutes = seconds % 3600 / 60;
            int secs = seconds % 60;
            if (hours > 0)
            {
                return string.Format("{0}:{1:00}:{2:00}", hours, minutes, secs);
            }
            return string.Format("{0:00}:{1:00}", minutes, secs);
        }

        /// <summary>
        /// Income multiplier text: 2 gives "x2", 1.5 gives "x1.5".
        /// </summary>
        public string GetInComeByFloatValue(float multiplier)
        {
            return "x" + multiplier.ToString("0.##");
        }

        /// <summary>
        /// Total play time as hours, minutes and seconds; hours are not capped: 90061 gives
        /// "25:01:01".
        /// </summary>
        public string GetGameTimeByS(long seconds)
        {
            return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds % 3600 / 60, seconds % 60);
        }
        #endregion

        #region Private
        /// <summary>
        /// How many times a value of digitCount digits is cut by a thousand.
        /// </summary>
        private int GetCutTimes(int digitCount)
        {
            if (digitCount <= MAX_SHOW_DIGIT)
            {
                return 0;
            }
            // A long has at most 19 digits, which needs 4 cuts: T is the last sign.
            return (digitCount - MAX_SHOW_DIGIT + 2) / 3;
        }
        #endregion
    }
}
