using System;

using Quest.Toad;
using Quest.Toad.ConnectionManager;
using Quest.Toad.ImportExport.Writers;
using Microsoft.Win32;
using System.Runtime.Serialization.Formatters.Soap;
using Quest.Toad.Db;
using System.Windows.Forms;
using Quest.Toad.ProjectLucy;
using Quest.Toad.Gui;


namespace Quest.Toad.Analyst
{
    /// <summary>
    /// This class is used by other portions of Toad, primarily Analyst User Interface, to interact 
    /// and connect with Analyst Automation.
    /// </summary>
    public sealed class ToadReportSendToAutomationEventArgs : EventArgs
    {
        private readonly ConnectMediator _mediator;
        private readonly string _toadReportFileName;
        private readonly string _resultFileName;

        /// <summary>
        /// This constructor initializes the report parameter to the .toadreport's file location and the result file location.
        /// </summary>
        /// <param name="toadReportFileName"></param>
        /// <param name="resultFileName"></param>
        public ToadReportSendToAutomationEventArgs(IConnectMediator mediator, string toadReportFileName, string resultFileName)
            : this((ConnectMediator)mediator, toadReportFileName, resultFileName)
        {}

      /// <summary>
      /// This constructor initializes the report parameter to the .toadreport's file location and the result file location.
      /// </summary>
      /// <param name="toadReportFileName"></param>
      /// <param name="resultFileName"></param>
      public ToadReportSendToAutomationEventArgs(ConnectMediator mediator, string toadReportFileName, string resultFileName)
      {
        _mediator = mediator;
        _toadReportFileName = toadReportFileName;
        _resultFileName = resultFileName;
      }

      /// <summary>
      /// The connection mediator sent by Toad, to be used by Analyst to request 
      /// connection.
      /// </summary>
      public ConnectMediator ConnectMediator
      {
          get { return _mediator; }
      }

      /// <summary>
      /// The file name that Toad uses to store the unfinished toad report.
      /// </summary>
      public string ToadReportFileName
      {
          get { return _toadReportFileName; }
      }

      /// <summary>
      /// The file name that Toad uses to store the unfinished result file.
      /// </summary>
      public string ResultFileName
      {
          get { return _resultFileName; }
      }
    }
}
