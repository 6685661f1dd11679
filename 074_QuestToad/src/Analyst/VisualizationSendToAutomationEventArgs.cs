using System;

namespace Quest.Toad.Analyst
{
    /// <summary>
    /// Event data naming the visualization file to hand over to automation.
    /// </summary>
    public sealed class VisualizationSendToAutomationEventArgs : EventArgs
    {
        private readonly string _fileName;

        public VisualizationSendToAutomationEventArgs(string fileName)
        {
            _fileName = fileName;
        }

        public string FileName
        {
            get
            {
                return _fileName;
            }
        }
    }
}
