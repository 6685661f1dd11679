/*
 * Runs two queries over one flat array in which every five values form a row: a class of the
 * script assembly named by table, then a statement compiled at run time. Print groups the returned
 * flat array by the column count each call reports, and the processor is disposed even when a
 * query throws.
 */
using System;
using System.IO;
using System.Linq;
using Quest.Spotlight.LinqDelegate;

// Does the host's part: creates the factory, hands it rows with a table name (a script assembly's class)
// or a statement, and prints the rows that come back.
class Program
{
    static void Main()
    {
        // Values in the order of the column names given below: Event, Category, Waits, Time,
        // Timeouts.
        object[] rows =
        {
            "db file sequential read", "User I/O", 10, 5.5, 1,
            "log file sync", "Commit", 3, 0.25, 0,
            "SQL*Net message from client", "Idle - Idle", 99, 99.0, 99,
        };
        string scripts = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Quest.Spotlight.LinqDelegate.Oracle.dll");

        ILinqDelegateDatasetProcessor processor = new LinqDelegateFactory().CreateLinqDelegateProcessor();
        try
        {
            int columns;
            Print("SystemEvent", processor.StaticLinq2D(scripts, "SystemEvent", rows, 5, out columns), columns);
            // {{Waits}} and {{Event}} name columns of the list given here; the statement keeps
            // rows whose Waits exceed 5 (10 and 99, not 3) and returns Event and Waits for each.
            Print("waits > 5", processor.DynamicLinq2D(rows, new[] { "Event", "Category", "Waits", "Time", "Timeouts" },
                "result = data.Where(r => ToDouble(r[{{Waits}}]) > 5).Select(r => new object[] { r[{{Event}}], r[{{Waits}}] }).ToArray();",
                new[] { "System.dll", "System.Core.dll", "System.Windows.Forms.dll" }, out columns), columns);
        }
        finally
        {
            processor.Dispose();
        }
    }

    static void Print(string title, object[] rows, int columns)
    {
        Console.WriteLine(title + ":");
        // Null rows print only the title; a length not a multiple of columns leaves a shorter last
        // line.
        for (int i = 0; rows != null && i < rows.Length; i += columns)
        {
            Console.WriteLine("  " + string.Join(" | ", rows.Skip(i).Take(columns)));
        }
    }
}
