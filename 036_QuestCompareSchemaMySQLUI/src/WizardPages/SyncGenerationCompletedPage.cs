/*
 * Shows the generated synchronization SQL script in a syntax editor and exposes the user's choice
 * of what to do with it. Callers set ScriptText and read the flags backed by the check boxes. Init
 * fills the placeholder in the open-script caption. OnLoad configures the editor and ties the
 * enabled state of the recompare option to the run option, and the CheckedChanged handler keeps
 * them in step afterwards.
 */
using System;
using System.Windows.Forms;

using ActiproSoftware.SyntaxEditor;



using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.General.UI;

using Quest.Compare.Schema.MySQL.DBModel;

namespace Quest.Compare.Schema.MySQL.UI.WizardPages
{
    public partial class SyncGenerationCompletedPage : WizardBaseDC
    {
        public string ScriptText
        {
            get
            {
                return sea_Script.Text;
            }
            set
            {
                sea_Script.Text = value;
            }
        }
        public SyntaxEditorAdv SyntaxEditor
        {
            get { return sea_Script; }
        }

        public SyncGenerationCompletedPage(Parameters link) : base(link)
        {
            InitializeComponent();
        }

        public bool IsRunChecked
        {
            get { return ceRunScript.Checked; }
        }
        public bool IsGenerateSelfExeChecked
        {
            get { return ceGenerate.Checked; }
        }
        public bool IsOpenChecked
        {
            get { return ceOpenScript.Checked; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        
            // The editor is configured only after the base load, using the assembly and default
            // language from the shared parameters, and is set to read-only with line numbering.
            SyntaxEditor.AddParameter(SyntaxEditorAdv.Parameters.Assembly, true, LinkParameters.InstanceAssembly.GetName (), null);
            SyntaxEditor.SetSyntaxLanguage(LinkParameters.DefaultSynLanguage, true, LanguageKeeper.Lang);
            SyntaxEditor.AddParameter(SyntaxEditorAdv.Parameters.Background, true, 30, null);
            SyntaxEditor.BackColor = System.Drawing.SystemColors.Window;
            SyntaxEditor.SetSettings(SyntaxEditorAdv.Settings.Strings | SyntaxEditorAdv.Settings.ReadOnly |SyntaxEditorAdv.Settings.LineNummering);
            // The enabled state is set once here because the handler fires only on later changes.
            // Run starts unchecked, so recompare starts disabled.
            ceRecompareAfter.Enabled = ceRunScript.Checked;
        }

        public override void Init()
        {
            base.Init();

            // String.Format replaces the caption's {0} placeholder in place. A second call to Init
            // finds no placeholder and leaves the first text unchanged.
            if (LinkParameters.UsedBy == WhoUseIt.MySQLSchemaCompare)
            {
                ceOpenScript.Text = String.Format(ceOpenScript.Text, WizardSyncDlg.My_UI_SyncWizard_Associated);
            }
            else
            {
                ceOpenScript.Text = String.Format(ceOpenScript.Text, "Editor");
            }
        }

        private void ceRunScript_CheckedChanged(object sender, EventArgs e)
        {
            ceRecompareAfter.Enabled = ceRunScript.Checked;
        }
        public bool RecompareAfter
        {
            // Recompare counts only when the script is run. With run unchecked this returns false,
            // even though the recompare box is checked by default.
            get { return ceRunScript.Checked && ceRecompareAfter.Checked; }
        }
        
    }
}
