/*
 * Adds a "Generate Test Case" button to the OK/Cancel/Help button panel and exposes the button's
 * clicks as the GenerateTestCaseClick event. The button starts hidden. Setting
 * GenerateTestCaseVisible shows it only when the process's parsed command-line parameters contain
 * the value "test_doe".
 */
#region Using

using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Quest.Toad.Util;

#endregion

namespace Quest.Toad.Controls
{
  [ToolboxBitmap(typeof(ButtonPanelControlTestCase), "ButtonPanelControl.bmp")]
  public class ButtonPanelControlTestCase : ButtonPanelControl
  {
    #region Components

    private SimpleButton buttonGenerateTestCase;

    #endregion

    #region Events

    private EventHandler GenerateTestCaseClickHandlers;

    public event EventHandler GenerateTestCaseClick
    {
      // Builds the combined delegate from a snapshot and installs it only if the field still holds
      // that snapshot. CompareExchange returns the value it found, so a mismatch means another
      // caller changed the field, and the loop retries with the newer value.
      add
      {
        EventHandler comparer = GenerateTestCaseClickHandlers;
        EventHandler comparand;
        do
        {
          comparand = comparer;
          comparer = System.Threading.Interlocked.CompareExchange<EventHandler>(ref GenerateTestCaseClickHandlers, (EventHandler)Delegate.Combine(comparand, value), comparand);
        }
        while (comparer != comparand);
      }
      remove
      {
        EventHandler comparer = GenerateTestCaseClickHandlers;
        EventHandler comparand;
        do
        {
          comparand = comparer;
          comparer = System.Threading.Interlocked.CompareExchange<EventHandler>(ref GenerateTestCaseClickHandlers, (EventHandler)Delegate.Remove(comparand, value), comparand);
        }
        while (comparer != comparand);
      }
    }

    private void OnGenerateTestCaseClicked()
    {
      // Copying the field to a local keeps a concurrent remove from nulling it between the check
      // and the call.
      EventHandler handlers = GenerateTestCaseClickHandlers;
      if (handlers != null)
      {
        handlers(this, EventArgs.Empty);
      }
    }
    #endregion

    public ButtonPanelControlTestCase()
    {
      InitializeComponent();
      GenerateTestCaseVisible = false;
    }

    private void InitializeComponent()
    {
      this.buttonGenerateTestCase = new SimpleButton();
      this.SuspendLayout();

      this.helpTopicProvider.SetHelpFile(this.buttonGenerateTestCase, "");
      this.helpTopicProvider.SetHelpTopic(this.buttonGenerateTestCase, "");
      this.buttonGenerateTestCase.Location = new System.Drawing.Point(4, 6);
      this.buttonGenerateTestCase.Name = "buttonGenerateTestCase";
      this.buttonGenerateTestCase.Size = new System.Drawing.Size(121, 23);
      this.buttonGenerateTestCase.TabIndex = 3;
      this.buttonGenerateTestCase.Text = "Generate &Test Case";
      this.buttonGenerateTestCase.Click += new System.EventHandler(this.buttonGenerateTestCase_Click);
      
      this.ButtonType = ButtonPanelType.OkCancelHelp;
      this.Controls.Add(this.buttonGenerateTestCase);
      this.helpTopicProvider.SetHelpFile(this, "");
      this.helpTopicProvider.SetHelpTopic(this, "");
      this.Name = "ButtonPanelControlTestCase";
      this.Size = new System.Drawing.Size(1276, 33);
      this.Controls.SetChildIndex(this.buttonGenerateTestCase, 0);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    public bool GenerateTestCaseVisible
    {
      get
      {
        return this.buttonGenerateTestCase.Visible;
      }
      set
      {
        // Assigning true leaves the button hidden when the command-line check fails, so the getter
        // can return false right after a true is assigned.
        this.buttonGenerateTestCase.Visible = value && Global.CommandLineArguments.Parameters.ContainsValue("test_doe");
      }
    }


    private void buttonGenerateTestCase_Click(object sender, EventArgs e)
    {
      this.OnGenerateTestCaseClicked();
    }
  }
}
