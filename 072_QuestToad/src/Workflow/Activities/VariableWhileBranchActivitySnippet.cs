using System;
using System.Collections.Generic;
using System.Workflow.ComponentModel;

namespace Quest.Toad.Workflow.Activities
{
	/// <summary>
	/// Saved form of a while loop's body: the condition, the loop limit and one snippet per child
	/// step. Load rebuilds a live branch from it.
	/// </summary>
	public sealed class VariableWhileBranchActivitySnippet : SnippetComposite
	{
		private List<Snippet> childSnippets = new List<Snippet>();

		public VariableWhileBranchActivitySnippet() { }
		public VariableWhileBranchActivitySnippet(string fileName) : base(fileName) { }

		public List<Snippet> ChildSnippets
		{
			get { return childSnippets; }
			set { childSnippets = value; }
		}

		public string Condition { get; set; }
		public int LoopLimit { get; set; }

		public override Type ActivityType
		{
			get { return typeof(VariableWhileBranchActivity); }
		}

		public override Activity Load()
		{
			VariableWhileBranchActivity act = new VariableWhileBranchActivity();
			act.Condition = this.Condition;
			act.LoopLimit = this.LoopLimit;
			foreach (Snippet childSnip in this.ChildSnippets)
			{
				act.Activities.Add(childSnip.Load());
			}
			return act;
		}

		public override void PopulateSnippet(Activity activity)
		{
			VariableWhileBranchActivity act = activity as VariableWhileBranchActivity;
			if (act != null)
			{
				this.Condition = act.Condition;
				this.LoopLimit = act.LoopLimit;
				// Only child steps whose type names a snippet are kept.
				foreach (Activity childAct in act.Activities)
				{
					object[] atts = childAct.GetType().GetCustomAttributes(typeof(SnippetAttribute), false);
					if (atts.Length > 0)
					{
						Snippet s = (Snippet)Activator.CreateInstance(((SnippetAttribute)atts[0]).SnippetType, null);
						s.PopulateSnippet(childAct);
						this.ChildSnippets.Add(s);
					}
				}
			}
		}

		public override void Save(Activity activity)
		{
			// Saved as part of its while loop's snippet.
		}
	}
}
