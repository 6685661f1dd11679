/*
 * Shows the child items of a Trl in a list box beside a label. Each child appears as "name -
 * comment" when it has a non-empty comment, and as its bare name otherwise. Setting Trl refills
 * the list from ITrlList.GetTrls and keeps that collection in the same order as the items.
 * SelectedColumn can then turn the selected index back into a plain name. The layout handler makes
 * the list fill the full height and the width left beside the label.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using Quest.Toad.Controls;

namespace Quest.Toad.Doe.Components
{
	/// <summary>
	/// Lists the columns of a Trl together with their comments.
	/// </summary>
	public sealed class ColumnListControl : Quest.Toad.Controls.BaseUserControl
	{
		#region Class Data

		/// <summary>
		/// The Trl whose children are listed; the setter ignores assignment of the same reference.
		/// </summary>
		private Quest.Toad.Trl.ITrl trl;

		/// <summary>
		/// Children from GetTrls, stored in item order so that item index i refers to entry i; null
		/// until a list-capable Trl is set.
		/// </summary>
		private Quest.Toad.Trl.TrlCollection columnTrls = null;

		#endregion

		#region Constructors, Finalizers

		/// <summary>
		/// Default constructor.
		/// </summary>
		public ColumnListControl()
		{
			InitializeComponent();
		}

		#endregion

		#region Accessors

		/// <summary>
		/// Gets/Sets the Trl object that is used by us.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Quest.Toad.Trl.ITrl Trl
		{
			get { return trl; }
			set
			{
				// Assigning the same reference again neither clears nor rebuilds the list.
				if (trl != value)
				{
					trl = value;
					// Background processing is switched off on an updatable Trl before its
					// children are read.
					if (trl is Quest.Toad.Trl.ITrlUpdate)
					{
						((Quest.Toad.Trl.ITrlUpdate) trl).BackgroundProcessing = false;
					}
					if (trl is Quest.Toad.Trl.ITrlList)
					{
						// Any exception while reading the children ends filling silently, and the
						// items added so far stay in the list.
						try
						{
							columns.Items.Clear();

							columnTrls = ((Quest.Toad.Trl.ITrlList) trl).GetTrls();
							string text;
							string comment;
							Quest.Toad.Trl.ITrlComment commentITrlComment;
							foreach (Quest.Toad.Trl.ITrl columnTrl in columnTrls)
							{
								// Reset for each child so that a comment from the previous column
								// cannot carry over to a column without one.
								comment = null;
								commentITrlComment = columnTrl as Quest.Toad.Trl.ITrlComment;
								if (commentITrlComment != null)
								{
									comment = commentITrlComment.Comment;
								}
								// Example: a column "ID" with comment "Key" shows "ID - Key",
								// while a null or empty comment shows just "ID".
								if (comment != null && comment.Length > 0)
								{
									text = columnTrl.Name + " - " + comment;
								}
								else
								{
									text = columnTrl.Name;
								}
								columns.Items.Add(text);
							}
						}
						catch
						{}
					}
				}
			}
		}

		/// <summary>
		/// Gets the selected column.
		/// </summary>
		[Category("Database")]
		[Description("Selected column")]
		public String SelectedColumn
		{
			get
			{
				// Items may show the comment as well, so take the
				// name from the matching Trl.
				int index = columns.SelectedIndex;
				// SelectedIndex is -1 when nothing is selected, which falls through to
				// SelectedItem.
				if ((index >= 0) && (columnTrls != null))
				{
					return ((List<Quest.Toad.Trl.ITrl>) columnTrls)[index].Name;
				}
				// Otherwise, just return the item that is selected.
				return (string) columns.SelectedItem;
			}
		}

		/// <summary>
		/// Returns the control stored here.
		/// </summary>
		[Description("Column control")]
		public ToadListBoxControl ColumnControl
		{
			get { return columns;}
		}

		/// <summary>
		/// Gets/Sets the text for the label associated with the control.
		/// </summary>
		[Description("Text of label")]
		public string Label
		{
			get { return columnLabel.Text; }
			set { columnLabel.Text = value; }
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Closeout our resources.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Components Designer defined Code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			ResourceManager resources = new ResourceManager(typeof (ColumnListControl));
			this.columnLabel = new ToadLabel();
			this.columns = new ToadListBoxControl();
			((ISupportInitialize) (this.columns)).BeginInit();
			this.SuspendLayout();
			// 
			// columnLabel
			// 
			this.columnLabel.AccessibleDescription = ((string) (resources.GetObject("columnLabel.AccessibleDescription")));
			this.columnLabel.AccessibleName = ((string) (resources.GetObject("columnLabel.AccessibleName")));
			this.columnLabel.Anchor = ((AnchorStyles) (resources.GetObject("columnLabel.Anchor")));
			this.columnLabel.AutoSize = ((bool) (resources.GetObject("columnLabel.AutoSize")));
			this.columnLabel.Dock = ((DockStyle) (resources.GetObject("columnLabel.Dock")));
			this.columnLabel.Enabled = ((bool) (resources.GetObject("columnLabel.Enabled")));
			this.columnLabel.Font = ((Font) (resources.GetObject("columnLabel.Font")));
			this.columnLabel.Image = ((Image) (resources.GetObject("columnLabel.Image")));
			this.columnLabel.ImageAlign = ((ContentAlignment) (resources.GetObject("columnLabel.ImageAlign")));
			this.columnLabel.ImageIndex = ((int) (resources.GetObject("columnLabel.ImageIndex")));
			this.columnLabel.ImeMode = ((ImeMode) (resources.GetObject("columnLabel.ImeMode")));
			this.columnLabel.Location = ((Point) (resources.GetObject("columnLabel.Location")));
			this.columnLabel.Name = "columnLabel";
			this.columnLabel.RightToLeft = ((RightToLeft) (resources.GetObject("columnLabel.RightToLeft")));
			this.columnLabel.Size = ((Size) (resources.GetObject("columnLabel.Size")));
			this.columnLabel.TabIndex = ((int) (resources.GetObject("columnLabel.TabIndex")));
			this.columnLabel.Text = resources.GetString("columnLabel.Text");
			this.columnLabel.TextAlign = ((ContentAlignment) (resources.GetObject("columnLabel.TextAlign")));
			this.columnLabel.Visible = ((bool) (resources.GetObject("columnLabel.Visible")));
			// 
			// columns
			// 
			this.columns.AccessibleDescription = ((string) (resources.GetObject("columns.AccessibleDescription")));
			this.columns.AccessibleName = ((string) (resources.GetObject("columns.AccessibleName")));
			this.columns.Anchor = ((AnchorStyles) (resources.GetObject("columns.Anchor")));
			this.columns.AutoDragAndDrop = true;
			this.columns.BackgroundImage = ((Image) (resources.GetObject("columns.BackgroundImage")));
			this.columns.Dock = ((DockStyle) (resources.GetObject("columns.Dock")));
			this.columns.Enabled = ((bool) (resources.GetObject("columns.Enabled")));
			this.columns.ImeMode = ((ImeMode) (resources.GetObject("columns.ImeMode")));
			this.columns.ItemHeight = 15;
			this.columns.Location = ((Point) (resources.GetObject("columns.Location")));
			this.columns.Name = "columns";
			this.columns.RightToLeft = ((RightToLeft) (resources.GetObject("columns.RightToLeft")));
			this.columns.Size = ((Size) (resources.GetObject("columns.Size")));
			this.columns.TabIndex = ((int) (resources.GetObject("columns.TabIndex")));
			this.columns.Visible = ((bool) (resources.GetObject("columns.Visible")));
			// 
			// ColumnListControl
			// 
			this.AccessibleDescription = ((string) (resources.GetObject("$this.AccessibleDescription")));
			this.AccessibleName = ((string) (resources.GetObject("$this.AccessibleName")));
			this.AutoScroll = ((bool) (resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((Size) (resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((Size) (resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((Image) (resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.columns);
			this.Controls.Add(this.columnLabel);
			this.Enabled = ((bool) (resources.GetObject("$this.Enabled")));
			this.Font = ((Font) (resources.GetObject("$this.Font")));
			this.ImeMode = ((ImeMode) (resources.GetObject("$this.ImeMode")));
			this.Location = ((Point) (resources.GetObject("$this.Location")));
			this.Name = "ColumnListControl";
			this.RightToLeft = ((RightToLeft) (resources.GetObject("$this.RightToLeft")));
			this.Size = ((Size) (resources.GetObject("$this.Size")));
			this.Layout += new LayoutEventHandler(this.ColumnListControl_Layout);
			((ISupportInitialize) (this.columns)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		#region Designer Defined Controls

		/// <summary>
		/// Defines the column label.
		/// </summary>
		private ToadLabel columnLabel;
		/// <summary>
		/// A container that is used to manage the other controls we group together.
		/// </summary>
		private System.ComponentModel.Container components;

		/// <summary>
		/// Contains the list of columns.
		/// </summary>
		private ToadListBoxControl columns;

		#endregion

		#region Events

		/// <summary>
		/// Runs on each layout pass, so the list follows every resize of the control.
		/// </summary>
		private void ColumnListControl_Layout(object sender, LayoutEventArgs e)
		{
			var width = ClientSize.Width;
			// Example: a client width of 200 with a label 60 wide gives the list 200 - 66 = 134.
			width -= columnLabel.Width + 6;
			columns.Width = width;
			columns.Height = ClientSize.Height;
		}

		#endregion
	}
}
