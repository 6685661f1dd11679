// Stand-in for DevExpress: the settings of an editor that drops down a panel of the form's.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemPopupContainerEdit : RepositoryItemPopupBase
    {
        public PopupContainerControl PopupControl { get; set; }

        public event QueryResultValueEventHandler QueryResultValue { add => Add(nameof(QueryResultValue), value); remove => Remove(nameof(QueryResultValue), value); }
        public event QueryDisplayTextEventHandler QueryDisplayText { add => Add(nameof(QueryDisplayText), value); remove => Remove(nameof(QueryDisplayText), value); }
    }
}
