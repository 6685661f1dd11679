using System;

namespace Quest.DBAdmin.MsSql.SqlNsJM.Helper
{
    /// <summary>
    /// Indicates that a control was not created.
    /// </summary>
	public class CreateComponentException: Exception
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="CreateComponentException"/> class.
        /// </summary>
		public CreateComponentException() : base(String.Format("There are no pages were created.")) 
		{
			// The fixed HResult lets callers identify this failure by code instead of by exception
			// type or message.
			base.HResult = -11111;
		}
	}
    /// <summary>
    /// Indicates that user has not enough permission to open dialog.
    /// </summary>
	public class NotEnoughPermissionException : Exception 
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="NotEnoughPermissionException"/> class.
        /// </summary>
		public NotEnoughPermissionException() : base("You have not enough permissions to open this dialog.") 
		{
			// The HResult differs by one from CreateComponentException, so callers can tell the
			// two apart by code.
			base.HResult = -11112;
		}
	}
    
}
