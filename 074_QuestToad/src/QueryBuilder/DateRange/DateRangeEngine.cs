using Quest.Toad.Util;
using System;
using System.Data;
using System.Globalization;
using System.Windows.Forms;

namespace Quest.Toad.QueryBuilder.DateRange
{
	// generating of date ranges includes parameters of general settings of range. One of the
	// function here is 'GenerateYear' which asks for recalculating of date range. 
	// There are two types of generating a date range on query
	// builder panel - Fiscal Calendar and Manual. In fiscal calendar the generating of date
	// range is fixed, but in manual, you can generate date range according parameters (more properties)
	// Next, user can select how data will be grouped by (day, month, year, season), but the generating
	// period have to be always fixed:
	//			calendar mode: if I generate range as fixed, and I click on property 'Year Start Month',
	//							it must re-generate a new date range to the same period (12 periods).
	//			manual mode:   if I generate range manually, I have to take into account all calendar settings
	//							(calendar type, fiscal calendar type, year start month, etc).
	// For manual generating there are too setting - periods of the new range
	// - DIFFERENCE of these 2 modes is 'FIRST OF WEEK', because we can generate first day of week in manual mode,
	// we have to set for example starting date to 8.16 (tuesday) - if user selects end of month
	// of week, the engine calculate a start date to 8.14   (last day before start date)
	// - if the Calendar mode us Calendar445 (4-4-5), the last period in range will be generate alaways manually
	// in spite of selected calendar mode.

	internal class DateRangeEngine
	{
		#region Constructors

		/// <summary>
		/// While loading is set, GenerateYear does nothing. The finally block clears the flag even
		/// if an assignment throws.
		/// </summary>
		public DateRangeEngine (CalendarType calendarType, DataSet dataSetDateRange)
		{
			this.loading = true;

			try
			{
				this.CalendarType = calendarType;
				this.dataSetDateRange = dataSetDateRange;
			}
			finally
			{
				this.loading = false;
			}
		}

		#endregion

		#region Private Methods

		private void editValueChanged(object sender, EventArgs e)
		{
			GenerateYear ();
		}

		/// <summary>
		/// Only Fiscal uses the fiscal rules, and every other CalendarType goes through
		/// GenerateManual. Both rebuild the whole "Periods" table.
		/// </summary>
		internal void GenerateYear ()
		{
			if(!loading)
			{
				if (this.CalendarType == CalendarType.Fiscal)
					this.GenerateFiscalYear();
				else
					this.GenerateManual();
			}
		}

