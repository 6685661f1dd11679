using Quest.FastData;
using Quest.Toad.Dialogs;
using Quest.Toad.Doe;
using Quest.Toad.Services;
using Quest.Toad.Settings;
using Quest.Toad.Util;
using Quest.QFL;
using ICSharpCode.SharpZipLib.Zip;
using Quest.Toad.Forms;

namespace Quest.Toad.Trl
{
    /// <summary>
    /// This builds a child object from the given parent and data row.
    /// </summary>
    public delegate ITrl CreateTrlCallback(ITrl parent, FastRow row);
}
