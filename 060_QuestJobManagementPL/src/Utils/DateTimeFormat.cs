/*
 * Converts between DateTime, locale-formatted text and packed integers. Text parsing and
 * formatting use the culture of the Windows user default locale. If that locale id cannot become a
 * CultureInfo, the current culture is used instead. Integer dates are yyyyMMdd, and times are
 * HHmmss or seconds since midnight. Conversions that cannot build a DateTime return
 * DateTime.MinValue, and failed text conversions return an empty string.
 */
using System;
using System.Runtime.InteropServices;
using System.Globalization;

namespace Quest.JobManagement.PL.Utils
{
    /// <summary>
    /// Selects the standard format specifier in convertToString: DateShort 'd', DateAndTime 'G',
    /// DateLong 'D', DateLongAndTime 'F', Time 'T'.
    /// </summary>
    public enum DateFormat
    {
        DateAndTime,
        DateShort,
        Time,
        DateLong,
        DateLongAndTime
    }

	public class DateTimeFormat
	{

        /// <summary>
        /// Reads the user's default locale id from kernel32; getCulture turns it into a
        /// CultureInfo.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetUserDefaultLCID", ExactSpelling = true)]
        private static extern int GetUserDefaultLCID();

        private static string convertToString(DateTime dt, DateFormat Format)
        { 
            return convertToString(dt, Format, getCulture());
        }
        /// <summary>
        /// Maps each DateFormat to a standard format specifier in the given culture; a value that
        /// matches none gives an empty string.
        /// </summary>
        private static string convertToString(DateTime dt, DateFormat Format, CultureInfo Culture)
        {
            if (Format == DateFormat.DateShort)
                return dt.ToString("d", Culture);
            if (Format == DateFormat.DateAndTime)
                return dt.ToString("G", Culture);
            if (Format == DateFormat.DateLong)
                return dt.ToString("D", Culture);
            if (Format == DateFormat.DateLong)
                return dt.ToString("D", Culture);
            if (Format ==  DateFormat.DateLongAndTime)
                return dt.ToString("F", Culture);
            if (Format == DateFormat.Time)
                return dt.ToString("T", Culture);

            return string.Empty;
        }
        private static CultureInfo getCulture()
        {
            CultureInfo CI;

            try
            {
                CI = new CultureInfo(GetUserDefaultLCID());
            }
            catch
            {
                CI = CultureInfo.CurrentCulture;
            }

            return CI;
        }

