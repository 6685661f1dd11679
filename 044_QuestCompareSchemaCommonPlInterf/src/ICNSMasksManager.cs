/*
 * Declares a store of name masks pairing a source name with a target name per SQLObject type. Text
 * and names are rewritten in place through ref parameters, and the mask list can be read or
 * replaced for all types or for one.
 */
using System.Collections;

namespace Quest.Compare.Schema.Common.PlInterfaces
{
    public interface ICNSMasksManager
    {
        // Methods
        void Add(string sSourceName, string sTargetName, SQLObject sqlType);
        string Get(MaskElement indInput, MaskElement indOutput, string sName, SQLObject sqlType, bool Direction);
        void MaskText(ref string sText, bool Direction);
        void MaskText(ref string sText, bool Direction, SQLObject sqlType);
        void ConvertName(ref string sText, bool Direction, SQLObject sqlType);
        IList GetMasksList();
        IList GetMasksList(SQLObject sqlType);
        void SetMasksList(IList ilistMasks);
        void SetMasksList(IList ilistMasks, SQLObject sqlType);
    }
}
