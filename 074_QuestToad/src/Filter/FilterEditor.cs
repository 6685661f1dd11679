using System;
using System.Drawing;
using System.Windows.Forms;
using Quest.Toad.Gui;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.Filter
{
    /// <summary>
    /// Edits the filter of an object list: with the editor a plug-in offers for the list, else
    /// in a property grid of the list's filter type.
    /// </summary>
    public static class FilterEditor
    {
        /// <summary>Edits the list's current filter and keeps the result as its filter.</summary>
        public static void ShowDialog(ITrl trl)
        {
            FilterInfo result = ShowDialog(trl, Global.Settings.FilterContext[trl]);
            if (result != null)
                Global.Settings.FilterContext[trl] = result.Unfiltered ? null : result;
        }

        /// <summary>The filter the user set, starting from the given one; null if cancelled.</summary>
        public static FilterInfo ShowDialog(ITrl trl, FilterInfo info)
        {
            IFilterEditor editor = Presentation.ViewFactory.CreateView(Presentation.ViewTypes.FilterEditor, trl, info) as IFilterEditor;
            if (editor != null)
                return editor.DisplayDialog(trl, info);
            FilterInfo edited = info != null ? (FilterInfo)info.Clone() : NewFilter(trl);
            if (edited == null)
                return null;
            using (BaseModalForm form = new BaseModalForm())
            {
                form.Text = Global.GetString(typeof(FilterEditor), "Filter {0}", trl.Name);
                form.ClientSize = new Size(380, 360);
                form.StartPosition = FormStartPosition.CenterParent;
                PropertyGrid grid = new PropertyGrid();
                grid.SetBounds(0, 0, 380, 322);
                grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                grid.SelectedObject = edited;
                Button ok = new Button();
                ok.Text = Global.GetString(typeof(FilterEditor), "OK");
                ok.DialogResult = DialogResult.OK;
                ok.SetBounds(212, 330, 75, 23);
                ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
                Button cancel = new Button();
                cancel.Text = Global.GetString(typeof(FilterEditor), "Cancel");
                cancel.DialogResult = DialogResult.Cancel;
                cancel.SetBounds(293, 330, 75, 23);
                cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
                form.Controls.AddRange(new Control[] { grid, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                return form.ShowDialog(Global.MainForm) == DialogResult.OK ? edited : null;
            }
        }

        /// <summary>A copy of the filter set from its text form.</summary>
        public static FilterInfo FromString(FilterInfo info, string text)
        {
            FilterInfo result = (FilterInfo)info.Clone();
            result.FromString(text);
            return result;
        }

        private static FilterInfo NewFilter(ITrl trl)
        {
            ITrlFilter filter = trl as ITrlFilter;
            return filter == null ? null : (FilterInfo)Activator.CreateInstance(filter.FilterInfoType);
        }
    }
}
