using System;

using Quest.Toad.Doe.Components;

namespace Quest.Toad.Doe.Testing
{
    /// <summary>
    /// What a test was recorded on: the provider, the dialog's action, the location of the object
    /// the dialog was opened on and the location of the object it worked on. Saved as XML in the
    /// test file.
    /// </summary>
    public sealed class DoeTestMetadata
    {
        public String ProviderType { get; set; }
        public EnumActionType ActionType { get; set; }
        public String OriginalTrl { get; set; }
        public String ObjectTrl { get; set; }

        public DoeTestMetadata Clone()
        {
            return (DoeTestMetadata)MemberwiseClone();
        }
    }
}
