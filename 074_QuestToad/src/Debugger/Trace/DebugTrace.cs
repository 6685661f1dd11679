/*
 * Records a debugger session to a binary trace file and replays it later, forward or backward, and
 * builds a coverage report from it. While recording, AddTraceLine turns each debugger stop into
 * step-in, step-out or step-over records that carry watch deltas, with source, global-watch and
 * command-result records between them. Every record goes through WriteTag as length-framed chunks.
 * Replay starts with OpenTrace, which requires a header record and then a source record.
 * StepForward applies records to the shared callstack and watches lists, and StepBackward walks
 * the file in reverse with ReadPreviousTag and undoes the deltas. A static list of saved traces is
 * built from the header record of each file.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Text;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Web;
using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Editor;
using Quest.Toad.Gui;
using Quest.Toad.Processing;
using Quest.Toad.Trl;
using Quest.Toad.Exceptions;
using Quest.Toad.Util;
using Quest.Toad.Util.Iterators;

namespace Quest.Toad.Debugger.Trace
{
	/// <summary>
	/// An instance is either recording (outputStream set by the public constructor), replaying
	/// (inputStream set by OpenTrace), or a listing entry made by the private constructor with
	/// neither stream.
	/// </summary>
	public class DebugTrace : IComparable {
		/// <summary>
		/// Record kinds, kept in the low six bits of each chunk's tag byte. The Watch* values are
		/// not record kinds: they mark entries inside a step or global-watch payload, and each is
		/// followed by a name and one or two strings.
		/// </summary>
		const byte HeaderTag =       (0 << 0);
		const byte SourceTag =       (1 << 0);
		const byte StepInTag =       (1 << 1);
		const byte StepOutTag =      (1 << 1) | (1 << 0);
		const byte StepOverTag =     (1 << 2);
		const byte WatchAddTag =     (1 << 2) | (1 << 0);
		const byte WatchUpdateTag =  (1 << 2) | (1 << 1);
		const byte WatchRemoveTag =  (1 << 2) | (1 << 1) | (1 << 0);
		const byte WatchScopeTag =   (1 << 3);
		const byte GlobalWatchTag =  (1 << 3) | (1 << 0);
		const byte ResultTag =       (1 << 3) | (1 << 1);
		const byte EndTag =          0x3F;

		/// <summary>
		/// MaskTag extracts the record kind. FirstTag and LastTag flag the first and final chunk of
		/// a record, so a one-chunk record carries both. No WriteTag call in this class uses
		/// EndTag; the readers return it at either end of the file.
		/// </summary>
		const byte MaskTag = 0x3F;
		const byte FirstTag = 0x80;
		const byte LastTag = 0x40;
		const byte FormatVersion = 0x00;
		/// <summary>
		/// Largest chunk payload; longer payloads are split across several chunks.
		/// </summary>
		const ushort MaxLength = ushort.MaxValue;

		/// <summary>
		/// Both dictionaries are keyed by location string. They hold the source text with carriage
		/// returns removed and the breakable line numbers reported by the debug provider.
		/// </summary>
		Dictionary<String, String> sourceCodes = new Dictionary<string, string>();
		Dictionary<String, Int32[]> breakableLines = new Dictionary<string, int[]>();
		/// <summary>
		/// -2 means not yet set. The first AddTraceLine call sets it, after which the recursion
		/// level of the top frame is callstackStart + callstack.Count - 1.
		/// </summary>
		Int32 callstackStart = -2;
		/// <summary>
		/// During backward stepping, this is the step record already passed whose watch deltas have
		/// not yet been undone, together with its tag.
		/// </summary>
		byte lastBackTag;
		BinaryReader lastBackWatches;
		/// <summary>
		/// Location from the most recently read step-out record, used to push that frame back when
		/// the step-out is undone.
		/// </summary>
		string lastLocation;

		#region Class lifecycle

		/// <summary>
		/// Starts a recording: it opens the trace file for writing and writes the header record
		/// through WriteTag.
		/// </summary>
		public DebugTrace(CodeLocation location) {
			GC.KeepAlive(AvailableTraces);	//Force Availabletrace to initiate availableTraces
			timestamp = DateTime.Now;
			this.location = location.CodeTrl.Location;
			this.connection = location.CodeTrl.Connection;
			globalWatches = new Dictionary<string, string>();
			Stream writeStream = File.OpenWrite(Filename);
			outputStream = new BinaryWriter(writeStream, Encoding.UTF8);
			MemoryStream memoryStream = new MemoryStream();
			using (BinaryWriter writer = new BinaryWriter(memoryStream, Encoding.UTF8)) {
				// This leading byte is what AvailableTraces reads back as the format version.
				writer.Write(HeaderTag);
				writer.Write(this.location = location.CodeTrl.Location);
				writer.Write(timestamp.Ticks);
				writer.Flush();
				WriteTag(HeaderTag, memoryStream.ToArray());
			}
			watches = new List<Dictionary<String, String>>();
			callstack = new List<CodeLocation>();
		}

		#endregion

		#region Properties

		public DateTime Timestamp {
			get { return timestamp; }
		}

		public String Location {
			get { return location; }
		}

		internal String Filename {
			// The name depends only on timestamp and location, which is how a listing entry built
			// by the private constructor finds the file of its recording.
			get { return Path.Combine(DebugTracePath, Global.EncodedHash(String.Format("{0}.{1}", timestamp, location))) + ".trace"; }
		}

		static String DebugTracePath {
			get {
				// The folder is created on first access, so callers can write or enumerate without
				// checking.
				String path = Path.Combine(Global.ApplicationLocalData, "DebugTraces");
				if (!Directory.Exists(path)) {
					Directory.CreateDirectory(path);
				}
				return path;
			}
		}

		#endregion

		#region Coverage Report

		/// <summary>
		/// Returns true only when the recorded location string begins with the connection's TypeTrl
		/// path; a null connection gives false.
		/// </summary>
		public bool ValidConnection(IConnection connection) {
			if (connection == null)
				return false;

			if (location.StartsWith(connection.TypeTrlPath))
				return true;
			return false;
		}

		/// <summary>
		/// Resets the replay state and opens the file for reading. It throws unless the first two
		/// records are a header and a source record; the header payload itself is discarded.
		/// </summary>
		public void OpenTrace(IConnection connection) {
			callstack = new List<CodeLocation>();
			watches = new List<Dictionary<string, string>>();
			inputStream = new BinaryReader(File.OpenRead(Filename));
			this.globalWatches = new Dictionary<string, string>();
			byte tag;
			ReadNextTag(inputStream, out tag);
			if (tag != HeaderTag) {
				throw new Exception("Invalid trace file");
			}

			byte[] sources = ReadNextTag(inputStream, out tag);
			if (tag != SourceTag) {
				throw new Exception("Invalid trace file");
			}

			ReadSourceTag(sources);

			this.connection = connection;
			// A fresh script id and a zero offset mean every result record is replayed the first
			// time forward stepping reaches it.
			this.scriptGuid = Guid.NewGuid();
			lastScriptOffset = 0;
		}

		/// <summary>
		/// Payload layout: location string, source string, then Int32 breakable line numbers up to
		/// the end of the payload.
		/// </summary>
		void ReadSourceTag(byte[] bytes) {
			using (BinaryReader reader = new BinaryReader(new MemoryStream(bytes))) {
				string location = reader.ReadString();
				string source = reader.ReadString();
				sourceCodes[location] = source;
				List<int> lines = new List<int>();
				while (reader.BaseStream.Position != reader.BaseStream.Length) {
					lines.Add(reader.ReadInt32());
				}
				breakableLines[location] = lines.ToArray();
			}
		}

		/// <summary>
		/// True while either a recording writer or a replay reader is open.
		/// </summary>
		public Boolean Open {
			get { return inputStream != null || outputStream != null; }
		}

		/// <summary>
		/// Ends replay only. The recording writer is closed by SaveTrace, not here.
		/// </summary>
		public void Close() {
			if (inputStream != null) {
				inputStream.Close();
				inputStream = null;
			}
			if (scriptAdapter != null) {
				scriptAdapter.Dispose();
				scriptAdapter = null;
			}
		}

		/// <summary>
		/// Replays the whole trace forward and counts hits per location and line, plus step-ins per
		/// location. It then renders each source as HTML, alongside a table with one row per source
		/// line.
		/// </summary>
		public void ShowCoverageReport(IConnection connection) {
			using (Busy busy = new Busy())
			{
				OpenTrace(connection);
				try
				{
					List<ITrl> locations = new List<ITrl>();
					Dictionary<string, Dictionary<Int32, Int32>> hitCounts = new Dictionary<string, Dictionary<int, int>>();
					Dictionary<string, Int32> stepInCounts = new Dictionary<string, Int32>();
					for (DebugExecutionArgs args = StepForward(); args.State != ExecutionState.Done; args = StepForward())
					{
						ITrl trl = args.Location.CodeTrl;
						// Replayed locations are wrapped in DebugTraceTrl, so they are unwrapped
						// to group hits under the original code object.
						DebugTraceTrl coverageTrl = trl as DebugTraceTrl;
						if (coverageTrl != null)
							trl = coverageTrl.OriginalTrl;

						Dictionary<Int32, Int32> lineHits;
						if (!hitCounts.TryGetValue(trl.Location, out lineHits))
						{
							locations.Add(trl);
							lineHits = hitCounts[trl.Location] = new Dictionary<Int32, Int32>();
						}
						Int32 hitCount = 0;
						// TryGetValue sets hitCount to 0 when the line has no entry yet, so the
						// first hit stores 1.
						lineHits.TryGetValue(args.Location.Line, out hitCount);
						hitCount++;
						lineHits[args.Location.Line] = hitCount;

						// Each step-in is counted as one call of that location.
						if (args.State == ExecutionState.StepInto)
						{
							hitCount = 0;
							stepInCounts.TryGetValue(trl.Location, out hitCount);
							hitCount++;
							stepInCounts[trl.Location] = hitCount;
						}
					}

					FastTable table = new FastTable();
					table.Columns.Add(new FastColumn("Code", typeof(String)));
					table.Columns.Add(new FastColumn("Line", typeof(Int32)));
					table.Columns.Add(new FastColumn("Hitcount", typeof(Int32)));
					table.Columns.Add(new FastColumn("Breakable", typeof(Boolean)));
					table.Columns.Add(new FastColumn("Source", typeof(String)));
					StringBuilder report = new StringBuilder();
					report.Append(Global.GetString(typeof(DebugTrace), "<html><title>Toad Debug Trace Coverage Report</title><body style=\"font-family: sans-serif\"><h1>Toad Debug Trace Coverage Report</h1>"));

					// The editor receives each source so that AdjustedLine can map the editor line
					// numbers used in the report.
					using (EditorForm editor = new EditorForm()) {
						foreach (ITrl location in locations) {
							editor.Editor.Document.Text = string.Empty;
							editor.SelectedDatabase = location.Parser.Schema;
							editor.Connection = location.Connection;
							String body = sourceCodes[location.Location];
							editor.ReceiveSql(body);
							String procName = location.Description;

							HashSet<Int32> lines = new HashSet<int>();
							Dictionary<Int32, Int32> hits = hitCounts[location.Location];
							Int32 lineCount = 0;
							Int32[] breakable;
							// lineCount is the number of breakable lines with at least one hit.
							// For example, 7 of 10 breakable lines hit gives a rounded coverage of
							// 70%; with no hit lines, the coverage text is left out.
							if (breakableLines.TryGetValue(location.Location, out breakable))
							{
								foreach (Int32 i in breakable)
								{
									lines.Add(i);
									if (hits.ContainsKey(i))
										lineCount++;
								}
							}

							report.Append(Global.GetString(typeof(DebugTrace), "<h2>{0}</h2><p>Called <span style=\"color: darkred\"><b>{1}</b></span> {2}.{3}</p>",
								HttpUtility.HtmlEncode(location.Description), stepInCounts[location.Location], stepInCounts[location.Location]==1 ? Global.GetString(typeof(DebugTrace), "time") : Global.GetString(typeof(DebugTrace), "times"),
								lineCount > 0 ? Global.GetString(typeof(DebugTrace), " Coverage <span style=\"color: darkred\"><b>{0}%</b></span>.", Math.Round((double)lineCount * 100d / lines.Count)) : string.Empty));
							report.Append("<pre style=\"background-color: lightgrey; border-top-style: solid; border-bottom-style: solid; border-width: 2\">");
							int currentLine = 0;
							foreach (string line in body.Split('\n')) {
								Int32 hitCount = 0;
								// The key used against hits and the breakable set is currentLine +
								// origLine, where origLine is derived from the editor's
								// AdjustedLine for this line.
								int origLine = currentLine - editor.AdjustedLine(new CodeLocation(location, currentLine));
								Boolean isBreakable = false;
								// Hit lines show their count, with a bullet if breakable.
								// Breakable lines with no hits show a bullet and 0. Other lines
								// get only indentation.
								if (hits.TryGetValue(currentLine + origLine, out hitCount)) {
									if (lines.Contains(currentLine + origLine)) {
										report.AppendFormat("<span style=\"color: blue\">&bull;</span><span style=\"color: darkred\">{0,6}</span> {1}\r\n", hitCount, HttpUtility.HtmlEncode(line));
									}
									else {
										report.AppendFormat(" <span style=\"color: darkred\">{0,6}</span> {1}\r\n", hitCount, HttpUtility.HtmlEncode(line));
									}
									isBreakable = true;
								}
								else if (lines.Contains(currentLine + origLine)) {
									report.AppendFormat("<span style=\"color: blue\">&bull;     0</span> {0}\r\n", HttpUtility.HtmlEncode(line));
									isBreakable = true;
								}
								else {
									report.AppendFormat("        {0}\r\n", HttpUtility.HtmlEncode(line));
								}

								// Incremented before the row is added, so table rows are numbered
								// from 1.
								currentLine++;
								table.AddRowAccepted(procName, currentLine, hitCount, isBreakable, line);
							}
							report.Append("</pre>");
						}
					}
					report.Append("</body></html>");
					CoverageReportForm codeCoverageDoc = new CoverageReportForm(report.ToString(), table);
					Global.MainForm.Documents.Add(codeCoverageDoc);
					Global.MainForm.ActiveDocument = codeCoverageDoc;
				}
				finally
				{
					// Replay streams and the result adapter are released even if building the
					// report throws.
					this.Close();
				}
			}
		}

		#endregion

		#region Box

		/// <summary>
		/// Steps back one step record and returns StepIntoBack, or Done at the start of the file.
		/// The state shown always reflects the pending record in lastBackWatches, whose deltas are
		/// undone only when the next earlier step record is found.
		/// </summary>
		public DebugExecutionArgs StepBackward() {
			if (inputStream == null)
				return new DebugExecutionArgs(null, ExecutionState.Done);

			Boolean useLast = true;
			while (true) {
				// Undoes the call-stack effect of the pending record once per call: a step-in pops
				// its frame, and a step-out pushes the callee frame back.
				if (useLast && lastBackWatches != null) {
					switch (lastBackTag) {
						case StepInTag:
							// Undoing the first step-in would empty the stack, so replay ends
							// instead.
							if (callstack.Count == 1)
								return new DebugExecutionArgs(null, ExecutionState.Done);
							callstack.RemoveAt(callstack.Count - 1);
							watches.RemoveAt(watches.Count - 1);
							break;
						case StepOutTag:
							if (lastLocation != null) {
								ITrl location = TrlScheme.CreateTrl(lastLocation, connection);
								callstack.Add(new CodeLocation(new DebugTraceTrl(this, location), 1));
								watches.Add(new Dictionary<string, string>());
							}
							break;
					}
					useLast = false;
				}

				byte tag;
				// ReadPreviousTag leaves the stream at the start of the record it returns, so the
				// next call continues further back. Header, source and result records fall through
				// the switch and are skipped.
				byte[] bytes = ReadPreviousTag(inputStream, out tag);
				if (tag == EndTag) {
					return new DebugExecutionArgs(null, ExecutionState.Done);
				}
				var reader = new BinaryReader(new MemoryStream(bytes));
				switch (tag) {
					case StepInTag:
						try {
							Int32 line = reader.ReadInt32();
							String location = reader.ReadString();
							// If nothing is pending yet, this record only becomes pending and the
							// loop continues to the one before it.
							if (lastBackWatches != null) {
								callstack[callstack.Count - 1].Line = line;
								ReadWatchesBack(lastBackWatches, lastBackTag);
								return new DebugExecutionArgs(callstack[callstack.Count - 1], ExecutionState.StepIntoBack, callstack.Count - 1);
							}
						}
						finally {
							// The finally also runs on return, so the record just read always
							// becomes the new pending one.
							if (lastBackWatches != null)
								lastBackWatches.Close();
							lastBackWatches = reader;
							lastBackTag = tag;
						}
						break;
					case StepOutTag:
						Int32 outLine = reader.ReadInt32();
						String outLocation = reader.ReadString();
						lastLocation = outLocation;
						if (lastBackWatches != null) {
							callstack[callstack.Count - 1].Line = outLine;
							ReadWatchesBack(lastBackWatches, lastBackTag);
							lastBackTag = tag;
							lastBackWatches = reader;
							return new DebugExecutionArgs(callstack[callstack.Count - 1], ExecutionState.StepIntoBack, callstack.Count - 1);
						}
						lastBackTag = tag;
						lastBackWatches = reader;
						break;
					case StepOverTag:
						try {
							Int32 line = reader.ReadInt32();
							if (lastBackWatches != null) {
								callstack[callstack.Count - 1].Line = line;
								ReadWatchesBack(lastBackWatches, lastBackTag);

								return new DebugExecutionArgs(callstack[callstack.Count - 1], ExecutionState.StepIntoBack, callstack.Count - 1);
							}
						}
						finally {
							if (lastBackWatches != null)
								lastBackWatches.Close();
							lastBackWatches = reader;
							lastBackTag = tag;
						}
						break;
					// Global watch changes are undone at once rather than held as pending.
					case GlobalWatchTag:
						ReadGlobalWatchesBack(reader);
						break;
				}
			}
		}

		/// <summary>
		/// Inverts a global-watch payload: an add removes the name, and an update or remove
		/// restores the old value.
		/// </summary>
		void ReadGlobalWatchesBack(BinaryReader reader) {
			while (reader.BaseStream.Position < reader.BaseStream.Length) {
				byte watchTag = reader.ReadByte();
				switch (watchTag) {
					case WatchAddTag: {
							String name = reader.ReadString();
							String value = reader.ReadString();
							globalWatches.Remove(name);
						}
						break;
					case WatchUpdateTag: {
							String name = reader.ReadString();
							String newValue = reader.ReadString();
							String oldValue = reader.ReadString();
							this.globalWatches[name] = oldValue;
						}
						break;
					case WatchRemoveTag: {
							String name = reader.ReadString();
							String value = reader.ReadString();
							this.globalWatches[name] = value;
						}
						break;
					case WatchScopeTag: {
							String name = reader.ReadString();
							String contextTypeStr = reader.ReadString();
						}
						break;
				}
			}
		}

		/// <summary>
		/// Inverts a pending step record's local watch deltas. Step-in deltas are skipped because
		/// their frame was already popped.
		/// </summary>
		void ReadWatchesBack(BinaryReader reader, byte readTag) {
			if(readTag == StepInTag)
				return;
			Dictionary<string, string> top, previous;
			// The frame pushed back for the step-out is top, and its caller, which received the
			// delta entries, is previous.
			if (readTag == StepOutTag) {
				if (watches.Count > 1) {
					top = watches[watches.Count - 1];
					previous = watches[watches.Count - 2];
				}
				else if (watches.Count > 0) {
					top = watches[watches.Count - 1];
					previous = new Dictionary<string, string>();
				}
				else {
					top = null;
					previous = new Dictionary<string, string>();
				}
			}
			else {
				if (watches.Count > 0)
					previous = watches[watches.Count - 1];
				else
					previous = new Dictionary<string, string>();
				top = null;
			}

			while (reader.BaseStream.Position < reader.BaseStream.Length) {
				byte watchTag = reader.ReadByte();
				switch (watchTag) {
					case WatchAddTag: {
							String name = reader.ReadString();
							String value = reader.ReadString();
							previous.Remove(name);
						}
						break;
					case WatchUpdateTag: {
							String name = reader.ReadString();
							String newValue = reader.ReadString();
							String oldValue = reader.ReadString();
							previous[name] = oldValue;
						}
						break;
					case WatchRemoveTag: {
							String name = reader.ReadString();
							String value = reader.ReadString();
							previous[name] = value;
						}
						break;
					// Scope entries hold the callee's locals as they were when it returned, and
					// they rebuild the restored frame's dictionary.
					case WatchScopeTag: {
							if (top != null) {
								String name = reader.ReadString();
								String contextTypeStr = reader.ReadString();
								top[name] = contextTypeStr;
							}
						}
						break;
				}
			}
		}

		/// <summary>
		/// Applies records until the next step record or the end of the file and returns the new
		/// top frame with its state.
		/// </summary>
		public DebugExecutionArgs StepForward() {
			// After backward stepping, the stream sits before the pending record, whose effects
			// are still applied, so that record is read and discarded.
			if (lastBackWatches != null) {
				byte tag;
				ReadNextTag(inputStream, out tag);
				lastBackWatches.Close();
				lastBackWatches = null;
			}

			while (true) {
				byte tag;
				byte[] bytes = ReadNextTag(inputStream, out tag);
				switch (tag) {
					case StepInTag: {
							var reader = new BinaryReader(new MemoryStream(bytes));
							try
							{
								Int32 line = reader.ReadInt32();
								// The location string is resolved through the current connection
								// and wrapped in DebugTraceTrl so that source and breakable lines
								// come from this trace.
								ITrl location = TrlScheme.CreateTrl(reader.ReadString(), connection);
								callstack.Add(new CodeLocation(new DebugTraceTrl(this, location), line));
								watches.Add(new Dictionary<string, string>());
								ReadWatchesNext(reader, null);
							}
							finally
							{
								if (reader != null)
									((IDisposable)reader).Dispose();
							}
							return new DebugExecutionArgs(callstack[callstack.Count - 1], ExecutionState.StepInto, callstack.Count - 1);
						}
					case StepOutTag: {
							var reader = new BinaryReader(new MemoryStream(bytes));
							try
							{
								callstack.RemoveAt(callstack.Count - 1);
								watches.RemoveAt(watches.Count - 1);
								Int32 line = reader.ReadInt32();
								// The callee location is not needed forward; its scope entries are
								// read and ignored by ReadWatchesNext.
								reader.ReadString();
								ReadWatchesNext(reader, null);
								// Popping the outermost frame ends the replay.
								if (callstack.Count == 0)
									return new DebugExecutionArgs(null, ExecutionState.Done);
								callstack[callstack.Count - 1].Line = line;
							}
							finally
							{
								if (reader != null)
									((IDisposable)reader).Dispose();
							}
							return new DebugExecutionArgs(callstack[callstack.Count - 1], ExecutionState.StepOutOf, callstack.Count - 1);
						}
					case StepOverTag: {
							var reader = new BinaryReader(new MemoryStream(bytes));
							try
							{
								callstack[callstack.Count - 1].Line = reader.ReadInt32();
								ReadWatchesNext(reader, null);
							}
							finally
							{
								if (reader != null)
									((IDisposable)reader).Dispose();
							}
							return new DebugExecutionArgs(callstack[callstack.Count - 1], ExecutionState.StepOver, callstack.Count - 1);
						}
					case SourceTag:
						ReadSourceTag(bytes);
						break;
					case ResultTag:
						// Results are shown only past the furthest offset already replayed, so
						// stepping back and forward again does not show a command result twice.
						if (inputStream.BaseStream.Position > lastScriptOffset) {
							ReadResultTag(bytes);
							lastScriptOffset = inputStream.BaseStream.Position;
						}
						break;

					case GlobalWatchTag: {
							var reader = new BinaryReader(new MemoryStream(bytes));
							try
							{
								ReadWatchesNext(reader, globalWatches);
							}
							finally
							{
								if (reader != null)
									((IDisposable)reader).Dispose();
							}
						}
						break;

					case EndTag:
						return new DebugExecutionArgs(null, ExecutionState.Done);
				}
			}
		}

		/// <summary>
		/// The returned CallStack is built from an array copy of the current frames.
		/// </summary>
		public CallStack GetCallStack() {
			return new CallStack(this.callstack.ToArray());
		}

		/// <summary>
		/// Global watches are returned sorted with level 0. Locals come from the frame at level, or
		/// the top frame when level is negative. Parameters were recorded into the same frame
		/// dictionaries, so any other type gives an empty array.
		/// </summary>
		public Watch[] GetAllWatches(ContextType type, Int32 level) {
			if (type == ContextType.Global) {
				List<Watch> globals = new List<Watch>();
				foreach (String s in new IterSort(globalWatches.Keys)) {
					globals.Add(new Watch(type, 0, s){Tag = globalWatches[s]});
				}
				return globals.ToArray();
			}

			if (level < 0)
				level = watches.Count - 1;

			if (type == ContextType.Local && level < watches.Count) {
				Dictionary<String, String> localWatches = watches[level];
				List<Watch> allWatches = new List<Watch>();
				foreach (String s in new IterSort(localWatches.Keys)) {
					allWatches.Add(new Watch(type, level, s){Tag = localWatches[s]});
				}
				return allWatches.ToArray();
			}

			return new Watch[0];
		}

		/// <summary>
		/// Global-context watches yield null. Otherwise the frame dictionaries are searched in the
		/// order IterReverse gives them, then the global watches, and null is returned if the name
		/// is found nowhere.
		/// </summary>
		public object GetWatch(Watch watch) {
			if (watch.ContextType == ContextType.Global)
				return null;

			foreach (Dictionary<String, String> localWatches in (new IterReverse(watches))) {
				String value;
				if (localWatches.TryGetValue(watch.Name, out value))
					return value;
			}

			String globalValue;
			if (globalWatches.TryGetValue(watch.Name, out globalValue))
				return globalValue;

			return null;
		}

		/// <summary>
		/// Applies a watch payload forward. With no target given it uses the top frame, or a
		/// throwaway dictionary when there are no frames.
		/// </summary>
		void ReadWatchesNext(BinaryReader reader, Dictionary<String, String> topWatches) {
			if (topWatches == null) {
				if (watches.Count > 0)
					topWatches = watches[watches.Count - 1];
				else
					topWatches = new Dictionary<string, string>();
			}
			while (reader.BaseStream.Position < reader.BaseStream.Length) {
				byte watchTag = reader.ReadByte();
				switch (watchTag) {
					case WatchAddTag: {
							String name = reader.ReadString();
							String value = reader.ReadString();
							topWatches[name] = value;
						}
						break;
					case WatchUpdateTag: {
						String name = reader.ReadString();
						String newValue = reader.ReadString();
						reader.ReadString();
						topWatches[name] = newValue;
					}
					break;
					case WatchRemoveTag: {
							String name = reader.ReadString();
							reader.ReadString();
							topWatches.Remove(name);
						}
						break;
					case WatchScopeTag: {
							String name = reader.ReadString();
							String contextTypeStr = reader.ReadString();
						}
						break;
				}
			}
		}

		/// <summary>
		/// Unknown locations yield an empty string rather than null.
		/// </summary>
		public String GetSource(ITrl sourceTrl) {
			String source;
			if (sourceCodes.TryGetValue(sourceTrl.Location, out source))
				return source;
			return string.Empty;
		}

		public Int32[] BreakableLines(ITrl sourceTrl) {
			var stepper = sourceTrl as DebugTraceTrl;
			if (stepper != null)
				sourceTrl = stepper.OriginalTrl;

			Int32[] lines;
			if (breakableLines.TryGetValue(sourceTrl.Location, out lines))
				return lines;

			return new Int32[0];
		}

		#endregion

		#region Low-level

		/// <summary>
		/// Writes the payload as chunks of [UInt16 length][tag byte][data][UInt16 length]. For
		/// example, 70000 bytes becomes a 65535-byte chunk flagged First and a 4465-byte chunk
		/// flagged Last. An empty payload writes nothing.
		/// </summary>
		void WriteTag(byte tag, byte[] data) {
			int offset = 0;
			bool first = true;
			while (data.Length - offset > 0) {
				bool last;

				ushort dataLength = (ushort)Math.Min(MaxLength, data.Length - offset);

				last = dataLength != MaxLength;
				outputStream.Write(dataLength);
				outputStream.Write((byte)(tag | (first ? FirstTag : 0) | (last ? LastTag : 0)));
				outputStream.Write(data, offset, dataLength);
				// Repeating the length after the data lets ReadPreviousTag find a chunk's start
				// from its end.
				outputStream.Write(dataLength);
				first = false;
				offset += dataLength;
			}
		}

		void WriteSource(IDebugProvider provider, ITrl location, String source) {
			var memoryStream = new MemoryStream();
			using (BinaryWriter writer = new BinaryWriter(memoryStream, Encoding.UTF8)) {
				writer.Write(location.Location);
				writer.Write(source);
				var lines = provider.BreakableLines(location);
				if (lines != null) {
					for (int i = 0; i < lines.Length; i++)
						writer.Write(lines[i]);
				}
				writer.Flush();
				WriteTag(SourceTag, memoryStream.ToArray());
			}
		}

		/// <summary>
		/// Rebuilds a recorded CommandResult in the layout written by AddResult and shows it
		/// through DebugClient. Any failure drops the result without notice.
		/// </summary>
		void ReadResultTag(byte[] bytes) {
			try {
				using (BinaryReader reader = new BinaryReader(new MemoryStream(bytes))) {
					var res = new CommandResult(connection);
					// One adapter is created per opened trace and disposed by Close.
					if (scriptAdapter == null)
						this.scriptAdapter = ((Connection)connection).Adapter("");
					res.Adapter = scriptAdapter;
					res.ScriptGuid = scriptGuid;
					res.Command = reader.ReadString();
					res.DefaultSchema = reader.ReadString();
					if (String.IsNullOrEmpty(res.DefaultSchema))
						res.DefaultSchema = null;
					res.ExecutionTime = new DateTime(reader.ReadInt64());
					res.ExecutionDuration = TimeSpan.FromMilliseconds(reader.ReadDouble());
					String exceptionMessage = reader.ReadString();
					String innerExceptionMessage = reader.ReadString();
					if (!String.IsNullOrEmpty(exceptionMessage)) {
						if (!String.IsNullOrEmpty(innerExceptionMessage))
							res.Exception = new DatabaseException(exceptionMessage, connection, new Exception(innerExceptionMessage));
						else
							res.Exception = new DatabaseException(exceptionMessage, connection);
					}

					Int32 blobSize = reader.ReadInt32();
					if (blobSize > 0)
					{
						using (var blobStream = new MemoryStream(reader.ReadBytes(blobSize)))
						{
							// The result blob is deserialized through a binder that filters which
							// types may be loaded.
							var formatter = new BinaryFormatter { Binder = new DatabaseBrowser.ObjectPaletteControl.FilterFileBinder(new LazyTypeBinder()) };
							res.Result = formatter.Deserialize(blobStream);
						}
					}

					DebugClient.ShowCommandResultCallback(this, new ScriptEngineEventArgs(res));

				}
			}
			catch {
			}
		}

		/// <summary>
		/// Writes a result record only while recording and when the CollectResult setting is on. A
		/// failure before WriteTag is swallowed and no record is written.
		/// </summary>
		public void AddResult(CommandResult result)
		{
			if (outputStream == null || !DebuggerSettings.Instance.CollectResult)
				return;

			// Locking on the writer keeps this record from interleaving with records written by
			// AddTraceLine.
			lock (outputStream)
			{
				try
				{
					var memoryStream = new MemoryStream();
					using (var writer = new BinaryWriter(memoryStream, Encoding.UTF8))
					{
						writer.Write(result.Command);
						writer.Write((result.DefaultSchema ?? String.Empty));
						writer.Write(result.ExecutionTime.Ticks);
						writer.Write(result.ExecutionDuration.TotalMilliseconds);
						if (result.Exception != null)
						{
							writer.Write(result.Exception.Message);
							if (result.Exception.InnerException != null)
								writer.Write(result.Exception.InnerException.Message);
							else
								writer.Write(String.Empty);
						}
						else {
							writer.Write(String.Empty);
							writer.Write(String.Empty);
						}

						var blobStream = new MemoryStream();
						if (result.Result != null)
						{
							var formatter = new BinaryFormatter();
							formatter.Serialize(blobStream, result.Result);
						}
						// The blob length is written as 0 when there is no result, which
						// ReadResultTag takes to mean no object.
						writer.Write((Int32)blobStream.Length);
						writer.Write(blobStream.ToArray());

						writer.Flush();
						WriteTag(ResultTag, memoryStream.ToArray());
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Parallel lists with one entry per frame, outermost first. watches[i] maps watch names to
		/// string values for callstack[i]. They are used both while recording and while replaying.
		/// </summary>
		List<CodeLocation> callstack;
		List<Dictionary<String, String>> watches;

		/// <summary>
		/// Turns a debugger stop into records. Each loop pass writes one record, moving the
		/// recorded depth one frame toward args.RecursionLevel. For example, a jump two levels
		/// deeper writes two step-in records.
		/// </summary>
		public void AddTraceLine(IDebugProvider provider, DebugExecutionArgs args) {
			if (outputStream == null)
				return;

			lock (outputStream)
			{
				if (callstackStart < -1)
					callstackStart = args.RecursionLevel;

				// Returning above the starting frame, or the end of execution, finishes the
				// recording.
				if (args.RecursionLevel < callstackStart || args.State == ExecutionState.Done)
				{
					this.SaveTrace();
					return;
				}

				do
				{
					MemoryStream memoryStream = new MemoryStream();
					using (BinaryWriter writer = new BinaryWriter(memoryStream, Encoding.UTF8))
					{
						byte tag;
						// Deeper than the recorded top: push a frame and write a step-in with its
						// line and location.
						if (args.RecursionLevel > callstackStart + callstack.Count - 1)
						{
							watches.Add(new Dictionary<string, string>());
							callstack.Add(args.Location);
							tag = StepInTag;
							CodeLocation location;
							// Only the last pushed frame is args.Location; frames in between take
							// their location from the provider's current call stack.
							if (args.RecursionLevel == callstackStart + callstack.Count - 1)
								location = args.Location;
							else {
								CallStack cs = provider.GetCurrentCallStack();
								location = cs.GetLocations()[callstackStart + callstack.Count];
							}
							writer.Write(location.Line);
							writer.Write(location.CodeTrl.Location);
							// Source is stored once per location, taken from the server text or
							// else the ITrlSource text. When neither gives any text, no source
							// record is written, and SaveTrace will later discard the file if no
							// location had source.
							if (!sourceCodes.ContainsKey(location.CodeTrl.Location))
							{
								String source = null;
								ITrlCode codeTrl = location.CodeTrl as ITrlCode;
								if (codeTrl != null)
									source = codeTrl.TextFromServer;
								if (String.IsNullOrEmpty(source))
								{
									ITrlSource sourceTrl = location.CodeTrl as ITrlSource;
									if (sourceTrl != null)
										source = sourceTrl.Source;
								}
								if (!String.IsNullOrEmpty(source))
								{
									source = source.Replace("\r", "");
									sourceCodes[location.CodeTrl.Location] = source;
									// The source record is written before the step record that
									// first uses it, which is what OpenTrace expects after the
									// header.
									WriteSource(provider, location.CodeTrl, source);
								}
							}
						}
						else if (args.RecursionLevel < callstackStart + callstack.Count - 1)
						{
							writer.Write(args.Location.Line);
							writer.Write(callstack[callstack.Count - 1].CodeTrl.Location);
							// Shallower: the popped frame's watches are saved as scope entries so
							// that StepBackward can restore them, then the frame is popped.
							foreach (var val in watches[watches.Count - 1])
							{
								writer.Write(WatchScopeTag);
								writer.Write(val.Key);
								writer.Write(val.Value);
							}
							watches.RemoveAt(watches.Count - 1);
							callstack.RemoveAt(callstack.Count - 1);
							tag = StepOutTag;
						}
						else
						{
							tag = StepOverTag;
							writer.Write(args.Location.Line);
						}

						// Diffs the new top frame against the provider's locals and parameters at
						// that level. For example, stored {a:1, b:2} against reported a=3, c=5
						// writes update a 3 1, add c 5, and remove b 2.
						if (watches.Count > 0)
						{
							Dictionary<String, String> current = watches[watches.Count - 1];
							HashSet<String> toRemove = new HashSet<String>(current.Keys);
							foreach (var watch in provider.GetAllWatches(ContextType.Local, callstackStart + callstack.Count - 1))
							{
								UpdateWatch(args, current, watch, toRemove, writer);
							}
							foreach (var watch in provider.GetAllWatches(ContextType.Parameter, callstackStart + callstack.Count - 1))
							{
								UpdateWatch(args, current, watch, toRemove, writer);
							}
							foreach (String s in toRemove)
							{
								writer.Write(WatchRemoveTag);
								writer.Write(s);
								writer.Write(current[s]);
								current.Remove(s);
							}
						}

						writer.Flush();
						// The global-watch record, if any, lands in the file before this step
						// record.
						if(DebuggerSettings.Instance.CollectTraceGlobal)
							SaveGlobalWatch(provider, args);
						WriteTag(tag, memoryStream.ToArray());
					}
				} while (callstackStart + callstack.Count - 1 != args.RecursionLevel);
			}
		}

		/// <summary>
		/// Diffs the global watches against the provider's globals and writes a record only when
		/// something changed.
		/// </summary>
		private void SaveGlobalWatch(IDebugProvider provider, DebugExecutionArgs args)
		{
			HashSet<String> toRemove = new HashSet<String>(globalWatches.Keys);
			MemoryStream memoryStream = new MemoryStream();
			using (BinaryWriter writer = new BinaryWriter(memoryStream, Encoding.UTF8))
			{
				foreach (var watch in provider.GetAllWatches(ContextType.Global, -1))
				{
					UpdateWatch(args, globalWatches, watch, toRemove, writer);
				}
				foreach (String s in toRemove)
				{
					writer.Write(WatchRemoveTag);
					writer.Write(s);
					writer.Write(globalWatches[s]);
					globalWatches.Remove(s);
				}
				writer.Flush();
				if (memoryStream.Length > 0)
				{
					WriteTag(GlobalWatchTag, memoryStream.ToArray());
				}
			}
		}


		/// <summary>
		/// Reads one whole record forward, joining chunks and checking that each chunk keeps the
		/// same kind and repeats its length. At the end of the stream it returns EndTag and null.
		/// </summary>
		static byte[] ReadNextTag(BinaryReader reader, out byte tag)
		{
			if (reader.BaseStream.Position == reader.BaseStream.Length)
			{
				tag = EndTag;
				return null;
			}
			MemoryStream memoryStream = null;
			bool more;
			// 0xFF can never equal a masked kind, so it marks that no chunk has been read yet.
			byte tagVal = 0xFF;
			do
			{
				ushort length = reader.ReadUInt16();
				byte newTag = reader.ReadByte();
				more = (newTag & LastTag) == 0;
				if (tagVal != 0xFF)
				{
					if ((newTag & MaskTag) != tagVal)
						throw new Exception("Invalid trace file");
				}
				else
					tagVal = (byte)(newTag & MaskTag);

				byte[] data = reader.ReadBytes(length);
				if (reader.ReadUInt16() != length)
					throw new Exception("Invalid trace file");
				if (memoryStream == null)
				{
					// A record of one chunk returns that chunk's data without copying.
					if (!more)
					{
						tag = tagVal;
						return data;
					}
					memoryStream = new MemoryStream(data.Length);
				}
				memoryStream.Write(data, 0, data.Length);
			} while (more);
			tag = tagVal;
			return memoryStream.ToArray();
		}

		/// <summary>
		/// Reads the record that ends at the current position and leaves the stream at that
		/// record's start. For example, a 10-byte single chunk ending at 115: step back to 113,
		/// read 10, seek back 15 to 100, read the header to 103 and the data to 113, then seek back
		/// 13 to 100.
		/// </summary>
		static byte[] ReadPreviousTag(BinaryReader reader, out byte tag)
		{
			if (reader.BaseStream.Position == 0)
			{
				tag = EndTag;
				return null;
			}
			reader.BaseStream.Seek(-2, SeekOrigin.Current);
			ushort length = reader.ReadUInt16();
			reader.BaseStream.Seek(-length - 5, SeekOrigin.Current);
			ushort testLength = reader.ReadUInt16();
			if (testLength != length)
				throw new Exception("Invalid trace file");
			byte lastTag = reader.ReadByte();
			byte[] data;
			if ((lastTag & FirstTag) == FirstTag)
			{
				tag = (byte)(lastTag & MaskTag);
				data = reader.ReadBytes(length);
				reader.BaseStream.Seek(-length - 3, SeekOrigin.Current);
				return data;
			}
			lastTag = (byte)(lastTag & MaskTag);
			byte testTag;
			// For multi-chunk records, it hops back over the trailer of each earlier chunk until
			// it reaches the one flagged First, then rereads the record forward with ReadNextTag.
			do {
				reader.BaseStream.Seek(-5, SeekOrigin.Current);
				length = reader.ReadUInt16();
				reader.BaseStream.Seek(-length - 5, SeekOrigin.Current);
				if (reader.ReadUInt16() != length)
					throw new Exception("Invalid trace file");
				testTag = reader.ReadByte();
				if ((testTag & MaskTag) != lastTag)
					throw new Exception("Invalid trace file");
			} while ((testTag & FirstTag) != FirstTag);
			long pos = reader.BaseStream.Seek(-3, SeekOrigin.Current);
			data = ReadNextTag(reader, out tag);
			reader.BaseStream.Seek(pos, SeekOrigin.Begin);
			return data;
		}

		/// <summary>
		/// Records one watch's change into the writer and the dictionary. It also removes the name
		/// from usedWatches, so names left there afterwards are written as removals.
		/// </summary>
		void UpdateWatch(DebugExecutionArgs args, Dictionary<String, String> watches, Watch watch, HashSet<String> usedWatches, BinaryWriter writer)
		{
			String name = watch.Name;
			var objVal = DebugClient.GetWatch(args.Location.CodeTrl, watch);
			// Database nulls and null both become empty strings, so they are recorded the same as
			// an empty value.
			if (objVal is INullable && ((INullable)objVal).IsNull)
				objVal = null;
			String value = objVal == null ? String.Empty : objVal.ToString() ?? String.Empty;
			usedWatches.Remove(name);
			String oldValue;
			if (watches.TryGetValue(name, out oldValue))
			{
				if (oldValue != value)
				{
					writer.Write(WatchUpdateTag);
					writer.Write(name);
					writer.Write(value);
					writer.Write(oldValue);
					watches[name] = value;
				}
			}
			else
			{
				writer.Write(WatchAddTag);
				writer.Write(name);
				writer.Write(value);
				watches[name] = value;
			}
		}

		/// <summary>
		/// Finishes a recording. Traces with any recorded source are added to the available list
		/// and shown in the trace tool window; others have their file deleted, with delete errors
		/// ignored.
		/// </summary>
		public void SaveTrace()
		{
			if (outputStream != null)
			{
				outputStream.Close();
				outputStream = null;
				callstackStart = -2;
				if (sourceCodes.Count > 0)
				{
					var mgr = (DebugTraceControl)Global.MainForm.GetToolWin(typeof(DebugTraceControl), true);
					availableTraces.Add(this);
					mgr.DoRefresh();
				}
				else
				{
					try
					{
						File.Delete(Filename);
					}
					catch
					{
					}
				}
			}
		}

		#endregion

		#region Shared properties/methods

		static List<DebugTrace> availableTraces;

		/// <summary>
		/// Listing entry built from a header record; it has no open streams until OpenTrace is
		/// called.
		/// </summary>
		DebugTrace(Byte version, String location, DateTime timestamp)
		{
			this.version = version;
			this.location = location;
			this.timestamp = timestamp;
		}

		/// <summary>
		/// On first use, it scans the trace folder once and keeps files whose first record is a
		/// header with a version not above FormatVersion. Unreadable files are skipped. The list is
		/// sorted by timestamp, and a copy is returned.
		/// </summary>
		public static DebugTrace[] AvailableTraces 
		{
			get {
				if (availableTraces == null)
				{
					availableTraces = new List<DebugTrace>();
					DirectoryInfo info = new DirectoryInfo(DebugTracePath);
					foreach (FileInfo trace in info.GetFiles("*.trace"))
					{
						using (BinaryReader reader = new BinaryReader(File.OpenRead(trace.FullName)))
						{
							try
							{
								byte tag;
								using (BinaryReader subReader = new BinaryReader(new MemoryStream(ReadNextTag(reader, out tag))))
								{
									if (tag == HeaderTag)
									{
										byte version = subReader.ReadByte();
										if (version <= FormatVersion)
										{
											String location = subReader.ReadString();
											DateTime timestamp = new DateTime(subReader.ReadInt64());

											availableTraces.Add(new DebugTrace(version, location, timestamp));
										}
									}
								}
							}
							catch (Exception)
							{
							}
						}
					}
					availableTraces.Sort();
				}
				return availableTraces.ToArray(); 
			}
		}

		/// <summary>
		/// Created on first use from the recorded location; it stays null while no connection is
		/// set.
		/// </summary>
		public ITrl OriginalTrl
		{
			get
			{
				if (trl == null && connection != null) {
					this.trl = TrlScheme.CreateTrl(this.location, this.connection);
				}
				return this.trl;
			}
		}

		/// <summary>
		/// Removes the trace from the available list and deletes its file; IO errors from the
		/// delete are ignored.
		/// </summary>
		public static void RemoveTrace(DebugTrace trace)
		{
			availableTraces.Remove(trace);
			try
			{
				File.Delete(trace.Filename);
			}
			catch(IOException)
			{
			}
		}

		#endregion

		#region IComparable Members

		/// <summary>
		/// Orders traces by timestamp; comparing with anything other than a DebugTrace throws on
		/// the cast.
		/// </summary>
		Int32 IComparable.CompareTo(object obj)
		{
			DebugTrace trace = (DebugTrace)obj;
			return timestamp.CompareTo(trace.timestamp);
		}

		#endregion

		#region Fields

		Byte version;
		String location;
		DateTime timestamp;
		BinaryWriter outputStream;
		BinaryReader inputStream;
		IConnection connection;
		Guid scriptGuid;
		ToadDataAdapter scriptAdapter;
		/// <summary>
		/// Stream position after the furthest result record already replayed, used by StepForward
		/// to avoid replaying it again.
		/// </summary>
		Int64 lastScriptOffset;
		Dictionary<String, String> globalWatches;
		ITrl trl;

		#endregion
	}
}
