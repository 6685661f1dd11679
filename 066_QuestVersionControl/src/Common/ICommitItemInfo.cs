/*
 * Item offered in a commit or get-latest prompt for selection.
 */
using System;

namespace Quest.VersionControl.Common {
	public interface ICommitItemInfo {
		bool Selected { get; set; }
		string Type { get; }
		string Name { get; }
		string Status { get; }
	}
}
