namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.ErrorMessageSearch.Resources {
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
                    resourceMan = new global::System.Resources.ResourceManager("Quest.DBAdmin.MsSql.SqlNsJM.PL.ErrorMessageSearch.Resources.ProjectStrings", typeof(ProjectStrings).Assembly);
                }
                return resourceMan;
            }
        }
        internal static string MessageAlreadyExist1 {
            get {
                return ResourceManager.GetString("MessageAlreadyExist1");
            }
        }
        internal static string errrAlterSystemMessage {
            get {
                return ResourceManager.GetString("errrAlterSystemMessage");
            }
        }
    }
}
