/*
 * Adapts the workflow designer for a conditional branch activity. It limits where the branch can
 * be dropped to a VariableIfElseActivity parent and exposes a single designer view. Hovering shows
 * an info tip built from the branch's description and condition, and double-clicking opens the
 * automation form's properties window. OnSaveAsSnippet asks for a template name, confirms any
 * overwrite and hands the activity to the snippet manager service.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing.Design;
using System.Text;
using System.Windows.Forms;
using System.Workflow.ComponentModel.Design;
using System.Workflow.ComponentModel;
using System.ComponentModel;

namespace Quest.Toad.Workflow.Activities
{
  internal sealed class VariableIfElseBranchActivityDesigner : SequentialActivityDesigner
  {
    public VariableIfElseBranchActivityDesigner()
      : base()
    { }

    /// <summary>
    /// Returns false for any parent designer whose activity is not a VariableIfElseActivity; only
    /// valid parents reach the base class's own checks.
    /// </summary>
    public override Boolean CanBeParentedTo(CompositeActivityDesigner parentActivityDesigner)
    {
      if (parentActivityDesigner == null)
        throw new ArgumentNullException("parentActivity");

      if (!(parentActivityDesigner.Activity is VariableIfElseActivity))
        return false;

      return base.CanBeParentedTo(parentActivityDesigner);
    }

    public override ReadOnlyCollection<DesignerView> Views
    {
      get
      {
        List<DesignerView> designerViews = new List<DesignerView>();
        // Only the base view with id 1 is copied, so the designer offers one view; if the base
        // exposes none with that id, the collection is empty.
        foreach (DesignerView view in base.Views)
        {
          if (view.ViewId == 1) //designview
          {
            designerViews.Add(view);
          }
        }
        return new ReadOnlyCollection<DesignerView>(designerViews);
      }
    }

    protected override void OnMouseEnter(MouseEventArgs e)
    {
      VariableIfElseBranchActivity activity = (this.Activity as VariableIfElseBranchActivity);
      if (activity != null)
      {
        StringBuilder myInfoTip = new StringBuilder();
        // For a Condition of "x > 3" the body reads "Execute task if 'x > 3' is true "; an empty
        // condition prints the word condition unquoted.
        myInfoTip.AppendFormat("Execute task if {0} is true ",
            string.IsNullOrEmpty(activity.Condition) ? "condition" : "'" + activity.Condition + "'");

        this.ShowInfoTip(!string.IsNullOrEmpty(activity.Description) ? activity.Description : "If Condition", myInfoTip.ToString());
      }
    }

    /// <summary>
    /// Empty overrides that do not call the base, so the base handling of mouse move and hover
    /// never runs.
    /// </summary>
    protected override void OnMouseMove(MouseEventArgs e)
    {
    }

    protected override void OnMouseHover(MouseEventArgs e)
    {
    }

    protected override void OnMouseDoubleClick(MouseEventArgs e)
    {
      // Nothing happens unless the active document is an automation form; the base double-click
      // handling is not called.
      Quest.Toad.Automation.AutomationForm automationForm = Util.Global.MainForm.ActiveDocument as Quest.Toad.Automation.AutomationForm;
      if (automationForm != null)
      {
        automationForm.ShowPropertiesWindow();
      }
    }

    /// <summary>
    /// An empty or cancelled name stops here; an existing snippet is replaced only after an
    /// explicit Yes.
    /// </summary>
    private void OnSaveAsSnippet(object sender, EventArgs e)
    {
      string name = Gui.Dialogs.LineInputForm.Show(Util.Global.ApplicationTitle,
          Util.Global.GetString(typeof(VariableIfElseBranchActivityDesigner), "Enter template name"), string.Empty);

      if (!string.IsNullOrEmpty(name))
      {
        ISnippetManagerService manager = (ISnippetManagerService)GetService(typeof(ISnippetManagerService));
        if (manager.SnippetExists(name))
        {
          string message = Util.Global.GetString(typeof(VariableIfElseBranchActivityDesigner), "Template \"{0}\" already exists. Overwrite?");
          DialogResult existResult = Gui.Confirmations.ConfirmationForm.Show(Util.Global.MainForm.ActiveDocument as Control,
          Gui.Confirmations.ConfirmationButtons.YesNo,
          System.Drawing.SystemIcons.Warning,
          Util.Global.ApplicationTitle, string.Format(message, name));
          if (existResult != DialogResult.Yes)
          {
            return;
          }
        }

        manager.AddSnippet(Activity, name);
      }
    }

  }
}
