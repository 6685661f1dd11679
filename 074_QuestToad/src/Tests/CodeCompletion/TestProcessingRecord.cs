/*
 * Records the outcome of processing one file in a code completion test run: its file name, start
 * and end times, three independent error flags and a free-text comment that can grow over several
 * calls.
 */
using System;

namespace Quest.Toad.Tests.CodeCompletion
{
    public class TestProcessingRecord
    {
        /// <summary>
        /// Unset dates keep the extreme values, so a record that was never started or finished
        /// shows MinValue and MaxValue rather than a real time.
        /// </summary>
        private DateTime _startDate = DateTime.MinValue;
        private DateTime _endDate = DateTime.MaxValue;
        private string _fileName = string.Empty;
        private bool _errorContent = false;
        private bool _errorOrder = false;
        private bool _errorByTimeout = false;
        private string _comment = string.Empty;


        public DateTime StartDate 
        {
            get { return _startDate; }
            set { _startDate = value; }
        }

        public DateTime EndDate
        {
            get { return _endDate; }
            set { _endDate = value; }
        }

        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        public bool ErrorContent
        {
            get { return _errorContent; }
            set { _errorContent = value; }
        }

        public bool ErrorOrder
        {
            get { return _errorOrder; }
            set { _errorOrder = value; }
        }

        public bool ErrorByTimeout
        {
            get { return _errorByTimeout; }
            set { _errorByTimeout = value; }
        }

        public string Comment
        {
            get { return _comment; }
            set { _comment = value; }
        }

        /// <summary>
        /// Appends on a new line. Starting empty, adding "a" and then "b" leaves "a",
        /// Environment.NewLine, "b". A null Comment counts as empty.
        /// </summary>
        public void AddComment(string comment)
        {
            if (string.IsNullOrEmpty(_comment))
            {
                _comment = comment;
                return;
            }
            _comment += Environment.NewLine;
            _comment += comment;
        }

    }    
}
