// Stand-in for DevExpress: the settings of a date editor: range, time part and calendar.
using System;
using DevExpress.Utils;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemDateEdit : RepositoryItemPopupBase
    {
        public DateTime MinValue { get; set; } = DateTime.MinValue;
        public DateTime MaxValue { get; set; } = DateTime.MinValue;
        public DefaultBoolean VistaDisplayMode { get; set; }
        public DefaultBoolean VistaEditTime { get; set; }
        public RepositoryItemTimeEdit VistaTimeProperties { get; } = new RepositoryItemTimeEdit();
        public bool ShowToday { get; set; } = true;
        public bool ShowWeekNumbers { get; set; }
        public DateTime NullDate { get; set; } = DateTime.MinValue;
    }
}
