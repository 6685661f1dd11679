using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.Serialization;
using Quest.Toad.Settings;

namespace Quest.Toad.Debugger
{
	/// <summary>
	/// Debugger options: how breakpoints follow edits, watch evaluation, what a trace collects,
	/// the code run before a debug session (by context) and the session start and stop scripts.
	/// </summary>
	[Serializable]
	public sealed class DebuggerSettings : ModuleSettings
	{
		public const string SettingId = "Debugger";

		private int adjustBreakpoints;
		private bool hoverResolveIdentifiers = true;
		private int maxQueryLines = 100;
		private bool closeEditors;
		private bool collectEveryLine = true;
		private bool collectTraceGlobal;
		private bool collectResult;
		private Hashtable startCode = new Hashtable();
		private string startSession;
		private string stopSession;

		public DebuggerSettings()
		{
		}

		public DebuggerSettings(SerializationInfo sinfo, StreamingContext sc)
			: base(sinfo, sc)
		{
		}

		public static DebuggerSettings Instance
		{
			get { return (DebuggerSettings)GetInstance(typeof(DebuggerSettings)); }
		}

		/// <summary>An AdjustBreakpointType: what happens to breakpoints when the code changes.</summary>
		[DefaultValue(0)]
		public int AdjustBreakpoints
		{
			get { return adjustBreakpoints; }
			set { adjustBreakpoints = value; }
		}

		[DefaultValue(true)]
		public bool HoverResolveIdentifiers
		{
			get { return hoverResolveIdentifiers; }
			set { hoverResolveIdentifiers = value; }
		}

		/// <summary>The most rows a watch query shows.</summary>
		[DefaultValue(100)]
		public int MaxQueryLines
		{
			get { return maxQueryLines; }
			set { maxQueryLines = value; }
		}

		[DefaultValue(false)]
		public bool CloseEditors
		{
			get { return closeEditors; }
			set { closeEditors = value; }
		}

		[DefaultValue(true)]
		public bool CollectEveryLine
		{
			get { return collectEveryLine; }
			set { collectEveryLine = value; }
		}

		[DefaultValue(false)]
		public bool CollectTraceGlobal
		{
			get { return collectTraceGlobal; }
			set { collectTraceGlobal = value; }
		}

		[DefaultValue(false)]
		public bool CollectResult
		{
			get { return collectResult; }
			set { collectResult = value; }
		}

		/// <summary>The code run to start debugging, by the context (object) it was written for.</summary>
		public Hashtable StartCode
		{
			get { return startCode; }
			set { startCode = value; }
		}

		[DefaultValue(null)]
		public string StartSession
		{
			get { return startSession; }
			set { startSession = value; }
		}

		[DefaultValue(null)]
		public string StopSession
		{
			get { return stopSession; }
			set { stopSession = value; }
		}
	}
}
