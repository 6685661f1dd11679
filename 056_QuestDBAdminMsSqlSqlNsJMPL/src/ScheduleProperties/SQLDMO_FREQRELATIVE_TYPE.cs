/*
 * Flags for which occurrence within a month a schedule uses; Valid (0x1F) is the five bits First
 * through Last combined.
 */
namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties
{
    public enum SQLDMO_FREQRELATIVE_TYPE
    {
        SQLDMOFreqRel_Unknown = 0x00,
        SQLDMOFreqRel_First = 0x01,
        SQLDMOFreqRel_Second = 0x02,
        SQLDMOFreqRel_Third = 0x04,
        SQLDMOFreqRel_Fourth = 0x08,
        SQLDMOFreqRel_Last = 0x10,
        SQLDMOFreqRel_Valid = 0x1F
    }
}
