/*
 * A user control that fills a sorted, check-on-click list with the given strings, pre-checks each
 * one that also appears in the selected array, and reports the checked strings back through
 * Selected.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Quest.Toad.Controls
{
    public sealed class GlobalImageListEditorControl : UserControl
    {
        private System.ComponentModel.IContainer components;
        private CheckedListBox clbAssignments;
        /// <summary>
        /// Holds the array exactly as passed in; Selected reads the list box's checked items and
        /// never this field.
        /// </summary>
        private string[] savedSelected;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.clbAssignments = new CheckedListBox();
            this.SuspendLayout();
            this.clbAssignments.BorderStyle = BorderStyle.None;
            this.clbAssignments.CheckOnClick = true;
            this.clbAssignments.Dock = DockStyle.Fill;
            this.clbAssignments.FormattingEnabled = true;
            this.clbAssignments.Location = new System.Drawing.Point( 0, 0 );
            this.clbAssignments.Name = "clbAssignments";
            this.clbAssignments.Size = new System.Drawing.Size( 128, 105 );
            this.clbAssignments.Sorted = true;
            this.clbAssignments.TabIndex = 1;
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add( this.clbAssignments );
            this.Name = "GlobalImageListEditorControl";
            this.Size = new System.Drawing.Size( 128, 106 );
            this.ResumeLayout( false );
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="GlobalImageListEditorControl"/> class.
        /// </summary>
        /// <param name="properties">The properties.</param>
        /// <param name="selected">The selected.</param>
        public GlobalImageListEditorControl(string[] properties, string[] selected)
        {
            // Must run first so that clbAssignments exists before any items are added to it.
            InitializeComponent();
            savedSelected = selected;
            clbAssignments.Items.Clear();
            if (properties != null)
            {
                foreach (String s in properties)
                {
                    // Array.IndexOf compares strings with their default equality, so matching is
                    // case-sensitive; with selected null nothing is checked, and because Sorted is
                    // true the items appear alphabetically, not in input order.
                    clbAssignments.Items.Add(s, selected!=null && (Array.IndexOf(selected, s) > -1));
                }
            }
        }

        /// <summary>
        /// Gets the selected.
        /// </summary>
        /// <value>The selected.</value>
        public string[] Selected
        {
            get
            {
                var strings = new List<string>();
                for (int i = 0; i < clbAssignments.CheckedItems.Count; i++)
                    strings.Add((string)clbAssignments.CheckedItems[i]);

                // When nothing is checked the result is null rather than an empty array, so
                // callers must test for null.
                if (strings.Count > 0)
                    return strings.ToArray();

                return null;
            }
        }
    }
}
