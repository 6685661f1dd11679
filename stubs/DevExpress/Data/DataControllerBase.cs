// Stand-in for DevExpress: the base of the data layers under the data controls.
namespace DevExpress.Data
{
    public abstract class DataControllerBase
    {
    }
}
