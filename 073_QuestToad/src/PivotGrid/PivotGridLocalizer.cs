/*
 * Replaces the text the DevExpress pivot grid shows for its drop areas, header areas, filter
 * values, field list, total captions, options form and design menus. Init installs one instance as
 * the library's Active localizer. After that, each string request passes through
 * GetLocalizedString, which maps each listed id to an English default, hands that text with this
 * class's type to Global.GetString and returns the result. Ids not in the switch fall back to the
 * base class, so the library's own text is used for them.
 */
using System.Collections.Generic;
using System.Text;
using DevExpress.XtraPivotGrid.Localization;
using Quest.Toad.Util;

namespace Quest.Toad.PivotGrid
{
    internal sealed class PivotGridLocalizer : DevExpress.XtraPivotGrid.Localization.PivotGridLocalizer
    {
        /// <summary>
        /// Installs a new instance as the static Active localizer. Strings requested before this
        /// call come from whichever localizer was active then, so it has to run before those
        /// strings are needed.
        /// </summary>
        public static void Init()
        {
            Active = new PivotGridLocalizer();
        }

        /// <summary>
        /// Each case returns at once, so the order of cases does not matter and an id matches at
        /// most one of them. Because the class is sealed, GetType() is always this type, so every
        /// lookup passes the same type argument.
        /// </summary>
        public override string GetLocalizedString(PivotGridStringId id)
        {
            PivotGridStringId newid = id;
            
            switch (newid)
            {
                // Drop-area prompts and the area names below are separate ids, so changing one set
                // leaves the other unchanged.
                case PivotGridStringId.RowArea: return Global.GetString(GetType(), "Drop Row Fields Here");
                case PivotGridStringId.ColumnArea: return Global.GetString(GetType(), "Drop Column Fields Here");
                case PivotGridStringId.FilterArea: return Global.GetString(GetType(), "Drop Filter Fields Here");
                case PivotGridStringId.DataArea: return Global.GetString(GetType(), "Drop Data Items Here");

                case PivotGridStringId.RowHeaderArea: return Global.GetString(GetType(), "Row Area");
                case PivotGridStringId.ColumnHeaderArea: return Global.GetString(GetType(), "Column Area");
                case PivotGridStringId.FilterHeaderArea: return Global.GetString(GetType(), "Filter Area");
                case PivotGridStringId.DataHeaderArea: return Global.GetString(GetType(), "Data Area");

                // Filter list entries: the text for selecting every value and the text for blank
                // values.
                case PivotGridStringId.FilterAllValue: return Global.GetString(GetType(), "(Show All)");

                case PivotGridStringId.FilterBlanksValue: return Global.GetString(GetType(), "Show Blanks");

                // Caption and drag hint for the field list, plus the Add To text.
                case PivotGridStringId.FieldListCaption: return Global.GetString(GetType(), "Pivot Grid Field List");

                case PivotGridStringId.FieldListAreaCaptionAndHeint: return Global.GetString(GetType(), "Drag Items to the Pivot Grid");
                case PivotGridStringId.DesignFormAddTo: return Global.GetString(GetType(), "Add To");

                case PivotGridStringId.CustomTotalDisplayTotal: return Global.GetString(GetType(), "Total");
                case PivotGridStringId.CustomTotalDisplayGrandTotal: return Global.GetString(GetType(), "Grand Total");
                // Each pattern keeps a composite-format {0} slot. If it is formatted with Price,
                // for example, "{0} Sum" becomes "Price Sum", so replacement text for these ids
                // needs its own {0} for the value to appear.
                case PivotGridStringId.CustomTotalDisplayTotalPattern: return Global.GetString(GetType(), "{0} Total");
                case PivotGridStringId.CustomTotalDisplayCount: return Global.GetString(GetType(), "{0} Count");
                case PivotGridStringId.CustomTotalDisplaySum: return Global.GetString(GetType(), "{0} Sum");
                case PivotGridStringId.CustomTotalDisplayMin: return Global.GetString(GetType(), "{0} Min");
                case PivotGridStringId.CustomTotalDisplayMax: return Global.GetString(GetType(), "{0} Max");
                case PivotGridStringId.CustomTotalDisplayAvg: return Global.GetString(GetType(), "{0} Average");
                case PivotGridStringId.CustomTotalDisplayStdDev: return Global.GetString(GetType(), "{0} StdDev");
                case PivotGridStringId.CustomTotalDisplayStdDevp: return Global.GetString(GetType(), "{0} StdDevp");
                case PivotGridStringId.CustomTotalDisplayVar: return Global.GetString(GetType(), "{0} Var");
                case PivotGridStringId.CustomTotalDisplayVarp: return Global.GetString(GetType(), "{0} Varp");
                case PivotGridStringId.CustomTotalDisplayCustom: return Global.GetString(GetType(), "{0} Custom");

                // Captions for the options form: its title, page and element-box names, and the
                // refresh command.
                case PivotGridStringId.OptionsForm: return Global.GetString(GetType(), "Options");
                case PivotGridStringId.OptionsFormBehaviorPage: return Global.GetString(GetType(), "Behavior");
                case PivotGridStringId.OptionsFormDefault: return Global.GetString(GetType(), "Default");
                case PivotGridStringId.OptionsFormLines: return Global.GetString(GetType(), "Lines");
                case PivotGridStringId.OptionsFormHeaders: return Global.GetString(GetType(), "Headers");
                case PivotGridStringId.OptionsFormHorizontalLinesElementBox: return Global.GetString(GetType(), "Horizontal Lines");
                case PivotGridStringId.OptionsFormVerticalLinesElementBox: return Global.GetString(GetType(), "Vertical Lines");
                case PivotGridStringId.OptionsFormFilterHeadersElementBox: return Global.GetString(GetType(), "Filter Headers");
                case PivotGridStringId.OptionsFormDataHeadersElementBox: return Global.GetString(GetType(), "Data Headers");
                case PivotGridStringId.OptionsFormColumnHeadersElementBox: return Global.GetString(GetType(), "Column Headers");
                case PivotGridStringId.OptionsFormRowHeadersElementBox: return Global.GetString(GetType(), "Row Headers");
                case PivotGridStringId.OptionsFormCustomization: return Global.GetString(GetType(), "Customization");
                case PivotGridStringId.OptionsFormRefreshData: return Global.GetString(GetType(), "Refresh Data");

                // The show and hide texts for the field list button have separate ids.
                case PivotGridStringId.DesignFormFieldHideButton: return Global.GetString(GetType(), "Hide");
                case PivotGridStringId.DesignFormFieldListButton: return Global.GetString(GetType(), "Show Field List");
                case PivotGridStringId.DesignFormFieldListButton_Close: return Global.GetString(GetType(), "Hide Field List");

                // Custom order menu: one parent caption and four move commands, each with its own
                // id.
                case PivotGridStringId.DesignFormMenuCustomOrder: return Global.GetString(GetType(), "Order");
                case PivotGridStringId.DesignFormMenuCustomOrder_PutOnTop: return Global.GetString(GetType(), "Move to Beginning");
                case PivotGridStringId.DesignFormMenuCustomOrder_PullToLeft: return Global.GetString(GetType(), "Move to Left");
                case PivotGridStringId.DesignFormMenuCustomOrder_PushToRight: return Global.GetString(GetType(), "Move to Right");
                case PivotGridStringId.DesignFormMenuCustomOrder_PutOnBottom: return Global.GetString(GetType(), "Move to End");

                case PivotGridStringId.DesignFormMenuExpand: return Global.GetString(GetType(), "Expand");
                case PivotGridStringId.DesignFormMenuCollapse: return Global.GetString(GetType(), "Collapse");
                case PivotGridStringId.DesignFormMenuExpandAll: return Global.GetString(GetType(), "Expand All");
                case PivotGridStringId.DesignFormMenuCollapseAll: return Global.GetString(GetType(), "Collapse All");

                // Data tab and Others captions for the options form.
                case PivotGridStringId.OptionsFormTabData: return Global.GetString(GetType(), "Data");
                case PivotGridStringId.OptionsFormOthers: return Global.GetString(GetType(), "Others");
            }
            
            // Every id not handled above, including any the library adds, gets the base class's
            // text.
            return base.GetLocalizedString(id);
        }
}
}
