/*
 * Handler signature for output-selection events, given OutputSelectionArgs.
 */
using Quest.Toad.Util;

namespace Quest.Toad.ScriptResults
{
    public delegate void OutputSelectionHandler(object sender, OutputSelectionArgs args);
}
