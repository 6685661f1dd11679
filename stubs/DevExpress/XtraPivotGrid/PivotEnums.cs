// Stand-in for DevExpress: the pivot grid's enumerations.
namespace DevExpress.XtraPivotGrid
{
    public enum PivotArea { RowArea, ColumnArea, FilterArea, DataArea }
    [System.Flags]
    public enum PivotGridAllowedAreas { None = 0, RowArea = 1, ColumnArea = 2, FilterArea = 4, DataArea = 8, All = 15 }
    public enum PivotGroupInterval
    {
        Default, Date, DateDay, DateDayOfWeek, DateDayOfYear, DateWeekOfMonth, DateWeekOfYear, DateMonth, DateQuarter, DateYear,
        YearAge, MonthAge, WeekAge, DayAge, Alphabetical, Numeric, Hour, Custom
    }
    public enum PivotTotalsVisibility { AutomaticTotals, CustomTotals, None }
    public enum AllowHideFieldsType { Never, Always, WhenCustomizationFormVisible }
    public enum PivotGridHitTest { None, Value, Cell, HeadersArea }
}
namespace DevExpress.Data.PivotGrid
{
    public enum PivotSummaryType { Count, Sum, Min, Max, Average, StdDev, StdDevp, Var, Varp, Custom }
}
namespace DevExpress.XtraGrid
{
    public enum FormatConditionEnum { None, Equal, NotEqual, Between, NotBetween, Less, Greater, GreaterOrEqual, LessOrEqual, Expression }
}
