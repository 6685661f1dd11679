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
    /// in the core's filter dialog (SqlFilterForm for a server filter, DefaultFilterForm).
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
            FilterInfo edited = info ?? NewFilter(trl);
            if (edited == null)
                return null;
            using (ListFilterForm form = edited is SqlFilterInfo ? (ListFilterForm)new SqlFilterForm() : new DefaultFilterForm())
                return form.DisplayDialog(trl, edited);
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
