/*
 * Month-relative day choices numbered one after another rather than as flags: Sunday 1 through
 * Saturday 7, then Day, WeekDay and WeekEndDay, with MinValid and MaxValid marking the range 1 to
 * 10.
 */
namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties
{
    public enum SQLDMO_MONTHDAY_TYPE
    {
        SQLDMOMonth_Unknown = 0x00,
        SQLDMOMonth_Sunday = 0x01,
        SQLDMOMonth_MinValid = 0x01,
        SQLDMOMonth_Monday = 0x02,
        SQLDMOMonth_Tuesday = 0x03,
        SQLDMOMonth_Wednesday = 0x04,
        SQLDMOMonth_Thursday = 0x05,
        SQLDMOMonth_Friday = 0x06,
        SQLDMOMonth_Saturday = 0x07,
        SQLDMOMonth_Day = 0x08,
        SQLDMOMonth_WeekDay = 0x09,
        SQLDMOMonth_WeekEndDay = 0x0A,
        SQLDMOMonth_MaxValid = 0x0A
    }
}
