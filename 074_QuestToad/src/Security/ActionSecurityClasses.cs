/*
 * Builds the security classes for Toad actions that apply to a connection. It walks every action
 * of every registered module except the one named "a". An action is kept when it has no database
 * list, or when one of its databases matches the connection's type (or "Any") and version range.
 * Each kept action adds one "Action" class. A null connection makes every action applicable.
 */
using System;
using System.ComponentModel.Design;

using Quest.Toad.ActionManagement;
using Quest.Toad.Trl;
using Quest.Toad.Db;

namespace Quest.Toad.Security
{
   /// <summary>
   /// Implements ISecurityProvider for Toad Actions
   /// </summary>
   public sealed class ActionSecurityClasses : ISecurityProvider
   {
      /// <summary>
      /// ISecurityProvider implementation
      /// </summary>
      /// <returns></returns>
      public SecurityClassCollection GetSecurityClasses(string facilityType, IConnection connection)
      {
         SecurityClassCollection ret = new SecurityClassCollection();
         foreach (ActionModule module in ActionManager.Modules.Values)
         {
             if (module.Name == "a")
                 continue; // Obsolete module, none from QAS uses those entries any more. Instead they use ApplicationActions.
             string owner = module.Name + ".";
             foreach (ActionEntry entry in module.GetActions())
             {
                 bool applicable = false;
                 if (entry.Databases != null && entry.Databases.Count > 0)
                 {
                     foreach (DatabaseInfo di in entry.Databases)
                     {
                         if (connection == null || di.DatabaseName == connection.Type|| di.DatabaseName=="Any")
                         {
                             // A null bound is open on that side, so an entry with only a minimum
                             // accepts any version at or above it. The first entry that passes
                             // ends the search.
                             if (connection == null || ((di.MaxSupportedVersion == null || di.MaxSupportedVersion >= connection.Version) && (di.MinSupportedVersion == null || di.MinSupportedVersion <= connection.Version)))
                             {
                                 applicable = true;
                                 break;
                             }
                         }
                     }
                 }
                 else
                 {
                     applicable = true;
                 }

                 if (applicable)
                 {
                     string hint = entry.Hint;
                     // An empty or null hint falls back to the caption.
                     if (hint == null || hint.Length == 0)
                     {
                         hint = entry.Caption;
                     }
                     // The key is the module name, a dot, then the action ID, e.g. module X with
                     // action Y gives "X.Y".
                     ret.Add(new SecurityClass("Action", owner + entry.ActionID, hint));
                 }
             }
         }
         return ret;
      }
   }
}
