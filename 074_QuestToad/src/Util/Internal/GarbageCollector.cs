/*
 * Forces a full garbage collection of the current process, then shows a message box with its
 * working set and virtual memory size, in whole mebibytes, before and after. Each reading follows
 * a Refresh because Process caches the values it reports.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Quest.Toad.Util.Internal {
	public static class GarbageCollector
	{
		public static void Collect()
		{
			Process proc = Process.GetCurrentProcess();

			proc.Refresh();

			long entryLogical = proc.WorkingSet64;
			long entryVirtual = proc.VirtualMemorySize64;

			GC.Collect();
			// Waiting for finalizers and collecting again lets objects released by finalizers be
			// reclaimed in the same call.
			GC.WaitForPendingFinalizers();
			GC.Collect();

			proc.Refresh();

			long exitLogical = proc.WorkingSet64;
			long exitVirtual = proc.VirtualMemorySize64;

			MessageBox.Show(string.Format("\r\nGarbage collected.\r\n\r\n" +
				"Memory usage (Mb):\r\n" +
				" Physical:{0}{1}  =>  {2},  diff = {3}\r\n" +
				" Virtual:{0}{4}  =>  {5},  diff = {6}",
				'\t',
				entryLogical / 1048576L,
				exitLogical / 1048576L,
				(exitLogical - entryLogical) / 1048576L,
				entryVirtual / 1048576L,
				exitVirtual / 1048576L,
				(exitVirtual - entryVirtual) / 1048576L));
		}
	}
}
