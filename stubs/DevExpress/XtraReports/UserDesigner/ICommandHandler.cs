// Stand-in for DevExpress: handles report designer commands before the panel does.
namespace DevExpress.XtraReports.UserDesigner
{
    public interface ICommandHandler
    {
        void HandleCommand(ReportCommand command, object[] args, ref bool handled);
        bool CanHandleCommand(ReportCommand command);
    }
}