		private void GenerateFiscalYear() 
		{
			// this method is used for generating date range system from predefined
			// decalendar mode - i.e. fiscal calendar. When user select some configuration
			// of the fiscal calendar, we have to regenerate a current range, because
			// current periods may fails in input calendar settings. 

			DataTable dtPeriods = this.dataSetDateRange.Tables["Periods"];
			// Old rows are removed first. Eight years are built, YearStartYear - 2 through
			// YearStartYear + 5.
			dtPeriods.Clear();

			// from/to range of eported years (starting where the project started originally)
			for (int year = YearStartYear - 2; year <= YearStartYear + 5; year++) 
			{
				// if calendar type is FIRST_OF_WEEK, we need to calculate new first day of period
				DateTime begin = DateUtils.GetStartOfMonth(this.YearStartMonth, year); 
				if (this.FiscalCalendarMode == FiscalCalendarMode.FirstOfWeek)
					begin = DateUtils.GetFirstDayInWeek(begin, this.StartDayOfWeek);

				// we need to consider a difference between calendar month and fiscal period - that is way
				// we need to set a last day of first week in the first period of year
				DateTime end = DateUtils.GetLastDayOfWeek(begin, this.StartDayOfWeek);

				// last date of month to keep final date of end of range  
				DateTime endOfMonth = DateUtils.GetEndOfMonth(this.YearStartMonth, year);

				// number of week in year (it can be 52 or 53)
				int week = 1, period = 1, numberOfPeriod = 1;
				int nCounter = 0, nCalendarTypeCounter = 0, nHelpCounter = 0;
				int nNumOfWeeks = 52;

				// we need go through the all of weeks in year
				switch (this.FiscalCalendarType) 
				{
					case (FiscalCalendarType.Calendar445):
						// Four quarters of three periods give 12 rows a year. Each period runs to
						// the end of a calendar month, so period lengths follow the months, not
						// week counts.
						for (int quarter = 1; quarter <= 4; quarter++) 
						{
							for (int index = 1; index <= 3; index++) 
							{
								// get number of week in year - this will be numeber
								// of end of month week
								week = DateUtils.GetWeekOfYear(begin, this.StartDayOfWeek);

								// modification accept start/end date according of first of week settings
								if (this.FiscalCalendarMode == FiscalCalendarMode.FirstOfWeek)
								{
									// In FirstOfWeek mode only the twelfth period is cut. It ends
									// the day before the week start that GetFirstDayInWeek finds
									// for the month end.
									if (quarter == 4 && index == 3)
									{
										DateTime endDate = DateUtils.GetFirstDayInWeek(endOfMonth, StartDayOfWeek);
										endOfMonth = endDate.AddDays(-1);
									}
								}

								// Values are placed by column position: quarter, period 1-12,
								// year, week, begin, end.
								dtPeriods.Rows.Add (new object []{quarter, numberOfPeriod++, year, week, begin, endOfMonth});

								// The next period starts the day after, and its end is
								// recalculated from that new start.
								begin = endOfMonth.AddDays(1);
								//second change of end date
								endOfMonth = DateUtils.GetEndOfMonth(begin);
							}
						}
						break;
					default:	// common calendar rules (454, 544)
						// One row is added per week for 52 weeks. The period column holds the
						// quarter, and numberOfPeriod holds the 4- or 5-week period.
						while (week <= nNumOfWeeks) 
						{
							dtPeriods.Rows.Add (new object []{period, numberOfPeriod, year, week, begin, end});

							begin = end.AddDays (1).Date;
							end = DateUtils.GetLastDayOfWeek(begin, this.StartDayOfWeek);
							week++;

							// handle of last week - we want to have end of last week at
							// end of year: the day before the next year's first day
							if (week == nNumOfWeeks)
							{
								DateTime nextBegin = DateUtils.GetStartOfMonth(this.YearStartMonth, year + 1);
								if (this.FiscalCalendarMode == FiscalCalendarMode.FirstOfWeek)
									nextBegin = DateUtils.GetFirstDayInWeek(nextBegin, this.StartDayOfWeek);
								end = DateUtils.GetEndOfDay(nextBegin.AddDays(-1));
							}

							// with calendar 544 or 454 we need to increment counter after each 5th
							// week of month and reset calendar type counter
							switch (this.FiscalCalendarType) 
							{
								case (FiscalCalendarType.Calendar445):
									// week counter (5 weeks - FOURTH period)
									nCounter++;

									// we does not change anythig in 2nd and 3rd period
									if (nCounter == 4 && (nCalendarTypeCounter == 0 || nCalendarTypeCounter == 1))
									{
										numberOfPeriod++;
										nCalendarTypeCounter++;
										nCounter = 0;
										nHelpCounter++;
									}

									if (nCounter == 5 && nCalendarTypeCounter == 2)
									{
										numberOfPeriod++;
										nCounter = 0;
										nCalendarTypeCounter = 0;
										nHelpCounter++;
									}	

									break;
								// 5-4-4: period 1 is weeks 1-5, period 2 is weeks 6-9 and period 3
								// is weeks 10-13. Each quarter is 13 weeks, so 52 weeks give 12
								// periods.
								case (FiscalCalendarType.Calendar544):
									nCounter++;
									
									if (nCounter == 4 && nCalendarTypeCounter == 1)
									{
										numberOfPeriod++;
										nCalendarTypeCounter++;
										nCounter = 0;
										nHelpCounter++;
									} 
									else if (nCounter == 4 && nCalendarTypeCounter == 2)
									{
										numberOfPeriod++;
										nCalendarTypeCounter = 0;
										nCounter = 0;
										nHelpCounter++;
									}
									else if (nCounter == 5 && nCalendarTypeCounter == 0)
									{
										numberOfPeriod++;
										nCalendarTypeCounter++;
										nCounter = 0;
										nHelpCounter++;
									}

									break;
								// 4-5-4: weeks 1-4, 5-9 and 10-13 form the three periods of each
								// quarter.
								case (FiscalCalendarType.Calendar454):
									nCounter++;
									
									if (nCounter == 4 && (nCalendarTypeCounter == 0 || nCalendarTypeCounter == 2))
									{
										numberOfPeriod++;
										if (nCalendarTypeCounter == 2)
											nCalendarTypeCounter = 0;
										else 
											nCalendarTypeCounter++;

										nCounter = 0;
										nHelpCounter++;
									}
									else if (nCounter == 5 && nCalendarTypeCounter == 1)
									{
										numberOfPeriod++;
										nCounter = 0;
										nCalendarTypeCounter++;
										nHelpCounter++;
									}	

									break;
							}

							// Three period steps, i.e. 13 weeks, close a quarter, so week 14 falls
							// in quarter 2, period 4.
							if (nHelpCounter > 2)
							{
								period++;
								nHelpCounter = 0;
							}
						}
						break;
				}
			}

			// Marks the rebuilt rows as unchanged so they do not appear as added rows.
			dtPeriods.AcceptChanges();
		}

