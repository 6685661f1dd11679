/*
 * Property grid drop-down that lets a refresh snapshot activity pick a snapshot name. It lists the
 * snapshots the publishing engine returns for the activity's DatasourceTSName, and a mouse click
 * closes the list. Outside the Pro edition, it shows a message and clears the value instead.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using System.Windows.Forms.Design;
using Quest.Toad.Workflow.Activities.Database;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Quest.Toad.ImportExport;
using Quest.Toad.Util;
using System.Collections.Generic;
using Quest.Toad.Map;
using Quest.Toad.Publishing;
namespace Quest.Toad.Workflow.Activities
{
    public sealed class SnapshotTSNamePropertyEditor : System.Drawing.Design.UITypeEditor
    {
        /// <summary>
        /// This field is set in EditValue so the click handler can close the same drop-down.
        /// </summary>
        IWindowsFormsEditorService service;

        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Outside the Pro edition, the property is cleared by returning null instead of the
            // old value.
            if (!MapValidation.IsAnalystProEdition)
            {
                value = null;
                System.Windows.Forms.MessageBox.Show(Global.GetString(GetType(), "This feature is licensed for TDP Pro edition only"));
                return value;
            }

            // Only string or null values are edited. Any other value is returned unchanged.
            if (value != null && value.GetType() != typeof(string))
                return value;

            service = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;

            if (service != null)
            {
                var box = new DevExpress.XtraEditors.ListBoxControl();
                box.MouseClick += new MouseEventHandler(fileListControl_MouseClick);

                var s = context.Instance as RefreshSnapshotActivity;
                var engine = PublishingEngineFactory.CreatePublishingEngine();
                
                var i = engine.SnapshotList(s.DatasourceTSName);
                box.Items.AddRange(i.ToArray());
                
                // Nothing is preselected, so closing the drop-down without a click keeps the
                // current value.
                box.SelectedIndex = -1;

                
                service.DropDownControl(box);

                // The clicked list item is returned as the new value. With no selection, the
                // original value is kept.
                if (box.SelectedIndex > -1)
                    return box.Items[box.SelectedIndex];
            }

            return value;
        }

        void fileListControl_MouseClick(object sender, MouseEventArgs e)
        {
            if (service != null)
                service.CloseDropDown();
        }
    }
}
