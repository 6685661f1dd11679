/*
 * Empty module settings type that adds no members of its own.
 */
using Quest.Toad.Settings;


namespace Quest.JobManagement.UI.Plugin
{
    class MySTSetting : ModuleSettings
    {
    }

}
