/*
 * Extends a syntax-editor control with per-assembly switching of syntax highlighting, bit-flag
 * settings and parameters, and span and line highlighting. A static hashtable keyed by assembly
 * full name holds an enable value shared by every instance. SetEnableSyntaxHighlight updates that
 * value and raises a static event. Each instance subscribes to the event in OnCreateControl and
 * unsubscribes in Dispose, and it reapplies or resets its language only when the event's assembly
 * name matches its own. Settings flags drive the read-only, outlining, word-wrap, split and
 * indicator-margin properties, while m_nParameters records which parameters (line-number margin,
 * assembly name) are applied.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Drawing;
using System.Collections;
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.Shared;

namespace Quest.Compare.General.UI
{
	/// <summary>
	/// The ISupportInitialize methods do nothing here, so subclasses can apply their configuration
	/// in an EndInit override.
	/// </summary>
	public class SyntaxEditorAdv : BaseSyntaxEditor, System.ComponentModel.ISupportInitialize
	{
		#region Public Type, Const

		#region Structures

		/// <summary>
		/// Fallback entry used when the hashtable has no entry for an instance's assembly. Its
		/// first argument is the enable value, as in SetEnableSyntaxHighlight, so 1 means
		/// highlighting counts as enabled by default.
		/// </summary>
		public static readonly Compare.General.Sys.AssemblyParameter
			UndefinedAssemblyHighlight = new Compare.General.Sys.AssemblyParameter(1,null,null);

		#endregion // Structures

		#region Enums, Flags

		/// <summary>
		/// When conflicting flags are passed together, AddSettings applies them in declaration
		/// order and the last one wins: WordWrapToken | WordWrapCharacter ends as character wrap,
		/// and SplitDualHorizontal | SplitFourWay ends as a four-way split.
		/// </summary>
		[Flags]
		public enum Settings : uint 
		{
			None = 0,
			ReadOnly = 1,
			AutoOutlining = 2,
			WordWrapToken = 4,
			WordWrapCharacter = 8,
			SplitDualHorizontal = 16,
			SplitDualVertical = 32,
			SplitFourWay = 64,
			IndicatorMarginOff = 128,
			Strings = 256,
			LineNummering = 512,
		}

		/// <summary>
		/// Assembly is an alias for AssemblyName, and both have the value 2.
		/// </summary>
		[Flags]
		public enum Parameters : uint 
		{
			None = 0,
			LineNumberMargin = 1,
			AssemblyName = 2,
			Assembly = AssemblyName,
			Background = 4,
		}

		/// <summary>
		/// In HighlightPositions this chooses the span indicator type; in HighlightLines only
		/// Modification changes the colour.
		/// </summary>
		public enum HighlightStyle : int 
		{
			Default = 0,
			Difference = 1,
			Search = 2,
			CurrentBlock = 3,
			Modification = 4,
		}

		#endregion // Enums, Flags

		public const SyntaxEditorAdv.Settings c_settingsDefault = SyntaxEditorAdv.Settings.None;
		/// <summary>
		/// Used as the assembly name and lookup key when no assembly is known.
		/// </summary>
		public const string UndefinedAsseblyName = "Quest.Compare.General.UI.SyntaxEditorAdv.Undefined_Assembly";

		private SyntaxEditorAdv.Settings m_nSettingsMask = SyntaxEditorAdv.Settings.None;
		/// <summary>
		/// Bits of the parameters applied so far: AddParameter sets them on success and
		/// RemoveParameter clears them. It is passed to SetLineNumberMargin on every text change.
		/// </summary>
		private SyntaxEditorAdv.Parameters m_nParameters = SyntaxEditorAdv.Parameters.None;
		/// <summary>
		/// Static and shared by all instances: it maps an assembly full name to its
		/// AssemblyParameter and is created on first use.
		/// </summary>
		private static Hashtable s_hashtblSyntaxHighlight = null;
		/// <summary>
		/// True only while OnEnableSyntaxHighlightChanged runs. It makes SetSyntaxLanguage apply
		/// the language even when highlighting is disabled, and it stops that call from overwriting
		/// m_syntaxLanguage, so switching to Plain keeps the remembered language.
		/// </summary>
		private bool m_syntaxHighlightChanging = false;
		/// <summary>
		/// Set through AddParameter(AssemblyName, true, ...). Null selects the undefined-assembly
		/// key.
		/// </summary>
		private AssemblyName m_asmblname = null;

		/// <summary>
		/// Static, so a single raise reaches every subscribed instance. It is always raised with a
		/// null sender.
		/// </summary>
		private static event EventHandler EnableSyntaxHighlightChanged = null;

		/// <summary>
		/// e must be an EventArgsAdv whose Tag is an AssemblyParameter, otherwise the casts throw.
		/// </summary>
		private void OnEnableSyntaxHighlightChanged(Object sender, System.EventArgs e) 
		{
			if (!base.IsDisposed)
			{
				Compare.General.Sys.AssemblyParameter prm = (Compare.General.Sys.AssemblyParameter)((Compare.General.SysInterfaces.EventArgsAdv)e).Tag;
				string sAsmblname = (m_asmblname == null) ? UndefinedAsseblyName : m_asmblname.FullName;
				string sLinkedAssembly = (prm.LinkedAssembly == null) ? UndefinedAsseblyName : prm.LinkedAssembly.FullName;
				// Instances bound to other assemblies ignore the event.
				if (sAsmblname == sLinkedAssembly)
				{
					m_syntaxHighlightChanging = true;
					try
					{
						// Rereads the stored entry for this instance's own key so the current
						// enable value decides.
						Hashtable hash = GetSyntaxHighlightCollection();
						if (hash.Contains(sAsmblname))
						{
							prm = (Compare.General.Sys.AssemblyParameter)hash[sAsmblname];
						}
						// When enabled, the remembered language is reapplied through the stream
						// overload with semantic parsing on and no stream. Otherwise the editor
						// falls back to Plain with outlining collapsed.
						if (prm.Parameter > 0) 
						{
							SetSyntaxLanguage(m_syntaxLanguage, true, null);
						} 
						else 
						{
							ResetSyntaxLanguage();
						}
					}
					finally
					{
						// Cleared in finally so an exception while loading a language cannot leave
						// later SetSyntaxLanguage calls in event mode.
						m_syntaxHighlightChanging = false;
					}
				}
			}
		}

		private static Hashtable GetSyntaxHighlightCollection() 
		{
			if (s_hashtblSyntaxHighlight == null) 
			{
				s_hashtblSyntaxHighlight = new Hashtable(16);
			}
			return s_hashtblSyntaxHighlight;
		}

		/// <summary>
		/// An assembly with no entry counts as enabled. For example, an unknown name returns true,
		/// and an entry with Parameter 0 returns false.
		/// </summary>
		public static bool GetEnableSyntaxHighlight(string sAssemblyFullName) 
		{
			Hashtable hash = GetSyntaxHighlightCollection();
			return (! hash.Contains(sAssemblyFullName)
				|| ((Compare.General.Sys.AssemblyParameter)hash[sAssemblyFullName]).Parameter > 0);
		}

		/// <summary>
		/// A null assembly is keyed by a name-only AssemblyName built from UndefinedAsseblyName.
		/// The call adds a new entry or updates the existing one, and it raises the event only when
		/// something changed, so calling twice with the same flag raises it once.
		/// </summary>
		public static void SetEnableSyntaxHighlight(Assembly assembly, bool bHighlightFlag) 
		{
			Hashtable hash = GetSyntaxHighlightCollection();
			AssemblyName asmblname = null;
			if (assembly == null) 
			{
				asmblname = new AssemblyName();
				asmblname.Name = UndefinedAsseblyName;
			} 
			else 
			{
				asmblname = assembly.GetName();
			}
			bool bSyntaxHighlightChanged = false;
			// The flag is stored as 1 or 0 and read back elsewhere with Parameter > 0.
			int nEnableSyntaxHighlight = bHighlightFlag ? 1 : 0;
			Compare.General.Sys.AssemblyParameter prmaddr = null;
			if (hash.Contains(asmblname.FullName))
			{
				prmaddr = (Compare.General.Sys.AssemblyParameter)hash[asmblname.FullName];
			}
			if (prmaddr == null)
			{
				prmaddr = new Compare.General.Sys.AssemblyParameter(nEnableSyntaxHighlight,assembly,null);
				hash.Add(asmblname.FullName, prmaddr);
				bSyntaxHighlightChanged = true;
			} 
			else if (prmaddr.Parameter != nEnableSyntaxHighlight)
			{
				prmaddr.Parameter = nEnableSyntaxHighlight;
				bSyntaxHighlightChanged = true;
			}
			if (bSyntaxHighlightChanged
				&& EnableSyntaxHighlightChanged != null) 
			{
				// The event carries the entry so each handler can compare its assembly with its
				// own.
				EnableSyntaxHighlightChanged(null,new Quest.Compare.General.SysInterfaces.EventArgsAdv(prmaddr));
			}
		}

		/// <summary>
		/// Gets or sets the Document being edited by the control.
		/// </summary>
		[Description("The Document being edited by the control.")]
		[Category("Data")]
		public new Document Document 
		{
			get 
			{
				// Reading the property has a side effect: the first read replaces a plain base
				// document with an SEDocumentAdv wrapping it. Highlight methods rely on this when
				// they cast Document to SEDocumentAdv.
				if (! (base.Document is SEDocumentAdv))
				{
					base.Document = new SEDocumentAdv(base.Document);
				}
				return base.Document;
			}
			set 
			{
				// Any assigned document that is not already an SEDocumentAdv is wrapped before it
				// is stored.
				if (value is SEDocumentAdv) 
				{
					base.Document = value;
				}
				else 
				{
					base.Document = new SEDocumentAdv(value);
				}
			}
		}

		/// <summary>
		/// Hides the base property. The getter reports only the recorded parameter bit, while the
		/// real margin also needs a non-empty document. Both setter paths pass bAssign false, so
		/// the width stays unchanged.
		/// </summary>
		public bool LineNumberMarginVisible 
		{
			get 
			{
				object oParamFirst = null;
				object oParamSecond = null;
				return (Parameters.LineNumberMargin
					== GetParameter(Parameters.LineNumberMargin, out oParamFirst, out oParamSecond)); 
			}
			set
			{
				if (value)
				{
					AddParameter(Parameters.LineNumberMargin, false, null, null);
				}
				else
				{
					// The current width is passed so the width check inside SetLineNumberMargin
					// compares the width with itself.
					RemoveParameter(Parameters.LineNumberMargin, false, this.LineNumberMarginWidth, null);
				}
			}
		}

		public SyntaxEditorAdv.Settings GetSettings() 
		{
			return m_nSettingsMask;
		}

		/// <summary>
		/// 0x7FFFFFFF ^ settings clears every flag not requested, and then the requested ones are
		/// applied. For example, settings = ReadOnly gives remove mask 0x7FFFFFFE: outlining goes
		/// to None, wrap and split go to None, and the indicator margin is shown. Then read-only is
		/// set.
		/// </summary>
		public SyntaxEditorAdv.Settings SetSettings(SyntaxEditorAdv.Settings settings) 
		{
			RemoveSettings((SyntaxEditorAdv.Settings)0x7FFFFFFF ^ settings);
			AddSettings(settings);
			return m_nSettingsMask;
		}


		/// <summary>
		/// Each flag is applied through a setter that reads the property back. &amp;= does not
		/// short-circuit, so a failed flag still lets the rest be applied, and the result is false
		/// if any readback differed.
		/// </summary>
		public bool AddSettings(SyntaxEditorAdv.Settings settings) 
		{
			bool bSetResult = true;
			if (SyntaxEditorAdv.Settings.ReadOnly
				== (settings & SyntaxEditorAdv.Settings.ReadOnly)) 
			{
				bSetResult &= SetReadOnly(true);
			}
			if (SyntaxEditorAdv.Settings.AutoOutlining
				== (settings & SyntaxEditorAdv.Settings.AutoOutlining)) 
			{
				bSetResult &= SetOutlining(OutliningMode.Automatic);
			}
			if (SyntaxEditorAdv.Settings.WordWrapToken
				== (settings & SyntaxEditorAdv.Settings.WordWrapToken)) 
			{
				bSetResult &= SetWordWrap(ActiproSoftware.SyntaxEditor.WordWrapType.Token);
			}
			if (SyntaxEditorAdv.Settings.WordWrapCharacter
				== (settings & SyntaxEditorAdv.Settings.WordWrapCharacter)) 
			{
				bSetResult &= SetWordWrap(ActiproSoftware.SyntaxEditor.WordWrapType.Character);
			}
			if (SyntaxEditorAdv.Settings.SplitDualHorizontal
				== (settings & SyntaxEditorAdv.Settings.SplitDualHorizontal)) 
			{
				bSetResult &= SetSplitType(SyntaxEditorAdv.Settings.SplitDualHorizontal);
			}
			if (SyntaxEditorAdv.Settings.SplitDualVertical
				== (settings & SyntaxEditorAdv.Settings.SplitDualVertical)) 
			{
				bSetResult &= SetSplitType(SyntaxEditorAdv.Settings.SplitDualVertical);
			}
			if (SyntaxEditorAdv.Settings.SplitFourWay
				== (settings & SyntaxEditorAdv.Settings.SplitFourWay)) 
			{
				bSetResult &= SetSplitType(SyntaxEditorAdv.Settings.SplitFourWay);
			}
			if (SyntaxEditorAdv.Settings.IndicatorMarginOff
				== (settings & SyntaxEditorAdv.Settings.IndicatorMarginOff)) 
			{
				bSetResult &= SetIndicatorMargin(false);
			}
			return bSetResult;
		}

		public bool RemoveSettings(SyntaxEditorAdv.Settings settings) 
		{
			bool bSetResult = true;
			if (SyntaxEditorAdv.Settings.ReadOnly 
				== (settings & SyntaxEditorAdv.Settings.ReadOnly)) 
			{
				bSetResult &= SetReadOnly(false);
			}
			if (SyntaxEditorAdv.Settings.AutoOutlining
				== (settings & SyntaxEditorAdv.Settings.AutoOutlining)) 
			{
				bSetResult &= SetOutlining(OutliningMode.None);
			}
			// Either word-wrap flag resets wrapping to None, and likewise any split flag resets
			// the split.
			if (0 != (settings 
					& (SyntaxEditorAdv.Settings.WordWrapToken 
						| SyntaxEditorAdv.Settings.WordWrapCharacter))) 
			{
				bSetResult &= SetWordWrap(ActiproSoftware.SyntaxEditor.WordWrapType.None);
			}
			if (0 != (settings 
					& (SyntaxEditorAdv.Settings.SplitDualHorizontal 
						| SyntaxEditorAdv.Settings.SplitDualVertical 
						| SyntaxEditorAdv.Settings.SplitFourWay))) 
			{
				bSetResult &= SetSplitType(SyntaxEditorAdv.Settings.None);
			}
			if (SyntaxEditorAdv.Settings.IndicatorMarginOff
				== (settings & SyntaxEditorAdv.Settings.IndicatorMarginOff)) 
			{
				// Removing IndicatorMarginOff makes the indicator margin visible again.
				bSetResult &= SetIndicatorMargin(true);
			}
			return bSetResult;
		}

		/// <summary>
		/// Handles one parameter per call. LineNumberMargin is checked first, so a value with both
		/// bits only sets the margin. On success the whole argument is ORed into m_nParameters.
		/// </summary>
		public bool AddParameter(SyntaxEditorAdv.Parameters parameter, bool bAssign, Object oParamFirst, Object oParamSecond) 
		{
			bool bSetResult = false;
			if (SyntaxEditorAdv.Parameters.LineNumberMargin
				== (parameter & SyntaxEditorAdv.Parameters.LineNumberMargin)) 
			{
				// oParamFirst is a boxed int width. Null keeps the current width.
				int nWidth = (oParamFirst == null ? this.LineNumberMarginWidth : (int)oParamFirst);
				bSetResult = SetLineNumberMargin(parameter, bAssign, nWidth);
			} 
			else if (SyntaxEditorAdv.Parameters.AssemblyName
				== (parameter & SyntaxEditorAdv.Parameters.AssemblyName)) 
			{
				AssemblyName asmblname = null;
				// A null name becomes a name-only placeholder, so m_asmblname is not left null.
				if (oParamFirst == null) 
				{
					asmblname = new AssemblyName();
					asmblname.Name = UndefinedAsseblyName;
				} 
				else 
				{
					asmblname = (AssemblyName)oParamFirst;
				}
				bSetResult = SetAssemblyName(parameter, bAssign, asmblname);
			}
			if (bSetResult) 
			{
				m_nParameters = (SyntaxEditorAdv.Parameters)(m_nParameters | parameter);
			}
			return bSetResult;
		}

		/// <summary>
		/// Returns the requested bit only when it is recorded in m_nParameters, otherwise None.
		/// oParamFirst still receives the current width or assembly name either way, and
		/// oParamSecond is always null.
		/// </summary>
		public SyntaxEditorAdv.Parameters GetParameter(SyntaxEditorAdv.Parameters parameter, out Object oParamFirst, out Object oParamSecond) 
		{
			oParamFirst = null;
			oParamSecond = null;
			SyntaxEditorAdv.Parameters parameter_out = SyntaxEditorAdv.Parameters.None;
			if (SyntaxEditorAdv.Parameters.LineNumberMargin
				== (parameter & SyntaxEditorAdv.Parameters.LineNumberMargin)) 
			{
				if (SyntaxEditorAdv.Parameters.LineNumberMargin
					== (m_nParameters & SyntaxEditorAdv.Parameters.LineNumberMargin)) 
				{
					parameter_out = SyntaxEditorAdv.Parameters.LineNumberMargin;
				}
				oParamFirst = this.LineNumberMarginWidth;
			} 
			else if (SyntaxEditorAdv.Parameters.AssemblyName
				== (parameter & SyntaxEditorAdv.Parameters.AssemblyName)) 
			{
				if (SyntaxEditorAdv.Parameters.AssemblyName
					== (m_nParameters & SyntaxEditorAdv.Parameters.AssemblyName)) 
				{
					parameter_out = SyntaxEditorAdv.Parameters.AssemblyName;
				}
				oParamFirst = m_asmblname;
			}
			return parameter_out;
		}

		/// <summary>
		/// For the margin, oParamFirst must be a boxed int, because unboxing null throws. Passing
		/// None to the setter hides the margin, and the bit is cleared only when the setter reports
		/// success.
		/// </summary>
		public bool RemoveParameter(SyntaxEditorAdv.Parameters parameter, bool bAssign, Object oParamFirst, Object oParamSecond) 
		{
			bool bSetResult = false;
			if (SyntaxEditorAdv.Parameters.LineNumberMargin
				== (parameter & SyntaxEditorAdv.Parameters.LineNumberMargin)) 
			{
				bSetResult = SetLineNumberMargin(SyntaxEditorAdv.Parameters.None, bAssign, (int)oParamFirst);
				if (bSetResult) 
				{
					m_nParameters = (SyntaxEditorAdv.Parameters)(m_nParameters & ~SyntaxEditorAdv.Parameters.LineNumberMargin);
				}
			} 
			else if (SyntaxEditorAdv.Parameters.AssemblyName
				== (parameter & SyntaxEditorAdv.Parameters.AssemblyName)) 
			{
				bSetResult = SetAssemblyName(SyntaxEditorAdv.Parameters.None, bAssign, (AssemblyName)oParamFirst);
				if (bSetResult) 
				{
					m_nParameters = (SyntaxEditorAdv.Parameters)(m_nParameters & ~SyntaxEditorAdv.Parameters.AssemblyName);
				}
			}
			return bSetResult;
		}

		/// <summary>
		/// A single static SyntaxLanguages instance, created on first use and shared by every
		/// editor.
		/// </summary>
		public static SyntaxLanguages GetSyntaxLanguages() 
		{
			if (s_synlanguages == null) 
			{
				s_synlanguages = new SyntaxLanguages();
			}
			return s_synlanguages;
		}

		#endregion // Public Type, Const

	#region Public Fields

		#endregion // Public Fields

	#region Protected and Private Fields

		private static SyntaxLanguages s_synlanguages = null;
		/// <summary>
		/// The four default highlight colours swap the system window colours: Window text on a
		/// WindowText background.
		/// </summary>
		private Color m_colorHighlightForeground = SystemColors.Window;
		private Color m_colorHighlightBackground = SystemColors.WindowText;
		private Color m_colorHighlightModificationText = SystemColors.Window;
		private Color m_colorHighlightModificationBack = SystemColors.WindowText;
		/// <summary>
		/// The last language requested outside event handling. It is reapplied when highlighting
		/// for this assembly is re-enabled.
		/// </summary>
		private SyntaxLanguages.Language m_syntaxLanguage = SyntaxLanguages.Language.Plain;

		#endregion // Protected and Private Fields

	#region Constructors or Factories

	public SyntaxEditorAdv() : base()
		{
			InitializeComponent();

			InitializeComponentOwn();
		}

		#endregion // Constructors or Factories

	#region Public Methods

		/// <summary>
		/// Applies the language only when this assembly's highlighting is enabled (with no entry it
		/// counts as enabled) or during event handling. Outside the event it always records the
		/// language. For example, with highlighting disabled, SetSyntaxLanguage(X) leaves the
		/// document unchanged but stores X, so a later enable applies X.
		/// </summary>
		public void SetSyntaxLanguage(SyntaxLanguages.Language language, bool bSemanticParsing) 
		{
			Hashtable hash = GetSyntaxHighlightCollection();
			string sAsmblname = (m_asmblname == null) ? UndefinedAsseblyName : m_asmblname.FullName;
			Compare.General.Sys.AssemblyParameter prm = UndefinedAssemblyHighlight;
			if (hash.Contains(sAsmblname))
			{
				prm = (Compare.General.Sys.AssemblyParameter)hash[sAsmblname];
			}
			if (m_syntaxHighlightChanging || prm.Parameter > 0) 
			{
				SyntaxLanguage syntaxLanguage = GetSyntaxLanguages().GetLanguage(language, bSemanticParsing);
				// Applying a language also turns outlining to Automatic.
				this.Document.Outlining.Mode = ActiproSoftware.SyntaxEditor.OutliningMode.Automatic;
				this.Document.Language = syntaxLanguage;
			}
			if (!m_syntaxHighlightChanging) 
			{
				m_syntaxLanguage = language;
			}
		}

		public void SetSyntaxLanguage(SyntaxLanguages.Language language) 
		{
			SetSyntaxLanguage(language,false);
		}

		public void SetSyntaxLanguage(SyntaxLanguages.Language language, bool bSemanticParsing, System.IO.Stream ToadLanguageStream) 
		{
			Hashtable hash = GetSyntaxHighlightCollection();
			string sAsmblname = (m_asmblname == null) ? UndefinedAsseblyName : m_asmblname.FullName;
			Compare.General.Sys.AssemblyParameter prm = UndefinedAssemblyHighlight;
			if (hash.Contains(sAsmblname))
			{
				prm = (Compare.General.Sys.AssemblyParameter)hash[sAsmblname];
			}
			SyntaxLanguage syntaxLanguage = null;
			// With a stream, the language is fetched even when highlighting is disabled. In that
			// case the result is not applied.
			if (ToadLanguageStream != null) 
			{
				syntaxLanguage = GetSyntaxLanguages().GetLanguage(language, bSemanticParsing, ToadLanguageStream);
			}
			if (m_syntaxHighlightChanging || prm.Parameter > 0) 
			{
				if (syntaxLanguage == null) 
				{
					// Reached when there is no stream, so the language is fetched with a null
					// stream.
					syntaxLanguage = GetSyntaxLanguages().GetLanguage(language, bSemanticParsing, ToadLanguageStream);
				}
				this.Document.Outlining.Mode = ActiproSoftware.SyntaxEditor.OutliningMode.Automatic;
				this.Document.Language = syntaxLanguage;
			}
			if (!m_syntaxHighlightChanging) 
			{
				m_syntaxLanguage = language;
			}
		}

		public void SetSyntaxLanguage(SyntaxLanguages.Language language, System.IO.Stream ToadLanguageStream) 
		{
			SetSyntaxLanguage(language, false, ToadLanguageStream);
		}

		/// <summary>
		/// Collapses and switches off outlining, then selects Plain. If Plain is applied,
		/// SetSyntaxLanguage sets outlining back to Automatic. Outside event handling this also
		/// stores Plain as the remembered language.
		/// </summary>
		public void ResetSyntaxLanguage() 
		{
			this.Document.Outlining.RootNode.CollapseDescendants();
			this.Document.Outlining.Mode = ActiproSoftware.SyntaxEditor.OutliningMode.None;
			SetSyntaxLanguage(SyntaxLanguages.Language.Plain,null);
		}

		public Color HighlightForeColor 
		{
			get 
			{
				return m_colorHighlightForeground;
			}
			set 
			{
				m_colorHighlightForeground = value;
			}
		}

		public Color HighlightBackColor 
		{
			get 
			{
				return m_colorHighlightBackground;
			}
			set 
			{
				m_colorHighlightBackground = value;
			}
		}

		public Color HighlightModificationForeColor 
		{
			get 
			{
				return m_colorHighlightModificationText;
			}
			set 
			{
				m_colorHighlightModificationText = value;
			}
		}

		public Color HighlightModificationBackColor 
		{
			get 
			{
				return m_colorHighlightModificationBack;
			}
			set 
			{
				m_colorHighlightModificationBack = value;
			}
		}

		public void HighlightPositions(int nStart, int nStop) 
		{
			HighlightPositions(nStart, nStop, HighlightStyle.Default);
		}

		/// <summary>
		/// The range is clamped to the text: with Text.Length 10, (-3, 20) becomes (0, 9). Empty
		/// text gives nStop = -1, so nothing is highlighted. nStart.ToString() is passed as the
		/// indicator's first argument for the Default and Modification styles.
		/// </summary>
		public void HighlightPositions(int nStart, int nStop, HighlightStyle highlightstyle) 
		{
			if (nStop >= this.Text.Length) 
			{
				nStop = this.Text.Length - 1;
			}
			if (nStart < 0) 
			{
				nStart = 0;
			}
			if (nStart > nStop) 
			{
				return;
			}

			SpanIndicator spanindicatorNew = null;
			if (highlightstyle == HighlightStyle.Search) 
			{
				spanindicatorNew = new ActiproSoftware.SyntaxEditor.CompilerErrorSpanIndicator();
			} 
			else if (highlightstyle == HighlightStyle.CurrentBlock) 
			{
				spanindicatorNew = new SpanIndicatorAdv("CurrentBlock", SpanIndicatorAdv.Settings.MarksAdornments, Color.Black, Color.LightSkyBlue);
			} 
			else if (highlightstyle == HighlightStyle.Modification) 
			{
				spanindicatorNew = new ActiproSoftware.SyntaxEditor.BreakpointSpanIndicator(nStart.ToString(), HighlightModificationForeColor, HighlightModificationBackColor);
			} 
			else 
			{
				// Default and Difference both use the normal highlight colours.
				spanindicatorNew = new ActiproSoftware.SyntaxEditor.BreakpointSpanIndicator(nStart.ToString(), HighlightForeColor, HighlightBackColor);
			}
			((SEDocumentAdv)Document).AddSpanIndicator(spanindicatorNew, new ActiproSoftware.SyntaxEditor.TextRange(nStart, nStop));
		}

		/// <summary>
		/// Does nothing on empty text, because HighlightPositions returns once the clamped end is
		/// -1.
		/// </summary>
		public void HighlightAll()
		{
			HighlightPositions(0,Text.Length-1);
		}

		public void ClearAllHighlights()
		{
			((SEDocumentAdv)Document).ClearAllSpanIdicators();
		}

		public void HighlightLines(int nOffsetStart, int nOffsetStop, bool bFullLinesOnly)
		{
			HighlightLines(nOffsetStart,nOffsetStop,bFullLinesOnly,HighlightStyle.Default);
		}

		/// <summary>
		/// Only a background colour is passed, so Search and CurrentBlock look the same as Default
		/// here.
		/// </summary>
		public void HighlightLines(int nOffsetStart, int nOffsetStop, bool bFullLinesOnly, HighlightStyle highlightstyle)
		{
			Color colorback = HighlightBackColor;
			if (highlightstyle == HighlightStyle.Modification) 
			{
				colorback = HighlightModificationBackColor;
			}
			SEDocumentAdv.HighlightLines(Document, nOffsetStart, nOffsetStop, colorback, bFullLinesOnly);
		}

		public void HighlightAllLines() 
		{
			HighlightAllLines(HighlightStyle.Default);
		}

		public void HighlightAllLines(HighlightStyle highlightstyle) 
		{
			Color colorback = HighlightBackColor;
			if (highlightstyle == HighlightStyle.Modification) 
			{
				colorback = HighlightModificationBackColor;
			}
			SEDocumentAdv.HighlightAllLines(Document, colorback);
		}

		public void ClearAllHighlightLines() 
		{
			SEDocumentAdv.ClearAllHighlightLines(Document);
		}

		public int ScrollCaretLine(int nLineShift) 
		{
			DisplayLineCollection line_coll = this.SelectedView.DisplayLines;
			int nLineIndex = line_coll.IndexOf(this.Caret.Offset) + nLineShift;
			if (nLineIndex < 0) 
			{
				nLineIndex = 0;
			} 
			else if (nLineIndex >= line_coll.Count) 
			{
				nLineIndex = line_coll.Count - 1;
			}
			DisplayLine disp_line = line_coll[nLineIndex];
			return SEDocumentAdv.ShiftOffsetInLine(Document, disp_line.StartOffset, this.Caret.DocumentPosition.Character);
		}

		/// <summary>
		/// nDisplayLineIndex must be a valid index. The result stays between the line's start and
		/// its last character.
		/// </summary>
		public int ShiftOffsetInDisplayLine(int nDisplayLineIndex, int nShift) 
		{
			DisplayLine disp_line = this.SelectedView.DisplayLines[nDisplayLineIndex];
			return ShiftOffsetInBlock(disp_line.StartOffset, disp_line.EndOffset-1, nShift);
		}

		public static int ShiftOffsetInCurLine(EditorView edview, int nShift) 
		{
			DocumentLine doc_line = edview.CurrentDocumentLine;
			int offsetCaret = edview.SyntaxEditor.Caret.Offset;
			return ShiftOffsetInBlock(doc_line.StartOffset, doc_line.EndOffset-1, nShift);
		}

		/// <summary>
		/// Clamps start+shift into the range from nOffsetStart to nOffsetEnd. For example, with
		/// start 10 and end 15, a shift of 8 gives 15, -2 gives 10 and 3 gives 13.
		/// </summary>
		public static int ShiftOffsetInBlock(int nOffsetStart, int nOffsetEnd, int nShift) 
		{
			if (nOffsetEnd < (nOffsetStart + nShift)) 
			{
				return nOffsetEnd;
			}
			if (nOffsetStart > (nOffsetStart + nShift)) 
			{
				return nOffsetStart;
			}
			return (nOffsetStart + nShift);
		}

		public virtual int GetCaret() 
		{
			return Caret.Offset;
		}

		public virtual void ResetCaret()
		{
			SetCaret(0);
		}

		/// <summary>
		/// Clamps the offset into the range from 0 to Length-1, and an empty document gives 0. For
		/// example, with length 5 a request of 9 sets 4. Returns the caret offset read back from
		/// the control.
		/// </summary>
		public virtual int SetCaret(int nCaretOffset) 
		{
			if (nCaretOffset < 0) 
			{
				nCaretOffset = 0;
			}
			else if (nCaretOffset >= Document.Length) 
			{
				nCaretOffset = Document.Length - 1;
				if (nCaretOffset < 0) 
				{
					nCaretOffset = 0;
				}
			}
			Caret.Offset = nCaretOffset;
			return GetCaret();
		}

		/// <summary>
		/// Preprocesses keyboard or input messages within the message loop before they
		/// are dispatched.
		/// </summary>
		/// <param name="msg">
		/// The message to be dispatched. You cannot modify this message.
		/// </param>
		/// <returns>
		/// true to filter the message and stop it from being dispatched; false to allow
		/// the message to continue to the next stage of processing.
		/// </returns>
		/// <remarks>
		/// Message Pump: Peek > PreTrans
		/// </remarks>
		public override bool PreProcessMessage(ref Message msg) 
		{
			// Exceptions are shown in a message box and swallowed. False is then returned, so the
			// message is not filtered.
			try
			{

				bool bRetValue = base.PreProcessMessage(ref msg);
				return bRetValue;
		
			}
			catch (System.Exception e)
			{
				MessageBox.Show("An error in Quest.Compare.General.UI.SyntaxEditorAdv.PreProcessMessage:\r\n"+e.Message,"Error",MessageBoxButtons.OK,MessageBoxIcon.Hand);
			}
			return false;
		}

		public virtual void BeginInit() 
		{
		}

		public virtual void EndInit() 
		{
		}

		#endregion // Public Methods

	#region Protected and Private Methods

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			Visible = false;
			// Unsubscribing is needed because the static event would otherwise keep calling this
			// instance. The new delegate matches the subscribed one by method and target.
			EnableSyntaxHighlightChanged -= new EventHandler(OnEnableSyntaxHighlightChanged);
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Initializes any new handles needed by the control.
		/// </summary>
		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			// Subscribing here means an instance reacts to highlight changes only after its
			// control has been created.
			EnableSyntaxHighlightChanged += new EventHandler(OnEnableSyntaxHighlightChanged);
		}

		/// <summary>
		/// Handles Windows messages.
		/// </summary>
		/// <param name="m">
		/// A Windows Message.
		/// </param>
		protected override void WndProc(ref Message m)
		{
			try
			{
				
				// Exceptions from message handling are reported in a message box and not rethrown.
				base.WndProc(ref m);
	
			}
			catch (System.Exception e)
			{
				MessageBox.Show("An error in Quest.Compare.General.UI.SyntaxEditorAdv.WndProc:\r\n"+e.Message,"Error",MessageBoxButtons.OK,MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// Raises the DocumentTextChanged event.
		/// </summary>
		/// <param name="e">A DocumentModificationEventArgs that contains the event data.</param>
		protected override void OnDocumentTextChanged(ActiproSoftware.SyntaxEditor.DocumentModificationEventArgs e) 
		{
			// Re-evaluates margin visibility on every text change, because the margin is shown
			// only when the document is non-empty. Width 0 with bAssign false leaves the width
			// unchanged, and the result is ignored.
			SetLineNumberMargin(m_nParameters, false, 0);
			base.OnDocumentTextChanged(e);
		}

		protected virtual bool SetLineNumberMargin(Parameters parameter, bool bAssign, int nWidth) 
		{
			// Visible only when a document exists, has text, and the passed parameter contains
			// LineNumberMargin.
			bool bVisible = (Document != null)
				&& (Document.Length > 0)
				&& (SyntaxEditorAdv.Parameters.LineNumberMargin
					== (parameter & SyntaxEditorAdv.Parameters.LineNumberMargin));
			base.LineNumberMarginVisible = bVisible;
			if (bAssign) 
			{
				LineNumberMarginWidth = nWidth;
			}
			// True when the visibility and width read back match the requested values.
			return ((base.LineNumberMarginVisible == bVisible)
				&& (LineNumberMarginWidth == nWidth));
		}

		/// <summary>
		/// Always succeeds. The name is stored only when bAssign is true, and changing it does not
		/// reapply the current language.
		/// </summary>
		protected virtual bool SetAssemblyName(Parameters parameter, bool bAssign, AssemblyName asmblname) 
		{
			if (bAssign) 
			{
				m_asmblname = asmblname;
			}
			return true;
		}

		private void InitializeComponent() 
		{
			components = new System.ComponentModel.Container();
		}

		private IContainer components = null;

		private void InitializeComponentOwn() {}

		/// <summary>
		/// Writes the property and reports whether reading it back gives the requested value.
		/// </summary>
		private bool SetReadOnly(bool bReadOnly) 
		{
			Object property_value = null;
			Document.ReadOnly = bReadOnly;
			property_value = Document.ReadOnly ;
			return (property_value != null) 
				&& ((bool)property_value == bReadOnly);
		}

		private bool SetOutlining(OutliningMode outliningmode) 
		{
			Object property_value = null;
			Document.Outlining.Mode = outliningmode;
			property_value = Document.Outlining.Mode;
			return (property_value != null)
				&& ((OutliningMode)property_value == outliningmode);
		}

		private bool SetWordWrap(ActiproSoftware.SyntaxEditor.WordWrapType wordwraptype) 
		{
			WordWrap = wordwraptype;
			return (wordwraptype == WordWrap);
		}

		/// <summary>
		/// Uses the first matching bit in the order horizontal, vertical, four-way. With no split
		/// bit the value stays 0 of SyntaxEditorSplitType.
		/// </summary>
		private bool SetSplitType(SyntaxEditorAdv.Settings settings) 
		{
			SyntaxEditorSplitType se_split_type = 0;
			if (0 != (settings & SyntaxEditorAdv.Settings.SplitDualHorizontal)) 
			{
				se_split_type = SyntaxEditorSplitType.DualHorizontal;
			} 
			else if (0 != (settings & SyntaxEditorAdv.Settings.SplitDualVertical)) 
			{
				se_split_type = SyntaxEditorSplitType.DualVertical;
			} 
			else if (0 != (settings & SyntaxEditorAdv.Settings.SplitFourWay)) 
			{
				se_split_type = SyntaxEditorSplitType.FourWay;
			}
			SplitType = se_split_type;
			return (SplitType == se_split_type);
		}

		private bool SetIndicatorMargin(bool bIndicatorMarginVisible) 
		{
			IndicatorMarginVisible = bIndicatorMarginVisible;
			return (IndicatorMarginVisible == bIndicatorMarginVisible);
		}

		#endregion // Protected and Private Methods
}
}
