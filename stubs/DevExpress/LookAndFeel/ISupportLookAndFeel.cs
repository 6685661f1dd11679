// Stand-in for DevExpress: a control that has its own painting style.
namespace DevExpress.LookAndFeel
{
    public interface ISupportLookAndFeel
    {
        bool IgnoreChildren { get; }
        UserLookAndFeel LookAndFeel { get; }
    }
}