        /// <summary>
        /// Parses with the user default culture and returns DateTime.MinValue for any unparseable
        /// or null input instead of throwing.
        /// </summary>
        public static DateTime DMODateStringToDateTime(string DMODateTime)
        {
            CultureInfo CI = getCulture();

            try
            {
                DateTime dt = DateTime.Parse(DMODateTime, CI);
                return dt;
            }
            catch
            {
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Parses and reformats in the same culture; any failure yields an empty string.
        /// </summary>
        public static string DMODateStringToString(string DMODateTime, DateFormat Format)
        {
            CultureInfo CI = getCulture();

            try
            {
                DateTime dt = DateTime.Parse(DMODateTime, CI);
                return convertToString(dt, Format, CI);
            }
            catch
            {
                return string.Empty;
            }
        }

        public static  string DMODateStringToDateTimeString(string DMODateTime)
        {
            return DMODateStringToString(DMODateTime, DateFormat.DateAndTime);
        }

        public static string DateTimeToString(DateTime datetime, DateFormat Format)
        {
            return convertToString(datetime, Format);
        }


        /// <summary>
        /// Получить строку по формату 
        /// </summary>
        /// <param name="Date"></param>
        /// <param name="Time"></param>
        /// <param name="Format"></param>
        /// <returns></returns>
        public static string IntDateToString(int Date, int Time, DateFormat Format)
        {
            // A pair that cannot be built falls back to DateTime.MinValue, so the result is then
            // MinValue formatted, not an empty string.
            return convertToString(IntDateTimeToDateTime(Date, Time), Format);
        }

        /// <summary>
        /// Дату/время в инт значени
        /// для даты формат например 20040704
        /// для времени формат например 091500
        /// </summary>
        /// <param name="datetime"></param>
        /// <returns></returns>
        public static int DateTimeToIntTime(DateTime datetime)
        {
            int Time = datetime.Hour * 10000;
            Time += datetime.Minute * 100;
            Time += datetime.Second;
            return Time;
        }
        public static int DateTimeToIntDate(DateTime datetime)
        {
            int Date = datetime.Year * 10000;
            Date += datetime.Month * 100;
            Date += datetime.Day;
            return Date;
        }

        /// <summary>
        /// Gives seconds since midnight: 14:30:05 gives 14*3600 + 30*60 + 5 = 52205.
        /// </summary>
        public static int DateTimeToIntSecondsCountTime(DateTime datetime)
        {
            int Time = datetime.Hour * 60 * 60;
            Time += datetime.Minute * 60;
            Time += datetime.Second;
            return Time;
        }

        /// <summary>
        /// преобразовать из инт значения даты(формат например 20040704 ) и 
        /// времени (формат например 091500 ) в DateTime
        /// </summary>
        /// <param name="Date"></param>
        /// <param name="Time"></param>
        /// <returns></returns>
        public static DateTime IntDateTimeToDateTime(int Date, int Time)
        {
            // Zero-padding to 8 and 6 digits lets fixed substrings pick out the parts, so a time
            // of 91500 reads as 09:15:00. strtime holds the date digits and strdate holds the time
            // digits.
            string strtime = string.Format("{0:d8}", Date);
            string strdate = string.Format("{0:d6}", Time);

            DateTime dt = DateTime.MinValue;
            try
            {
                // Parts out of range, such as month 13 or a date of 0, make the constructor throw,
                // and the empty catch leaves MinValue.
                dt = new DateTime(
                    int.Parse(strtime.Substring(0, 4)),
                    int.Parse(strtime.Substring(4, 2)),
                    int.Parse(strtime.Substring(6, 2)),
                    int.Parse(strdate.Substring(0, 2)),
                    int.Parse(strdate.Substring(2, 2)),
                    int.Parse(strdate.Substring(4, 2))
                    );
            }
            catch
            {
                
            }

            return dt;
        }

        public static DateTime IntTimeToDateTime(int Time)
        {
            string strtime = string.Format("{0:d6}", Time);
          
            DateTime dt = DateTime.MinValue;
            try
            {
                // Only the time comes from the argument; year, month and day come from
                // DateTime.Now.
                DateTime dt1 = DateTime.Now;
                dt = new DateTime(
                    dt1.Year,
                    DateTime.Now.Month,
                    DateTime.Now.Day,
                    int.Parse(strtime.Substring(0, 2)),
                    int.Parse(strtime.Substring(2, 2)),
                    int.Parse(strtime.Substring(4, 2)));
            }
            catch
            {
                
            }
            return dt;
        }

        public static DateTime IntSecondsTimeToDateTime(int Time)
        {
            DateTime dt = DateTime.MinValue;
            try
            {
                // Splits seconds since midnight into hours, minutes and seconds: 52205 gives 14,
                // 30 and 5. A value of 86400 or more gives hour 24 or higher, and a negative value
                // gives negative seconds. The constructor rejects both, which leaves MinValue.
                int hh = Time / (60 * 60);
                Time -= hh * 60 * 60;

                int mm = Time / 60;
                Time -= mm * 60;

                int ss = Time;

                DateTime dt1 = DateTime.Now;
                dt = new DateTime( dt1.Year, DateTime.Now.Month,DateTime.Now.Day,hh,mm,ss); 
            }
            catch
            {
                
            }
            return dt;
        }
    }

}
