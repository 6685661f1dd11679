/*
 * Defines a mutable option bag passed to version control operations. Each property reads and
 * writes one backing field with no checks, so options can be changed at any time after
 * construction.
 */
namespace Quest.VersionControl.Common {
	/// <summary>
	/// The action options provide the additional information needed when performing 
	/// a version control operation.  Using the ActionsOptions allows the operation options 
	/// and behaviors to evolve over time without resulting in numerous method overloads.
	/// </summary>
	public sealed class ActionOptions : IActionOptions {

		/// <summary>
		/// Fields without initializers start as false or null, so KeepCheckedOut and NoHistory are
		/// off and Data is empty by default.
		/// </summary>
		private bool _keepCheckedOut;
		private string _comment;
		private object _data;
		private bool _noHistory;

		/// <summary>
		/// The comment to associate with an operation.  
		/// Note that the comment must honor the rules that the underlying version control provider asserts such as
		/// no new lines are allowed or other character restrictions.
		/// </summary>
		public string Comment {
			get {
				return this._comment;
			}
			set {
				this._comment = value;
			}
		}

		/// <summary>
		/// Used in the Check In operation to request whether to continue in a checked out state.  
		/// The default is false which is equivalent to saying "do not stay checked out after check-in completes" 
		/// </summary>
		public bool KeepCheckedOut {
			get {
				return this._keepCheckedOut;
			}
			set {
				this._keepCheckedOut = value;
			}
		}

		/// <summary>
		/// Specifies that after all actions (such as Get Latest or Add" with NoHistory) which result in version control history being 
		/// created for the action that the newly created version should be deleted.
		/// </summary>
		public bool NoHistory {
			get {
				return this._noHistory;
			}
			set {
				this._noHistory = value;
			}
		}

		/// <summary>
		/// Whether the history should show that an action has occurred such as a Get Latest 
		/// or add file where no work was performed on the file.  The default is true.
		/// </summary>
		public bool PersistAction {
			// The getter reads _persistAction, whose field initializer sets it to true before
			// either constructor body runs.
			get {
				return this._persistAction;
			}
			set {
				this._persistAction = value;
			}
		}

		/// <summary>
		/// If the provider implements additional actions such as new concepts of "merge/unmerge" other
		/// additional state information can be provided through the ActionOptions.Data property who's contents will not be known to the
		/// calling functions with the exception to the provider handling the ActionOptions
		/// </summary>
		public object Data {
			get {
				return this._data;
			}
			set {
				this._data = value;
			}
		}
		private bool _persistAction = true;

		/// <summary>
		/// Only the comment is set. The other options keep their defaults: KeepCheckedOut false,
		/// NoHistory false, PersistAction true and Data null.
		/// </summary>
		public ActionOptions(string comment) {
			this._comment = comment;
		}

		/// <summary>
		/// Leaves Comment null.
		/// </summary>
		public ActionOptions() {
		}
	}
}
