/*
 * Carries what a handler needs to send a query's output to Excel through automation: a connection
 * mediator, the query file name and the target Excel file name. The values are set once in the
 * constructor and are read-only afterwards.
 */
using System;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Db;

namespace Quest.Toad.Analyst
{
    public sealed class ExcelSendToAutomationEventArgs : EventArgs
    {
        private readonly ConnectMediator _mediator;
        private readonly string _queryFileName;
        private readonly string _excelFileName;

        /// <summary>
        /// Casts to ConnectMediator, so an IConnectMediator of another concrete type throws
        /// InvalidCastException.
        /// </summary>
        public ExcelSendToAutomationEventArgs(IConnectMediator mediator, string queryFileName, string excelFileName):
            this((ConnectMediator)mediator, queryFileName, excelFileName)
        {
            // empty
        }


        public ExcelSendToAutomationEventArgs(ConnectMediator mediator, string queryFileName, string excelFileName)
        {
            _mediator = mediator;
            _queryFileName = queryFileName;
            _excelFileName = excelFileName;
        }

        public ConnectMediator ConnectMediator
        {
            get
            {
                return _mediator;
            }
        }

        public string QueryFileName
        {
            get
            {
                return _queryFileName;
            }
        }

        public string ExcelFileName
        {
            get
            {
                return _excelFileName;
            }
        }
    }
}
