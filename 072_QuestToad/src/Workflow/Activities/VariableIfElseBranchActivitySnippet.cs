/*
 * Defines an if/else branch activity whose Condition string decides whether the branch applies,
 * and a snippet that mirrors it for storage. The activity runs its children as a sequence;
 * Evaluate expands macros in the condition and parses the result as a boolean. PopulateSnippet
 * copies an activity's condition and children into snippets, and Load rebuilds a new activity from
 * them in the same order. Setting Errors raises the ValErrors event so listeners see new
 * validation results.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.ComponentModel.Design;

using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel.Design;

using Quest.Toad.Workflow.UI;
using Quest.Toad.Util;
using Quest.Toad.Automation;

namespace Quest.Toad.Workflow.Activities
{
    public sealed class VariableIfElseBranchActivitySnippet : SnippetComposite {
        public List<Snippet> ChildSnippets
		{
			get { return childSnippets; }
			set { childSnippets = value; }
		}

		private List<Snippet> childSnippets = new List<Snippet>();

		public VariableIfElseBranchActivitySnippet() { }
		public VariableIfElseBranchActivitySnippet(string fileName) : base(fileName) { }

		public override Type ActivityType
		{
			get { return typeof(VariableIfElseBranchActivity); }
		}

		/// <summary>
		/// Builds a fresh activity: it copies Condition, then loads each child snippet and appends
		/// it in list order, so the child order matches the order PopulateSnippet recorded.
		/// </summary>
		public override Activity Load()
		{
			VariableIfElseBranchActivity act = new VariableIfElseBranchActivity();
			act.Condition = this.Condition;

			foreach (Snippet childSnip in this.ChildSnippets)
			{
				act.Activities.Add(childSnip.Load());
			}

			return act;
		}

		/// <summary>
		/// Anything other than a VariableIfElseBranchActivity is ignored. Each child becomes a
		/// snippet of the type named by the SnippetAttribute on the child's own class. Results are
		/// appended to the existing ChildSnippets list.
		/// </summary>
		public override void PopulateSnippet(Activity activity)
		{
			VariableIfElseBranchActivity act = activity as VariableIfElseBranchActivity;
			if (act != null)
			{
				this.Condition = act.Condition;
				foreach (Activity childAct in act.Activities)
				{
					// Determine type of Snippet for this activity
					object[] atts = childAct.GetType().GetCustomAttributes(typeof(SnippetAttribute), false);
					// A child whose class has no SnippetAttribute gets no snippet, so Load will
					// not recreate it. The false argument means the attribute is looked up only on
					// the class itself, not inherited from base classes.
					if (atts.Length > 0)
					{
						SnippetAttribute sa = (SnippetAttribute)atts[0];
						Type snipType = sa.SnippetType;

						// Passing null as the argument list calls the snippet type's parameterless
						// constructor, so every snippet type named by the attribute needs one.
						Snippet s = (Snippet)Activator.CreateInstance(snipType, null);
						s.PopulateSnippet(childAct);
						this.ChildSnippets.Add(s);
					}
				}
			}
		}

		public override void Save(Activity activity)
		{
			// This shouldn't be called, but
			// it needs to be here to prevent
			// a compile error when building.
		}
        public string Condition { get; set; }
        public int LoopLimit { get; set; }
        
    }
    [ToolboxItem(false)]
    [Designer(typeof(VariableIfElseBranchActivityDesigner), typeof(IDesigner))]
    [ActivityValidator(typeof(VariableIfElseBranchActivityValidator))]
    [TypeConverter(typeof(Quest.Toad.Workflow.UI.PropertySorter))]
    [InstanceNameBase("If_Condition_")]
    public sealed class VariableIfElseBranchActivity : System.Workflow.Activities.SequenceActivity, IValidationErrors
    {
        /// <summary>
        /// Starts as an empty string, so a new branch evaluates to true until a condition is
        /// entered.
        /// </summary>
        string condition = String.Empty;

        public VariableIfElseBranchActivity()
        {}
        public VariableIfElseBranchActivity(string name) : base(name)
        { }
        [Editor(typeof(IfElseConditionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DisplayName("Condition")]
        [Description("Please enter condition")]
        [PropertyOrder(1)]
       [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)] 
        public string Condition
        {
            get
            {
                return condition;
            }
            set
            {
                condition = value;
            }
        }
        /// <summary>
        /// An empty or null condition counts as true. Otherwise the text after macro expansion must
        /// parse as a boolean: "True" or "false" in any letter case gives that value, while "1" or
        /// "yes" throws FormatException with the expanded text.
        /// </summary>
        public bool Evaluate()
        {
            
            if(String.IsNullOrEmpty(condition)==true)
                return true;

            var macrocondition = BindVariableCheck.EvaluateMacroExpression(this, condition);
           
            bool result;
            if (bool.TryParse(macrocondition,  out result))
            {
                return result;
            }
            else
            {
                throw new FormatException(Global.GetString(GetType(), "'{0}' cannot be converted to boolean." , macrocondition));
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public ValidationErrorCollection Errors 
        {
            get { return errors;}
            // Assigning Errors, including null, raises ValErrors with the new collection when
            // there is a subscriber.
            set
            {
                errors = value;
                if (ValErrors != null)
                {
                    ValErrors(errors);
                }
            }
        
        }
        private ValidationErrorCollection errors;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public event ValidateErrors ValErrors;
    }
}
