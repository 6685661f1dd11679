/*
 * Supplies extra files and text to add to a support bundle.
 */
using System.Collections.Generic;

namespace Quest.Toad.SupportBundle
{
    public interface ISupportBundle
    {
        IEnumerable<string> AdditionalFiles();
        string AdditionalText();
    }
}
