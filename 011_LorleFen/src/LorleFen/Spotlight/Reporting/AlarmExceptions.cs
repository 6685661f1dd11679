/*
 * Reads the Alarm_exceptions.txt file beside the running executable and keeps its lines, one
 * exception entry each.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace LorleFen.Spotlight.Reporting
{
    public class AlarmExceptions
    {
        public IEnumerable<string> AlarmExceptionsList { get; set; }
        public AlarmExceptions()
        {
            string exceptionsFilePath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), @"Alarm_exceptions.txt");
            // ReadAllLines runs here in the constructor, so a missing file throws at construction;
            // the query passes lines through unchanged.
            var exceptions = from line in File.ReadAllLines(exceptionsFilePath)
                             select line;

            AlarmExceptionsList = exceptions;
        }

    }
}
