/*
 * Disposable process control. Initialize and InitializeParams take its view, config, exception and
 * method; it also has Run and a DialogResult.
 */
using System;
using System.Windows.Forms;

namespace Quest.Toad.Processing
{
    public interface IProcessControl : IDisposable
    {
        DialogResult DialogResult { get; }
        void Initialize(ProcessControlViews type, ProcessControlConfig options);
        void InitializeParams(Exception exception, Action<ProcessControlCallBack> method);
        void Run();
    }
}
