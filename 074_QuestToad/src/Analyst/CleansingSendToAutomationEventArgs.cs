/*
 * Carries what a handler needs to send a cleansing report to automation: a connection mediator,
 * the report file name and a result file name. The values are set once in the constructor and then
 * only read.
 */
using System;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Db;

namespace Quest.Toad.Analyst
{
    public sealed class CleansingSendToAutomationEventArgs : EventArgs
    {
        private readonly ConnectMediator _mediator;
        private readonly string _cleansingReportFileName;
        private readonly string _resultFileName;


        /// <summary>
        /// Casts the interface to the concrete ConnectMediator, so any other IConnectMediator
        /// implementation throws InvalidCastException here.
        /// </summary>
        public CleansingSendToAutomationEventArgs(IConnectMediator mediator, string cleansngReportFileName, string resultFileName):
            this((ConnectMediator)mediator, cleansngReportFileName, resultFileName)
        {
            // empty
        }


        public CleansingSendToAutomationEventArgs(ConnectMediator mediator, string cleansngReportFileName, string resultFileName)
        {
            _mediator = mediator;
            _cleansingReportFileName = cleansngReportFileName;
            _resultFileName = resultFileName;
        }

        public ConnectMediator ConnectMediator
        {
            get
            {
                return _mediator;
            }
        }

        public string CleansingReportFileName
        {
            get
            {
                return _cleansingReportFileName;
            }
        }

        public string ResultFileName
        {
            get
            {
                return _resultFileName;
            }
        }
    }
}
