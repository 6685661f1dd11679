/*
 * Fills an editor tools options page from the shared editor and SQL recall settings, and
 * SaveConfig writes the controls back to those same settings. The combo box and radio group
 * selections are stored as plain indices, so reordering their items changes what saved values
 * mean.
 */
#pragma warning disable 1591

using System;
using Quest.Toad.Controls;
using Quest.Toad.SQLRecall;
using Quest.Toad.Settings;

namespace Quest.Toad.Editor.ConfigControls 
{
	public sealed partial class EditorToolsConfigControl : ConfigControl
	{
        public EditorToolsConfigControl()
        {
            // This must run first, because it creates the controls that the following lines fill.
            this.InitializeComponent();

            EditorSettings settings = EditorSettings.Instance;

            // Object Details
            this.speMaxObjPaletteObjs.Value = settings.MaxObjectDetailsObjects;
            this.rgViewObjectAtCursor.SelectedIndex = settings.ViewObjectAtCursorMode;
            this.chkShowScriptMap.Checked = settings.ShowScriptMap;
            this.chkAutoSyntaxCheck.Checked = settings.AutoSyntaxCheck;

            // SQL recall
            SQLRecallSettings recall = SQLRecallSettings.Instance;
            // When ApplySQLRecallLimit is true, the edit is disabled but still loaded, and
            // SaveConfig still writes its value.
            this.speMaxMRUCount.Enabled = !recall.ApplySQLRecallLimit();
            this.speMaxMRUCount.Value = recall.MaximumMRUCount;

            // Script results
            this.cmbExplainType.SelectedIndex = settings.ExplainPlanType;
            this.chkClearBeforeScript.Checked = settings.ClearBeforeScript;
        }

        public override void SaveConfig()
        {
            EditorSettings settings = EditorSettings.Instance;

            // Object Details
            settings.MaxObjectDetailsObjects = (int) speMaxObjPaletteObjs.Value;
            settings.ViewObjectAtCursorMode = rgViewObjectAtCursor.SelectedIndex;
            settings.ShowScriptMap = chkShowScriptMap.Checked;
            settings.AutoSyntaxCheck = chkAutoSyntaxCheck.Checked;

            // SQL recall
            SQLRecallSettings recall = SQLRecallSettings.Instance;
            // The cast truncates the decimal value; the edit only allows whole numbers, with a
            // minimum of 1.
            recall.MaximumMRUCount = (int)speMaxMRUCount.Value;

            settings.ExplainPlanType = cmbExplainType.SelectedIndex;
            settings.ClearBeforeScript = chkClearBeforeScript.Checked;
        }

        private void lblMaxMRUCount_Resize(object sender, EventArgs e)
        {
            // This keeps the spin edit just right of the label when the label's width changes; for
            // example, a label at 10 with width 120 puts the edit at 130.
            speMaxMRUCount.Left = lblMaxMRUCount.Left + lblMaxMRUCount.Width;
        }

        private void chkEmbeddedScriptResults_CheckedChanged(object sender, EventArgs e)
        {
        }
    }
}
