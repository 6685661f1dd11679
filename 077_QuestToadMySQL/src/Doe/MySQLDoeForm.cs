using Quest.Toad.Db;
using Quest.Toad.Doe;

namespace Quest.Toad.MySQL.Doe
{
	/// <summary>
	/// Base object editor form for MySQL objects.
	/// </summary>
	public class MySQLDoeForm : BaseDoeForm
	{
		private System.ComponentModel.IContainer components;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MySQLDoeForm));
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.helpTopicProvider.SetHelpFile(this, "");
			this.helpTopicProvider.SetHelpTopic(this, "");
			this.Name = "MySQLDoeForm";
			this.ResumeLayout(false);
		}
		#endregion

		public MySQLDoeForm()
		{
			InitializeComponent();
		}

		#region Overrides of BaseDoeForm
		/// <summary>
		/// Every editor derived from this form runs its scripts through an engine bound to this
		/// connection with the MySQL dialect.
		/// </summary>
		protected override ScriptEngine CreateScriptEngine()
		{
			return new ScriptEngine((Connection)Connection, ConnectionType.Background);
		}

		/// <summary>
		/// The success and failure hooks are left empty, so MySQL editors take no extra step after
		/// a script runs.
		/// </summary>
		protected override void ScriptSuccessfull(ScriptEngine engine)
		{
			// do nothing
		}

		protected override void ScriptFailed(ScriptEngine engine)
		{
			// do nothing
		}
		#endregion
	}
}
