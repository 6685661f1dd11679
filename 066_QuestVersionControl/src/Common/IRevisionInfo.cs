using System;

namespace Quest.VersionControl.Common {
	/// <summary>
	/// Defines revision information for a particular file.
	/// </summary>
	public interface IRevisionInfo {
		/// <summary>
		/// Gets or sets the status of the file.
		/// </summary>
		StatusType Status { get; set; }
		/// <summary>
		/// Gets whether the action was completed succesfully.
		/// </summary>
		bool Success { get; }
		/// <summary>
		/// Gets the message returned when the action was completed.
		/// </summary>
		string Message { get; }
		/// <summary>
		/// Gets the name of the file.
		/// </summary>
		string Name { get; }
		/// <summary>
		/// Gets the folder name of the file.
		/// </summary>
		string Folder { get; }
		/// <summary>
		/// Gets the revision indicator for the item.
		/// </summary>
		string Revision { get; }
		/// <summary>
		/// Gets whether the item is locked.
		/// </summary>
		bool Locked { get; }
		/// <summary>
		/// Gets the person that the item is locked by.  Having a locker does not indicate the item is locked.
		/// </summary>
		string Locker { get; }
		/// <summary>
		/// Gets the time stamp for the item.
		/// </summary>
		DateTime TimeStamp { get; }
	}
}
