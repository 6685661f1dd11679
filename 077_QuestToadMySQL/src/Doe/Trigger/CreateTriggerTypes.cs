/*
 * Enumerates trigger timing and triggering statement for CREATE TRIGGER, with display labels.
 */
using Quest.Toad.Db;
using Quest.Toad.GlobalizedProperties;

namespace Quest.Toad.MySQL.Doe.Trigger
{
    // Create Trigger Syntax
    public enum TriggerTimingEnum
    {
        [GlobalizedName("Before")]        Before,
        [GlobalizedName("After")]    After  
    }

    public enum TriggerEventEnum
    {
        [GlobalizedName("Insert")]        Insert,
        [GlobalizedName("Update")]    Update,
        [GlobalizedName("Delete")]    Delete
    }
}
