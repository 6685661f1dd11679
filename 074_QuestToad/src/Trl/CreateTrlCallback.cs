/*
 * Factory signature that creates a child ITrl from its parent and a FastRow.
 */
using Quest.FastData;
using Quest.Toad.Doe;
using Quest.Toad.Settings;
using Quest.Toad.Util;
using ICSharpCode.SharpZipLib.Zip;

namespace Quest.Toad.Trl
{
    public delegate ITrl CreateTrlCallback(ITrl parent, FastRow row);
}
