// Stand-in for DevExpress: something (a grid column) that gives its column info.
namespace DevExpress.Data
{
    public interface IDataColumnInfoProvider
    {
        IDataColumnInfo GetInfo(object arguments);
    }
}
