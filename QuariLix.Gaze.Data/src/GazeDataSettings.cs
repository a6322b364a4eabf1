/*
 * Holds shared text-format settings: a comment marker, a tab field separator, and a lazily built
 * number culture that the ToString and header code format with.
 */
using System.Globalization;

namespace QuariLix.Gaze.Data
{
    public static class GazeDataSettings
    {
        #region Fundamental

        public const string CommentMarker = "##";

        public const char Separator = '\t';

        private static CultureInfo getDefaultCultureInfo()
        {
            // An empty culture name gives an editable invariant culture; its number format then
            // uses '.' for decimals, no group separator, and two default decimal digits.
            return new CultureInfo(string.Empty)
            {
                NumberFormat =
                {
                    NumberDecimalSeparator = ".",
                    NumberDecimalDigits = 2,
                    NumberGroupSeparator = ""
                }
            };
        }

        private static CultureInfo defaultCultureInfo = null;
        public static CultureInfo DefaultCultureInfo
        {
            get
            {
                if (defaultCultureInfo == null)
                    defaultCultureInfo = getDefaultCultureInfo();
                return defaultCultureInfo;
            }
        }

        #endregion
    }
}
