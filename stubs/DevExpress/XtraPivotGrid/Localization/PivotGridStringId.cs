// Stand-in for DevExpress: enum PivotGridStringId (the pivot grid).
namespace DevExpress.XtraPivotGrid.Localization
{
    public enum PivotGridStringId
    {
        RowArea, ColumnArea, FilterArea, DataArea, RowHeaderArea, ColumnHeaderArea, FilterHeaderArea, DataHeaderArea, FilterAllValue, FilterBlanksValue, FieldListCaption, FieldListAreaCaptionAndHeint, CustomTotalDisplayAvg, CustomTotalDisplayCount, CustomTotalDisplayCustom, CustomTotalDisplayGrandTotal, CustomTotalDisplayMax, CustomTotalDisplayMin, CustomTotalDisplayStdDev, CustomTotalDisplayStdDevp, CustomTotalDisplaySum, CustomTotalDisplayTotal, CustomTotalDisplayTotalPattern, CustomTotalDisplayVar, CustomTotalDisplayVarp, DesignFormAddTo, DesignFormFieldHideButton, DesignFormFieldListButton, DesignFormFieldListButton_Close, DesignFormMenuCollapse, DesignFormMenuCollapseAll, DesignFormMenuCustomOrder, DesignFormMenuCustomOrder_PullToLeft, DesignFormMenuCustomOrder_PushToRight, DesignFormMenuCustomOrder_PutOnBottom, DesignFormMenuCustomOrder_PutOnTop, DesignFormMenuExpand, DesignFormMenuExpandAll, OptionsForm, OptionsFormBehaviorPage, OptionsFormColumnHeadersElementBox, OptionsFormCustomization, OptionsFormDataHeadersElementBox, OptionsFormDefault, OptionsFormFilterHeadersElementBox, OptionsFormHeaders, OptionsFormHorizontalLinesElementBox, OptionsFormLines, OptionsFormOthers, OptionsFormRefreshData, OptionsFormRowHeadersElementBox, OptionsFormTabData, OptionsFormVerticalLinesElementBox
    }
}
