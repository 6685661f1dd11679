// Stand-in for DevExpress: the pivot grid's captions; a replacement can be made Active.
using DevExpress.Utils.Localization;

namespace DevExpress.XtraPivotGrid.Localization
{
    public class PivotGridLocalizer : XtraLocalizer<PivotGridStringId>
    {
        public static PivotGridLocalizer Active { get; set; } = new PivotGridLocalizer();
        public static string GetString(PivotGridStringId id) => Active.GetLocalizedString(id);

        /// <summary>The caption of an id: the id's name with spaces before its capitals ("FilterArea" gives "Filter Area").</summary>
        public virtual string GetLocalizedString(PivotGridStringId id) => System.Text.RegularExpressions.Regex.Replace(id.ToString(), "(?<=[a-z])(?=[A-Z])", " ");
    }
}
