using System;
using Quest.VersionControl.Common;

namespace Quest.Toad.VersionControl
{
    /// <summary>
    /// Obsolete; kept only for existing version control clients.
    /// </summary>
    [Obsolete]
    public interface IVersionControlClient
    {
        /// <summary>
        /// Indikuje jestli se data zmenila od mista kdy byla zverejena naposledy
        /// </summary>
        bool VCCIsModified { get; set;}

        /// <summary>
        /// Cesta k lokalnimu souboru
        /// </summary>
        string VCCFileName { get; }

        /// <summary>
        /// Informace o objektu v CVS, momentalne se pouzivaji methody jako GetSource, GetDdl atd.,
        /// ale mysleno, ke by melo byt mozne kazdy zdroj publikovat do VCS, je zde nutnost urcit
        /// typ objektu
        /// </summary>
        IRevisionInfo VCCRevisionInfo { get; set; }
    }
}
