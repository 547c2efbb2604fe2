using System;

namespace JalvoTix.Tools {
    public static class DateTools {

        // ****************************************************************************
        // * Date                                                                     *
        // ****************************************************************************

        /**
        * Retourne le timestamp de la date passée en paramètre.
        * @param timestamp du DateTime
        * @return  uint
        */
        public static uint DateTimeToUnixTimestamp(DateTime dateTime) {
            // Whole seconds since 1970-01-01 UTC, truncated by the cast: 1970-01-01 00:01:30.9 UTC
            // gives 90. A failure also returns 0, which reads the same as the epoch.
            uint r;
            try {
                r = (uint) dateTime.ToUniversalTime().Subtract(new System.DateTime(1970, 1, 1)).TotalSeconds;
            }
            catch (Exception) {
                r = 0;
            }
            return r;
        }

        /**
        * Retourne le datetime en fonction de la date passée en timestamp.
        * @param timestamp du DateTime
        * @return  datetime
        */
        public static DateTime UnixTimestampToDateTime(uint unixTimeStamp) {
            DateTime r;
            try {
                // The result is in the machine's local zone: 90 gives 00:01:30 UTC shifted to
                // local time. A failure returns DateTime.MinValue.
                r = new System.DateTime(1970, 1, 1, 0 ,0, 0, 0, System.DateTimeKind.Utc).AddSeconds( unixTimeStamp).ToLocalTime();
            }
            catch (Exception) {
                r = new System.DateTime();
            }
            return r;
        }
    }
}
