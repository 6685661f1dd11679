/*
 * Declares editor state used by the other parts of the form and works out the operation name for
 * the window title: a name assigned explicitly wins, otherwise the mode flags pick one.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.Doe
{
	/// <summary>BaseDoeForm is identical to a DialogForm, but contain extra information and events</summary>
	public partial class BaseDoeForm
	{
		/// <summary>
		/// Assigned only by CreateForm, to the action entry the form was built from.
		/// </summary>
		Quest.Toad.ActionManagement.ActionEntry invokingAction;

		#region Properties
		
		#region DatabaseObject

		
		private string databaseObject;
		#endregion

		#region DatabaseType
		private string databaseType;
		#endregion
		private string okButtonText;
		private string showScriptButtonText;
		#endregion

		#region InvokingAction

		/// <summary>
		///   Gets the action that invoked this form.
		/// </summary>
		public Quest.Toad.ActionManagement.ActionEntry InvokingAction
		{
			get	{ return this.invokingAction; }
		}

		#endregion

		#region Operation

		string operation;

		/// <summary>
		///   Gets a description for current database operation.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public string Operation
		{
			get
			{
				// With no assigned name the mode decides, checked in this order: transfer,
				// create-like, create, utility, alter. A utility form gets an empty string, which
				// lets UpdateText pick a title format that leaves the operation out.
				if (this.operation == null)
				{
					if (this.IsTransfer)
						return Global.GetString(typeof(BaseDoeForm), "Transfer");
					else if (this.IsCreateLike)
						return Global.GetString(typeof(BaseDoeForm), "Create Like");
					else if (this.IsCreate)
						return Global.GetString(typeof(BaseDoeForm), "Create");
					else if (this.IsUtility)
						return String.Empty;
					else
						return Global.GetString(typeof(BaseDoeForm), "Alter");
				}
				else
				{
					return this.operation;
				}
			}
			set
			{
				this.operation = value;
			}
		}

		#endregion

		#region Dialog state

		/// <summary>
		/// Key of this form in the static existingForms map, set only for single-object alter
		/// editors; Dispose removes the entry.
		/// </summary>
		private string existingKey;
		/// <summary>
		/// The one informational panel under the page list; error, progress and object-in-use
		/// panels replace each other through this field.
		/// </summary>
		private Panel errorPanel;
		private DevExpress.XtraEditors.ImageListBoxControl errorList;

		#endregion
	}
}