		private void GenerateManual()
		{
			// manual generating of date range - the customer would like 
			// to generate date range similar to Fiscal Calendar (4 - 4 - 5) but not managed
			// by fiscal calendar predefined algorithm!
			// This method will be used for generating a FiscalCalendar (Year = manual)
			// and generating date range in manual mode

			DataTable dtPeriods = this.dataSetDateRange.Tables["Periods"];
			// Old rows are removed first. Four years are built, YearStartYear - 2 through
			// YearStartYear + 1.
			dtPeriods.Clear();

			// user select some start of year (Jul, Dec, e.g)
			for (int year = YearStartYear - 2; year <= YearStartYear + 1; year++) 
			{
				// calculate start date of the fiscal year
				DateTime begin = DateUtils.GetStartOfMonth(this.YearStartMonth, year); 
				
				// last day of the first week - when FirstOfWeek is selected
				DateTime end = DateUtils.GetLastDayOfWeek(begin, this.StartDayOfWeek);

				// calculate a last day in current fiscal year before we are calculating
				// a date range
				DateTime endOfYear = DateUtils.GetEndOfMonth(this.YearStartMonth, year);

				int nWeeks = 53;	// max weeks in year
				int nRemainder;
				int nNumOfDays = 0;

				// lest we calculate dividing just for test (to know remainder!)
				Math.DivRem (nWeeks, this.Periods, out nRemainder);

				// calulate double division of week's number
				double value = (double) nWeeks / (double)this.Periods;

				// iterate the start month (user can select some month which is not January)
				int iMonth = YearStartMonth;
				// get this year's number of days
				int nDaysInYear = CultureInfo.CurrentCulture.Calendar.GetDaysInYear(year);

				// here is an algorithm to calculate a number of days of 4-4-5 period in all years
				// we cannot use lately generated range days, because we can start on July and the
				// range is calculated for current year little bit different. 
				// In some fiscal years in this generating process we forget a two of days which 
				// were not calculate as a part of year. It is better to use calendar number 
				// of week in year, because the date ranges are generated by some calculating rules.
				int nLength = 0;
				// here we can have year with different number of days (52/ or 53?)
				int years = year;
				// Counts the days in the 12 months from YearStartMonth, wrapping into the next
				// year. July 2023 through June 2024 gives 366.
				for (int j = 0; j < 12; j++)
				{
					nLength += CultureInfo.CurrentCulture.Calendar.GetDaysInMonth(years, iMonth);
					iMonth = iMonth + 1;
					if (iMonth > 12)
					{
						iMonth = 1;
						years = years + 1;
					}
				}

				// from here we can remainder of the range - I should solve problem of generating
				// a period closes to half of month - in this moment it does not working fine!
				Math.DivRem (12, this.Periods, out nRemainder);
				// True when Periods divides 12 (1, 2, 3, 4, 6, 12), in which case period ends are
				// snapped to month edges.
				bool inHalf = (nRemainder == 0 ? true : false);

				// get last day of year - here we can have days wherease the start of month
				// does not depend on Annual Start Month - i.e. on july there are just fewer
				// days than in jan/dec and the period is generating alwasy(!) the same number
				// of days
				DateTime dtHelpEnd = begin.AddDays ((double)(nLength - 1));

				// period in range; remainder of period
				int period = 1, remainder;
				// This is the offset from a period's first day to its last. Periods must not be 0,
				// because Math.DivRem then throws. For 365 days and 4 periods: 91 remainder 1, so
				// the offset is 90.
				nNumOfDays = Math.DivRem(nLength, Periods, out remainder) - 1;
				nLength = 0;
				// go through the periods (do not go thourgh weeks!)
				for (int number = 1; number <= this.Periods; number++) 
				{
					// calculate day of week when period will be finish, endOfPeriod should be 
					// calculated from start of range while period is not fixed in datetime range!
					DateTime dtTypeEnd;
					int ndaysInMonth;
					DateTime dtEnd = begin.AddDays (nNumOfDays);


					// remainder to period (we can have second period in half month)
					// if nRemainder is 0 we need to calelate "half month" CASE
					if (inHalf)
					{
						// Snaps to the nearer month edge. An end on or after mid-month moves to
						// that month's end; otherwise it moves to the previous month's end. From 1
						// January 2023 with offset 90, the raw end of 1 April becomes 31 March.
						ndaysInMonth = CultureInfo.CurrentCulture.Calendar.GetDaysInMonth(dtEnd.Year, dtEnd.Month);
						dtTypeEnd = DateUtils.GetStartOfMonth (dtEnd).AddDays (-1);
						// modify end day according of Annual Start Month & first of week mode
						if (dtEnd.Day >= (ndaysInMonth / 2))
							dtTypeEnd = DateUtils.GetEndOfMonth(dtEnd);

						dtEnd = dtTypeEnd;
					}
					else if (dtEnd > dtHelpEnd || number == Periods) 
					{
						// Without snapping, the last period, or any period passing the year's end,
						// stops at dtHelpEnd. That is the day before YearStartMonth of the next
						// year, so the remainder days land in the last period.
						dtEnd = dtHelpEnd;
					}

					// With PeriodName "P", year 2024 and number 3, the name is "P2024 3".
					string strHelpName = string.Format ("{0}{1} {2}", this.PeriodName, year, number);
					dtPeriods.Rows.Add (new object [] {
						   strHelpName,
						   year,
						   begin,
						   dtEnd,
						   SqlBuilder.NormalizeName (strHelpName)});

					// Each period starts the day after the previous end, and .Date drops any time
					// part.
					begin = dtEnd.AddDays (1).Date; // day of week when period will be start
				}
			}
			dtPeriods.AcceptChanges();
		}
		#endregion

