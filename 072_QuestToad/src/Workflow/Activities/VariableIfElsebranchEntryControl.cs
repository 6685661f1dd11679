/*
 * An entry control that edits the Condition of a VariableIfElseBranchActivity through an embedded
 * BindVarExpressionControl. LoadActivityValues copies the current activity and its condition into
 * the control. When the control raises OnConditionChanged, an edited expression that differs from
 * the stored condition is written back through UpdateActivity. UpdateValidationErrors gathers
 * every error text and attaches the list to the expression control. CurrentActivity must be a
 * VariableIfElseBranchActivity, because both paths cast to that type.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities
{
	public class VariableIfElseBranchEntryControl : BaseEntryControl
	{
		private System.ComponentModel.IContainer components = null;
		private Quest.Toad.Workflow.Activities.BindVarExpressionControl bindVarExpressionControl1;

		#region Initialization

		public VariableIfElseBranchEntryControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Subscribed after InitializeComponent, because that method creates the control.
			bindVarExpressionControl1.OnConditionChanged += new ConditionChanged(bindVarExpressionControl1_OnConditionChanged);
		}

		private void bindVarExpressionControl1_OnConditionChanged(string condition)
		{
			// The handler ignores the condition argument and reads Expression directly. It skips
			// UpdateActivity when nothing changed.
			if (bindVarExpressionControl1.Expression != ((VariableIfElseBranchActivity)CurrentActivity).Condition)
			{
				UpdateActivity(GetPropertyDescriptor("Condition"), bindVarExpressionControl1.Expression);
			}
		}
		#endregion

		#region Override/Misc Methods

		public override void LoadActivityValues()
		{
			if (CurrentActivity != null)
			{
				bindVarExpressionControl1.Activity = CurrentActivity;
				bindVarExpressionControl1.Expression = ((VariableIfElseBranchActivity)CurrentActivity).Condition;
			}
		}

		public override void UpdateValidationErrors(ValidationErrorCollection errors)
		{
			List<string> errList = new List<string>();
			// Errors are reduced to text regardless of which property they name, so all of them
			// show on the single expression control.
			foreach (ValidationError er in errors)
			{
				errList.Add(er.ErrorText);
			}
			SetControlErrors(errList, bindVarExpressionControl1);
		}
		
		#endregion

		#region Dispose and InitializeComponent

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.bindVarExpressionControl1 = new Quest.Toad.Workflow.Activities.BindVarExpressionControl();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// bindVarExpressionControl1
			// 
			this.bindVarExpressionControl1.Expression = "";
			this.bindVarExpressionControl1.Location = new System.Drawing.Point(3, 1);
			this.bindVarExpressionControl1.Name = "bindVarExpressionControl1";
			this.bindVarExpressionControl1.Size = new System.Drawing.Size(494, 211);
			this.bindVarExpressionControl1.TabIndex = 0;
			// 
			// VariableIfElseBranchEntryControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.bindVarExpressionControl1);
			this.Name = "VariableIfElseBranchEntryControl";
			this.Size = new System.Drawing.Size(500, 234);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
