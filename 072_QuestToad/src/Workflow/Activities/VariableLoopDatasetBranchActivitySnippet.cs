/*
 * Serializes a loop-over-dataset branch activity as a snippet tree. PopulateSnippet turns each
 * child activity that carries a SnippetAttribute into a snippet of the named type and fills it
 * from that child. Load later rebuilds a fresh activity from ChildSnippets, adding each child
 * snippet's loaded activity in list order.
 */
using System.Collections.Generic;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;
using System;
using Quest.Toad.Util;

namespace Quest.Toad.Workflow.Activities
{
  public sealed class VariableLoopDatasetBranchActivitySnippet  : SnippetComposite
  {
    private List<Snippet> childSnippets = new List<Snippet>();
    public  List<Snippet> ChildSnippets
    {
      get { return childSnippets; }
      set { childSnippets = value; }
    }

    public VariableLoopDatasetBranchActivitySnippet()
      : base()
    {
    }

    public VariableLoopDatasetBranchActivitySnippet(string fileName) 
      : base(fileName) 
    {}//empty constructor

    public override Type ActivityType
    {
      get { return typeof(VariableLoopDatasetBranchActivity); }
    }

    public override Activity Load()
    {
      VariableLoopDatasetBranchActivity activity = new VariableLoopDatasetBranchActivity();
      // Children are added in ChildSnippets order, so the rebuilt branch keeps the saved sequence
      // of child activities.
      foreach (Snippet snippet in ChildSnippets)
      {
        activity.Activities.Add(snippet.Load());
      }

      return activity;
    }

    /// <summary>
    /// Appends to ChildSnippets without clearing it, so each call adds more entries. Children whose
    /// own type lacks a SnippetAttribute are skipped and do not come back on Load.
    /// </summary>
    public override void PopulateSnippet(Activity activity)
    {
      VariableLoopDatasetBranchActivity currentActivity = activity as VariableLoopDatasetBranchActivity;
      if (currentActivity != null)
      {
        // add child snippets
        foreach (Activity child in currentActivity.Activities)
        {
          var attributes = child.GetType().GetCustomAttributes(typeof(SnippetAttribute), false);
          if (attributes.Length > 0)
          {
            // Inherited attributes are not searched, and only the first matching attribute is
            // used.
            Type snippetType = ((SnippetAttribute)attributes[0]).SnippetType;
            // The null argument array selects the snippet type's parameterless constructor.
            Snippet snippet = (Snippet)Activator.CreateInstance(snippetType, null);
            snippet.PopulateSnippet(child);
            ChildSnippets.Add(snippet);
          }
        }
      }
    }

    public override void Save(Activity activity)
    {
    }

  }
}
