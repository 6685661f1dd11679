// Stand-in for DevExpress: something a range control shows and selects a range of (a chart); it tells when its range changes.
namespace DevExpress.XtraEditors
{
    public interface IRangeControlClient
    {
        event ClientRangeChangedEventHandler RangeChanged;
    }
}