		#region Properties & Fields

		/// <summary>
		/// True only during construction.
		/// </summary>
		private bool loading;

		/// <summary>
		/// Border of all periods of range
		/// </summary>
		private DataSet dataSetDateRange;

		/// <summary>
		/// Gets or sets calendar type
		/// </summary>
		internal CalendarType CalendarType {get; set;}

		/// <summary>
		/// Gets or sets start month of year (January by orginal schema)
		/// </summary>
		internal int YearStartMonth {get; set;}

		/// <summary>
		/// Gets or sets a year of start of range
		/// </summary>
		internal int YearStartYear {get; set;}

		/// <summary>
		/// Gets or sets first day of week (e.g. Monday, Wednesday, Saturday, Sunday, ...)
		/// </summary>
		internal DayOfWeek StartDayOfWeek {get; set;}

		/// <summary>
		/// Gets or sets start day of week for use of first of week!
		/// </summary>
		internal FiscalCalendarMode FiscalCalendarMode {get; set;}

		/// <summary>
		/// Gets or sets fiscal calendar type (Calendar445, Calendar544, Calendar454)
		/// </summary>
		internal FiscalCalendarType FiscalCalendarType {get; set;}

		/// <summary>
		/// Gets or sets a start date where the first first of week mode will be generated
		/// </summary>
		internal DateTime StartDateOfWeek {get; set;}

		/// <summary>
		/// Gets or sets number of periods in generating range
		/// </summary>
		internal int Periods {get; set;}

		/// <summary>
		/// Gets or sets name of period in date range system (P1, Q1, etc.).
		/// </summary>
		internal string PeriodName {get; set;}
		#endregion
	}
}
