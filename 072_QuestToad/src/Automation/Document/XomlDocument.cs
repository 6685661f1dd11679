namespace Quest.Toad.Automation.Document {
    /// <summary>
    /// The workflow markup inside a saved script: the name of the .xoml file it is written back to
    /// when opened, and the markup itself.
    /// </summary>
    public sealed class XomlDocument {
        public XomlDocument() {
        }

        public string Name {
            get {
                return name;
            }
            set {
                name = value;
            }
        }

        public string Source {
            get {
                return source;
            }
            set {
                source = value;
            }
        }

        #region Members
        string name;
        string source;
        #endregion
    }
}
