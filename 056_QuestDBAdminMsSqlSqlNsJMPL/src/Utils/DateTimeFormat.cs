/*
 * Formats dates, times and durations for display and converts between DateTime and packed
 * integers: yyyymmdd dates, hhmmss times and seconds since midnight. Culture-based formatting and
 * parsing take their culture from getCulture, which prefers the Windows user's default locale and
 * falls back to the current culture. Conversion failures are logged and become DateTime.MinValue,
 * an empty string or a zero TimeSpan instead of an exception.
 */
using System;
using Quest.DBAdmin.Common.Sys;
using System.Globalization;
using System.Runtime.InteropServices;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils
{
	/// <summary>
	/// Converts DateTimes to strings, according to the current user culture
	/// </summary>
	public class DateTimeFormat
	{
		/// <summary>
		/// Returns the locale id of the user's regional settings, which can differ from the
		/// thread's CurrentCulture.
		/// </summary>
		[DllImport("kernel32")]
		private static extern int GetUserDefaultLCID();

		# region convertToString
		private static string convertToString(DateTime dt,Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.DateFormat Format)
		{
			return convertToString(dt,Format,getCulture());
		}

		/// <summary>
		/// Maps each DateFormat to a standard .NET format specifier: d short date, G short date and
		/// long time, D long date, F long date and long time, T long time. Any other value yields
		/// an empty string.
		/// </summary>
		private static string convertToString(DateTime dt,Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.DateFormat Format,CultureInfo Culture)
		{
			switch (Format)
			{
				case Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.DateFormat.DateShort:
					return dt.ToString("d",Culture);
				case Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.DateFormat.DateAndTime:
					return dt.ToString("G",Culture);
				case Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.DateFormat.DateLong:
					return dt.ToString("D",Culture);
				case Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.DateFormat.DateLongAndTime:
					return dt.ToString("F",Culture);
				case Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.DateFormat.Time:
					return dt.ToString("T",Culture);
				default:
					return string.Empty;
			}
		}
		# endregion
		#region getCulture
        public static CultureInfo getCulture()
		{
			CultureInfo culture;

			try
			{
				// The CultureInfo constructor throws for an unsupported locale id; that error is
				// logged and CurrentCulture is used instead.
				culture=new CultureInfo(GetUserDefaultLCID());
				return(culture);
			}
			catch(Exception e)
			{
				Settings.Logger.Write(e.Message,SeverityLevels.Error, Settings.UtilsDateTimeFormatUnitName);
				culture = CultureInfo.CurrentCulture;
				return(culture);
			}
		}
		#endregion


		#region DMODateStringToDateTime
		public static DateTime DMODateStringToDateTime(string DMODateTime)
		{

			CultureInfo culture=getCulture();
			try
			{
				// Parses with the same culture used for output, so text written in the user's
				// locale reads back correctly. A parse failure returns DateTime.MinValue.
				DateTime d=DateTime.Parse(DMODateTime,culture);
				return d;
			}
			catch(Exception e)
			{
				Settings.Logger.Write(e.Message,SeverityLevels.Error, Settings.UtilsDateTimeFormatUnitName);
				return DateTime.MinValue;
			}
		}
		#endregion

		#region DMODateStringToString
		public static string DMODateStringToString(string DMODateTime,Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.DateFormat Format)
		{

			CultureInfo culture=getCulture();
			try
			{
				// null returns an empty string without logging, and unparseable text is logged and
				// also yields an empty string.
				if (DMODateTime!=null)
				{
					DateTime d=DateTime.Parse(DMODateTime,culture);
					return convertToString(d,Format,culture);
				}
				else
					return string.Empty;
			}
			catch(Exception e)
			{
				Settings.Logger.Write(e.Message,SeverityLevels.Error, Settings.UtilsDateTimeFormatUnitName);
				return string.Empty;
			}
		}
		#endregion

		#region DMODateStringToDateTimeString
		public static string DMODateStringToDateTimeString(string DMODateTime)
		{
			return DMODateStringToString(DMODateTime,Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.DateFormat.DateAndTime);
		}
		#endregion

		#region DateTimeToString
		public static string DateTimeToString(DateTime datetime,Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.DateFormat Format)
		{
			return convertToString(datetime,Format);
		}
		#endregion

		#region DateTimeToWaitString
		/// <summary>
		/// Days are folded into hours, and once a larger unit is shown every smaller one follows
		/// even when zero. For example, 1 day 2 h 0 m 5 s gives "26 hours 0 minutes 5 seconds "
		/// with unit words from resources and a trailing space. A span of more than zero but less
		/// than one second gives "&lt;1 second", and a zero span gives an empty string.
		/// </summary>
		public static string DateTimeToWaitString(TimeSpan dt)
		{
			string result=string.Empty;
			int HourAllInDays=dt.Days*24+dt.Hours;
			if (HourAllInDays>0)
			{
				result=result + HourAllInDays.ToString() + " ";
				if (HourAllInDays==1)
					result+=Settings.Resource.Utils.GetResString("hour");
				else
					result+=Settings.Resource.Utils.GetResString("hours");
				result+=" ";
			}

			if ((dt.Minutes>0) || (result.Length>0))
			{
				result=result + dt.Minutes.ToString() + " ";
				if (dt.Minutes==1)
					result+=Settings.Resource.Utils.GetResString("minute");
				else
					result+=Settings.Resource.Utils.GetResString("minutes");
				result+=" ";
			}

			if ((dt.Seconds>0) || (result.Length>0))
			{
				result=result + dt.Seconds.ToString() + " ";
				if (dt.Seconds==1)
					result+=Settings.Resource.Utils.GetResString("second");
				else
					result+=Settings.Resource.Utils.GetResString("seconds");
				result+=" ";
			}

			if (dt.Seconds==0 && dt.Minutes==0 && HourAllInDays==0 && dt.Milliseconds>0)
				result="<" + 1.ToString() + " " + Settings.Resource.Utils.GetResString("second");;
			return result;
		}
		#endregion

		#region IntDateToString
		public static string IntDateToString(int Date,int Time, Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.DateFormat Format)
		{
			DateTime d=IntDateTimeToDateTime(Date,Time);
			return convertToString(d,Format);
		}
		#endregion

		#region DateTimeToIntTime
		/// <summary>
		/// Packs the time as decimal hhmmss, so 13:05:09 gives 130509. IntTimeToDateTime and
		/// IntTimeToTimeSpan read this form back.
		/// </summary>
		public static int DateTimeToIntTime(DateTime datetime)
		{
			int time=datetime.Hour*10000;
			time+=datetime.Minute*100;
			time+=datetime.Second;
			return time;
		}
		#endregion
		#region DateTimeToIntDate
		/// <summary>
		/// Packs the date as year*10000 + month*100 + day, the yyyymmdd form read by
		/// IntDateTimeToDateTime.
		/// </summary>
		public static int DateTimeToIntDate(DateTime datetime)
		{
			int date=datetime.Year*10000;
			date+=datetime.Month*100;
			date+=datetime.Day;
			return date;
		}
		#endregion
		#region DateTimeToIntSecondsCountTime
		/// <summary>
		/// For example, 13:05:09 gives 13*3600 + 5*60 + 9 = 47109; IntSecondsTimeToDateTime
		/// reverses this.
		/// </summary>
		public static int DateTimeToIntSecondsCountTime(DateTime datetime)
		{
			int time=datetime.Hour*60*60;
			time+=datetime.Minute*60;
			time+=datetime.Second;
			return time;
		}
		# endregion

		#region IntDateTimeToDateTime
		public static DateTime IntDateTimeToDateTime(int Date,int Time)
		{
			string stDate;
			string stTime;
			DateTime d=DateTime.MinValue;
			// Zero-padding restores leading zeros lost in the int, so Time 90500 becomes "090500"
			// and reads as 09:05:00. Date 0 means no date and returns MinValue, and an
			// out-of-range part is logged and also gives MinValue.
			stDate=String.Format("{0:d8}",Date);
			stTime=String.Format("{0:d6}",Time);
			
			if (Date==0)
				return d;
			try
			{
				d=new DateTime(int.Parse(stDate.Substring(0,4)),int.Parse(stDate.Substring(4,2)),int.Parse(stDate.Substring(6,2)),
					int.Parse(stTime.Substring(0,2)),int.Parse(stTime.Substring(2,2)),int.Parse(stTime.Substring(4,2)));
				
			} 
			catch(Exception e)
			{
				Settings.Logger.Write(e.Message,SeverityLevels.Error, Settings.UtilsDateTimeFormatUnitName);
			}
			return d;
		}
		#endregion

		#region IntTimeToDateTime
		public static DateTime IntTimeToDateTime(int Time)
		{
			string stTime;
			DateTime d=DateTime.MinValue;
			stTime=String.Format("{0:d6}",Time);


			try
			{
				// Places the time on today's date. An out-of-range part, such as 250000, is logged
				// and MinValue is returned.
				d=new DateTime(DateTime.Now.Year,DateTime.Now.Month,DateTime.Now.Day, int.Parse(stTime.Substring(0,2)),int.Parse(stTime.Substring(2,2)),int.Parse(stTime.Substring(4,2)));

			} 
			catch(Exception e)
			{
				Settings.Logger.Write(e.Message,SeverityLevels.Error, Settings.UtilsDateTimeFormatUnitName);
			}
			return d;
		}
		#endregion

		#region IntTimeToTimeSpan
		public static TimeSpan IntTimeToTimeSpan(int Time)
		{
			string stTime=String.Format("{0:d6}",Time);

			try
			{
				// Unlike the DateTime conversions, the TimeSpan constructor carries over minutes
				// or seconds above 59; for example, 6070 becomes "006070", that is 0 h 60 m 70 s =
				// 1:01:10.
				TimeSpan ts=new	TimeSpan(int.Parse(stTime.Substring(0,2)),int.Parse(stTime.Substring(2,2)),
					int.Parse(stTime.Substring(4,2)));
				return ts;

			} 
			catch(Exception e)
			{
				Settings.Logger.Write(e.Message,SeverityLevels.Error, Settings.UtilsDateTimeFormatUnitName);
				return new TimeSpan(0);
			}
		}
		#endregion

		# region IntSecondsTimeToDateTime
		public static DateTime IntSecondsTimeToDateTime(int Time)
		{
			DateTime d=DateTime.MinValue;
			try
			{
				// Splits seconds since midnight: 47109 gives hour 13, remainder 309, minute 5 and
				// second 9. A value of 86400 or more gives hour 24 or more, which DateTime
				// rejects, so the error is logged and MinValue is returned.
				int Hour=Time/3600;
				int Minute=(Time-=Hour*3600)/60;
				int Second=Time=Time-Minute*60;
				d=new DateTime(DateTime.Now.Year,DateTime.Now.Month,DateTime.Now.Day, Hour,Minute,Second);

			} 
			catch(Exception e)
			{
				Settings.Logger.Write(e.Message,SeverityLevels.Error, Settings.UtilsDateTimeFormatUnitName);
			}
			return d;
		}
		#endregion
	}
}
