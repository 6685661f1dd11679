/*
 * Holds static switches and state for a code completion test run. AllowTestCodeCompletion decides
 * once per process whether test mode is on, and TestCodeCompletionIdle uses it to show or hide a
 * toolbar item. TestList is keyed by string; CurrentTest looks it up by CurrentFileInProcessing
 * and NextFile scans it, while the boolean properties carry the run's progress between callers.
 * BuildKeyStr gives an insight item and an expected record with equal caption and types the same
 * key text.
 */
namespace Quest.Toad.Tests.CodeCompletion
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using ActiproSoftware.SyntaxEditor;
    using Quest.Toad.CodeInsight;
    using Quest.Toad.ConnectionManager;
    using DevExpress.XtraBars;
    using Quest.Toad.Util;

    /// <summary>
    /// Assist in running CodeCompletionTest
    /// </summary>
    public class ExecuteTest
    {
        /// <summary>
        /// Null until AllowTestCodeCompletion is first read; the result is then cached for the rest
        /// of the process.
        /// </summary>
        private static bool? _allowTestCodeComplition = null;
        private static readonly string _testCodeCompletionCmdArgument = "TestCodeCompletionMode";
        private static readonly DateTime _deadlineTestCodeCompletion = new DateTime(2050, 11, 11); // Expiration date for "TestCodeCompletionMode" command line argument

        private static string _testFolder = @"C:\TestCodeCompletion\Test01";    // Test source folder
        private static string _testResultFolder = @"C:\TestCodeCompletion\Result01"; // Test result folder
        private static string _testResultFile = @"C:\TestCodeCompletion\Test01.txt"; // Test result file

        /// <summary>
        /// Looked up by CurrentFileInProcessing in CurrentTest and scanned for records with an
        /// unset StartDate in NextFile.
        /// </summary>
        private static Dictionary<string, TestProcessingRecord> _testList = new Dictionary<string, TestProcessingRecord>();
        private static List<CcExpectedRecord> _ccExpectedList = new List<CcExpectedRecord>();   // Read test expected values to this variable.
        private static bool _needStartProcessing = false;       // True - if command to process all tests is issued.
        private static bool _confirmOK = false;                 // True - if processing all tests is completed. Ready to save results.
        private static bool _inProcessing = false;              // True - if processing all tests is in progress.
        private static bool _testCompleted = false;             // True - if testing is completed.
        private static bool _currentTestInProcessing = false;   // True - if processing current test is in progress.
        private static bool _needStartcurrentTest = false;      // True - if command to process current test is issued.
        private static string _currentFileInProcessing = string.Empty; // Current test file in processing

        public static Dictionary<string, TestProcessingRecord> TestList
        {
            get { return _testList; }
        }
        public static List<CcExpectedRecord> CcExpectedList
        {
            get { return _ccExpectedList; }
        }
        /// <summary>
        /// Null when no file is in processing, the list is empty, or the file is not a key of
        /// TestList.
        /// </summary>
        public static TestProcessingRecord CurrentTest       // Current test file in processing
        {
            get 
            {
                if (string.IsNullOrEmpty(CurrentFileInProcessing))
                {
                    return null;
                }
                if (TestList == null || TestList.Count < 1)
                {
                    return null;
                }
                if (TestList.ContainsKey(CurrentFileInProcessing))
                {
                    return TestList[CurrentFileInProcessing];
                }
                return null;
            }
        }
        public static string TestFolder
        {
            get { return _testFolder; }
            set { _testFolder = value; }
        }            
        public static string TestResultFolder
        {
            get { return _testResultFolder; }
            set { _testResultFolder = value; }
        }
        public static string TestResultFile
        {
            get { return _testResultFile; }
            set { _testResultFile = value; }
        }
        public static bool AllowTestCodeCompletion 
        {
            get 
            {
                // Computed only on the first read; later reads ignore the clock and command line.
                if (!_allowTestCodeComplition.HasValue)
                {
                    _allowTestCodeComplition = false;

                    if (DateTime.Now < _deadlineTestCodeCompletion) // "The date has not expired"
                    {
                        string[] cmdArgs = Environment.GetCommandLineArgs();
                        foreach (string arg in cmdArgs)
                        {
                            // Substring match, so any argument containing the text turns test mode
                            // on whatever prefix it carries, such as a slash or a dash.
                            if (arg.Contains(_testCodeCompletionCmdArgument)) // Is present command line argument "/TestCodeCompletionMode"
                            {
                                _allowTestCodeComplition = true; // OK allow CodeCompletion Test
                                break;
                            }
                        }
                    }
                }
                return _allowTestCodeComplition.Value;
            } 
        }           
        public static void TestCodeCompletionIdle(BarItem item)
        {            
            // If the check throws, the item is hidden instead of the exception propagating.
            try
            {
                item.Visibility = AllowTestCodeCompletion ? BarItemVisibility.Always : BarItemVisibility.Never;
            }
            catch
            {
                item.Visibility = BarItemVisibility.Never;
            }
        }
        public static void TestCodeCompletionStart(object sender, ItemClickEventArgs e)
        {            
        }
        public static string NextFile
        {
            get
            {
                // Returns the file name of the first record, in dictionary enumeration order,
                // whose StartDate is still DateTime.MinValue; an empty string means the list is
                // empty or every record has a StartDate set.
                if (TestList == null || TestList.Count < 1)
                {
                    return string.Empty;
                }
                string resultNextFile;
                foreach (var item in TestList.Values)
                {
                    if (item.StartDate == DateTime.MinValue)
                    {
                        resultNextFile = item.FileName;
                        return resultNextFile;
                    }
                }
                return string.Empty;
            }
        }
        /// <summary>
        /// These flags are plain fields with no checks; setting one never changes another.
        /// </summary>
        public static bool TestCompleted
        {
            get { return _testCompleted; }
            set { _testCompleted = value; }
        }
        public static bool NeedStartProcessing
        {
            get { return _needStartProcessing; }
            set { _needStartProcessing = value; }
        }
        public static bool InProcessing
        {
            get { return _inProcessing; }
            set { _inProcessing = value; }
        }
        public static bool CurrentTestInProcessing 
        {
            get { return _currentTestInProcessing; }
            set { _currentTestInProcessing = value; }
        }
        public static bool NeedStartCurrentTest
        {
            get { return _needStartcurrentTest; }
            set { _needStartcurrentTest = value; }
        }
        public static string CurrentFileInProcessing
        {            
            get { return _currentFileInProcessing; }
            set { _currentFileInProcessing = value; }
        }
        public static bool ConfirmOK 
        {
            get { return _confirmOK; }
            set { _confirmOK = value; }
        }      
        /// <summary>
        /// Converts first, so this overload and the record overload build identical keys for equal
        /// caption and types.
        /// </summary>
        public static string BuildKeyStr(IInsightItem iinsightItem)
        {
            CcExpectedRecord expectedRecord = ConvertIInsightItemToCcExpectedRecord(iinsightItem);
            return BuildKeyStr(expectedRecord);
        }
        public static string BuildKeyStr(CcExpectedRecord expectedRecord)
        {
            // Enum members are written as integers. Example: caption EMP, InsightType value 3 and
            // ObjectType value 5 give CCItem Value='EMP' InsightType='3' DbObjectType='5'.
            string keyStr = string.Format("CCItem Value='{0}' InsightType='{1}' DbObjectType='{2}'", expectedRecord.ItemValue, ((int)expectedRecord.InsightTypeEnum).ToString(), ((int)expectedRecord.ObjectTypeEnum).ToString());
            return keyStr;
        }

        /// <summary>
        /// Convert IInsightItem to CcExpectedRecord.
        /// </summary>
        public static CcExpectedRecord ConvertIInsightItemToCcExpectedRecord(IInsightItem iinsightItem)
        {         
            // Only caption, insight type and object type are copied; other members of the item
            // play no part in the key.
            CcExpectedRecord expectedRecord = new CcExpectedRecord()
            {
                ItemValue = iinsightItem.Caption,
                InsightTypeEnum = iinsightItem.InsightType,
                ObjectTypeEnum = iinsightItem.ObjectType
            } ;            
            return expectedRecord;
        }
    }   
}
