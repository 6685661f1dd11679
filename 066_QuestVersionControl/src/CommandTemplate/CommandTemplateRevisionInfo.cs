/*
 * Revision record for a command-template provider that fills in its revision on first read, by
 * searching the provider's folder history for an entry with the same file name and keeping that
 * entry's revision.
 */
using System.Diagnostics;
using System.IO;
using Quest.VersionControl.Common;

namespace Quest.VersionControl.CommandTemplate {
	[DebuggerDisplay("RevisionInfo: {Name} {Status}")]
	internal sealed class CommandTemplateRevisionInfo : RevisionInfo {

		private readonly CommandTemplateProvider _provider;

		public CommandTemplateRevisionInfo(CommandTemplateProvider provider) {
			_provider = provider;
		}

		public override string Revision {
			get {
				// The lookup runs only when no revision is stored and a name is set. A miss leaves
				// the revision null, so the next read searches again. Only file names are
				// compared, ignoring case, so "a\x.cmd" matches "b\X.CMD".
				if (base.Revision == null && Name != null) {
					_provider.CheckCommit(null, null);
					foreach (IRevisionInfo info in _provider.GetFolderFilesHistory(Folder)) {
						if (string.Compare(Path.GetFileName(info.Name), Path.GetFileName(Name), System.StringComparison.InvariantCultureIgnoreCase) == 0) {
							base.Revision = info.Revision;
							break;
						}
					}
				}
				return base.Revision;
			}

		}

		internal CommandTemplateRevisionInfo CloneWithoutName() {
			// Reads base.Revision, so cloning starts no history search. With Name left null, the
			// clone's getter never searches either.
			return new CommandTemplateRevisionInfo(_provider) { Folder = Folder, Locked = Locked, Locker = Locker, Message = Message, TimeStamp = TimeStamp, Status = Status, Revision = base.Revision, Success = Success };
		}
	}
}
