/*
 * Per-provider connection and folder settings; providers read them at login and may rewrite them,
 * as the file-system provider does.
 */
using System;

namespace Quest.VersionControl.Common {
	public interface IProviderSetting {
		ICloneable CustomSettings { get; set; }
		string Password { get; set; }
		bool SavePassword { get; set; }
		string Server { get; set; }
		string WorkingDirectory { get; set; }
		string RootFolder { get; set; }
		string ProviderIdentifier { get; set; }
		string SubtypeId { get; set; }
		string Username { get; set; }
	}
}
