/*
 * Options that provider prompts return and provider actions take in.
 */
namespace Quest.VersionControl.Common {
	public interface IActionOptions {
		string Comment { get; set; }
		bool KeepCheckedOut { get; set; }
		bool NoHistory { get; set; }
		bool PersistAction { get; set; }
		object Data { get; set; }
	}

}
