namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.Schedule.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ProjectStrings {
        private static global::System.Resources.ResourceManager resourceMan;
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Quest.DBAdmin.MsSql.SqlNsJM.PL.Schedule.Resources.ProjectStrings", typeof(ProjectStrings).Assembly);
                }
                return resourceMan;
            }
        }
        internal static string Occurs {
            get {
                return ResourceManager.GetString("Occurs");
            }
        }
        internal static string don {
            get {
                return ResourceManager.GetString("don");
            }
        }
    }
}
