/*
 * Weekday bit flags, one bit per day from Sunday 0x01 to Saturday 0x40; WeekDays 0x3E is Monday to
 * Friday, WeekEnds 0x41 is Sunday plus Saturday, and EveryDay sets all seven bits.
 */
namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties
{
    public enum SQLDMO_WEEKDAY_TYPE {
        SQLDMOWeek_Unknown = 0x00,
        SQLDMOWeek_Sunday = 0x01,
        SQLDMOWeek_Monday = 0x02,
        SQLDMOWeek_Tuesday = 0x04,
        SQLDMOWeek_Wednesday = 0x08,
        SQLDMOWeek_Thursday = 0x10,
        SQLDMOWeek_Friday = 0x20,
        SQLDMOWeek_WeekDays = 0x3E,
        SQLDMOWeek_Saturday = 0x40,
        SQLDMOWeek_WeekEnds = 0x41,
        SQLDMOWeek_EveryDay = 0x7F
    }
}
