/*
 * Exposes one static method that accepts any object and returns without doing anything.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Data.OleDb;

namespace Quest.Toad.Util
{
	public static class DisposedObjectsTracker
	{
        public static void TrackDisposedObject(object target)
        {
        }
	}
}
