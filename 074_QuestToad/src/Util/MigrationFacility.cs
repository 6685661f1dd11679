/*
 * Declares an abstract base whose subclasses carry out a migration from a given
 * MigrationCandidate.
 */
using System.Windows.Forms;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Editor;
using Quest.Toad.Util;

namespace Quest.Toad.Util {
	public abstract class MigrationFacility
	{
		public abstract void PerformMigration(MigrationCandidate source);
	}
}
