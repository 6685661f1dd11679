/*
 * Shows two SyntaxEditorAdv editors side by side, each inside a SyntaxEditorWHeader, and keeps
 * them working as one comparison view. Most setters and actions are sent to both editors, and the
 * paired SE settings methods throw when the two editors disagree. Compare runs
 * TextsComparerByTokens over both token streams and highlights the text between matched tokens.
 * HighlightBlocks paints the blocks supplied by ICNSComparedDocs. After OnLoad, text edits mark
 * the comparer's dictionaries as stale, selection changes move the other editor's caret to the
 * matching place, and idle passes sync scrolling through the shared first-visible fields and
 * States flags. Comparison-based caret mapping only works after Compare has filled the
 * coincident-position arrays.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

using ActiproSoftware.SyntaxEditor;

using Quest.Compare.General.UI;
using i_ICNSComparedDocs = Quest.Compare.General.SysInterfaces.ICNSComparedDocs;
using i_ICNSDocument = Quest.Compare.General.SysInterfaces.ICNSDocument;
using i_ICNSComparedBlocks = Quest.Compare.General.SysInterfaces.ICNSOffsetBlocks;
using i_ICNSSortedListAdv = Quest.Compare.General.SysInterfaces.ISortedListAdv;
using i_ICNSOffsetBlock = Quest.Compare.General.SysInterfaces.ICNSOffsetBlock;
using i_ICNSOffsetBlock_States = Quest.Compare.General.SysInterfaces.ICNSOffsetBlock_States;

namespace Quest.Compare.General.UI
{
	/// <summary>
	/// Summary description for CompareSyntaxEditor.
	/// </summary>
	public class CompareSyntaxEditor : Quest.Compare.General.UI.UserControlStyled, System.ComponentModel.ISupportInitialize
	{
		/// <summary>
		/// Control-level option flags. AddSettings and RemoveSettings act only on the
		/// HighlightByLines bit. When that bit is set, the highlight helpers mark whole lines
		/// instead of character ranges.
		/// </summary>
		[Flags]
        public enum Settings : uint
		{
			None = 0,
			HighlightByLines = 0x1,
			NEED_HIGHLIGHT_BLOCKS = 0x2
		}
		/// <summary>
		/// Starts as None, so highlighting works on character positions until HighlightByLines is
		/// added.
		/// </summary>
		public static readonly Settings c_settingsDefault = Settings.None;

		/// <summary>
		/// Option flags for the pair of editors. LineNumberScrolling switches caret and scroll
		/// syncing from comparison-based mapping to line-for-line mapping. AssemblyName is
		/// forwarded to both inner editors.
		/// </summary>
		[Flags]
        public enum Parameters : uint
		{
			None = 0,
			LineNumberScrolling = 0x1,
			AssemblyName = 0x2,
			ShowEOLs = 0x4
		}

		/// <summary>
		/// Runtime flags. The two DictionaryNotAccorded bits are set by OnDocument_TextChanged and
		/// cleared once Compare or Mark refreshes that side's dictionary. The two
		/// CaretPositionChanging bits are set by SynchronizeViews when moving a caret scrolled a
		/// view, and ScrollCaretLine clears them on its next pass.
		/// </summary>
		[Flags]
        public enum States : uint
		{
			None = 0,
			DictionaryNotAccordedFirst = 0x1,
			DictionaryNotAccordedSecond = 0x2,
			CaretPositionChangingFirst = 0x4,
			CaretPositionChangingSecond = 0x8
		}

		/// <summary>
		/// Comparison data model read by HighlightBlocks. It is built in EndInit and passed to both
		/// documents through the ComparedDocs setter.
		/// </summary>
		private i_ICNSComparedDocs m_icompareddocs;
		/// <summary>
		/// Created on the first Compare or Mark and reused afterwards. Later calls refresh only the
		/// dictionary sides that the States flags mark as edited.
		/// </summary>
		private TextsComparerByTokens m_textscomparer;

		/// <summary>
		/// InitializeComponent must run first, because MyInitiallizeComponent configures the
		/// editors inside the header controls that it creates.
		/// </summary>
		public CompareSyntaxEditor()
		{
			InitializeComponent();
			MyInitiallizeComponent();
		}

		[System.ComponentModel.Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public i_ICNSComparedDocs ComparedDocs
		{
			get {return m_icompareddocs;}
			// Keeps the field and both documents pointing to the same object. The casts throw
			// InvalidCastException if either document is not an SEDocumentAdv.
			set 
			{
				m_icompareddocs = value;
				((SEDocumentAdv)SyntaxEditor1.Document).ComparedDocs = value;
				((SEDocumentAdv)SyntaxEditor2.Document).ComparedDocs = value;
			}
		}

		#region Designer generated code
		private System.ComponentModel.IContainer components;
		private BorderedPanel pnlBordered;
		private System.Windows.Forms.Panel panelMainScript;

        /// <summary>
        /// Bar manager, passed on to both header panels by the Manager property.
        /// </summary>
        private DevExpress.XtraBars.BarManager manager;

		private Settings m_nSettingsMask = c_settingsDefault;
		private Parameters m_nParameters;
		private States m_nStates;

		/// <summary>
		/// Last recorded first visible display line and horizontal scroll of the left editor.
		/// OnDocument_TextChanged and ScrollCaretLine write these values, and the idle handler
		/// compares them with the live view to detect scrolling.
		/// </summary>
		private int m_nFirstVisibleLine1;
		private int m_nFirstVisibleX1;
		/// <summary>
		/// Same pair of values as above, for the right editor.
		/// </summary>
		private int m_nFirstVisibleLine2;
		private int m_nFirstVisibleX2;
		/// <summary>
		/// Result of the last Compare: indices of matched tokens in the first and second token
		/// sequences. The code reads both arrays over the same index range, so entry i of each
		/// array forms one match. Both are null until Compare succeeds, and caret mapping by
		/// comparison returns -1 while they are null.
		/// </summary>
		private int[] m_anCoincidentPos1;
		private int[] m_anCoincidentPos2;
		/// <summary>
		/// Right-hand pane. It docks to fill the space left by the left pane and the splitter.
		/// </summary>
		private SyntaxEditorWHeader syntaxEditorWHeader2;
		private System.Windows.Forms.Splitter splitter1;
		/// <summary>
		/// Left-hand pane. It is docked left, and its width is set to half the control on every
		/// resize.
		/// </summary>
		private SyntaxEditorWHeader syntaxEditorWHeader1;

		public States CurStates
		{
			get{return m_nStates;}
		}


		// number of outstanding calls to clear indicated blocks while
		// highlighting by blocks
		private int m_nClearIndicatedBlocksCalls = 0;
		#endregion

		public Settings GetSettings()
		{
			return m_nSettingsMask;
		}

		/// <summary>
		/// Clears every bit not in the mask, then adds the bits in the mask. For example, passing
		/// None makes RemoveSettings(~None) clear HighlightByLines while AddSettings(None) does
		/// nothing, so the result is None. Passing HighlightByLines leaves the remove step with
		/// nothing to clear and then sets the bit.
		/// </summary>
		public Settings SetSettings(Settings nSettingsMask)
		{
			RemoveSettings( ~ nSettingsMask);
			AddSettings(nSettingsMask);

			return m_nSettingsMask;
		}

		/// <summary>
		/// Returns true when each handled bit it set is now present. It also returns true when the
		/// mask contains no handled bit, in which case nothing changes.
		/// </summary>
		public bool AddSettings(Settings nSettingsMask)
		{
			bool b = true;

			if ((nSettingsMask & Settings.HighlightByLines) != 0)
			{
				m_nSettingsMask |= Settings.HighlightByLines;
				b &= (0 != (int)(m_nSettingsMask & Settings.HighlightByLines));
			}

			return b;
		}

		/// <summary>
		/// Mirror of AddSettings: clears HighlightByLines when it is in the mask and reports
		/// whether the bit is now absent. Other bits are ignored and still give true.
		/// </summary>
		public bool RemoveSettings(Settings nSettingsMask)
		{
			bool b = true;

			if ((nSettingsMask & Settings.HighlightByLines) != 0)
			{
				m_nSettingsMask &= ~Settings.HighlightByLines;
				b &= (0 == (int)(m_nSettingsMask & Settings.HighlightByLines));
			}

			return b;
		}

		/// <summary>
		/// Both editors must hold identical settings. A mismatch throws ApplicationException, so
		/// change editor settings only through the paired SE methods below.
		/// </summary>
		public SyntaxEditorAdv.Settings GetSettingsSE()
		{
			SyntaxEditorAdv.Settings nSettings1 = SyntaxEditor1.GetSettings();
			if (nSettings1 != SyntaxEditor2.GetSettings())
				throw new System.ApplicationException("Quest.Compare.General.UI.SyntaxEditorAdv.GetSettingsSE: Illegal using of settings.");

			return nSettings1;
		}

		/// <summary>
		/// Both editors are changed before the results are compared. When the exception is thrown,
		/// the change has already been applied to both.
		/// </summary>
		public SyntaxEditorAdv.Settings SetSettingsSE(SyntaxEditorAdv.Settings nSettingsMask)
		{
			SyntaxEditorAdv.Settings nSettings1 = SyntaxEditor1.SetSettings(nSettingsMask);
			if (nSettings1 != SyntaxEditor2.SetSettings(nSettingsMask))
				throw new System.ApplicationException("Quest.Compare.General.UI.SyntaxEditorAdv.SetSettingsSE: Illegal using of settings.");

			return nSettings1;
		}

		/// <summary>
		/// Adds the mask to both editors. It throws if they report different outcomes and otherwise
		/// returns the common result.
		/// </summary>
		public bool AddSettingsSE(SyntaxEditorAdv.Settings nSettingsMask)
		{
			bool b1 = SyntaxEditor1.AddSettings(nSettingsMask);
			if (b1 != SyntaxEditor2.AddSettings(nSettingsMask))
				throw new System.ApplicationException("Quest.Compare.General.UI.SyntaxEditorAdv.AddSettingsSE: Illegal using of settings.");

			return b1;
		}

		/// <summary>
		/// Removes the mask from both editors, with the same agreement check as AddSettingsSE.
		/// </summary>
		public bool RemoveSettingsSE(SyntaxEditorAdv.Settings nSettingsMask)
		{
			bool b1 = SyntaxEditor1.RemoveSettings(nSettingsMask);
			if (b1 != SyntaxEditor2.RemoveSettings(nSettingsMask))
				throw new System.ApplicationException("Quest.Compare.General.UI.SyntaxEditorAdv.RemoveSettingsSE: Illegal using of settings.");

			return b1;
		}

		/// <summary>
		/// Tests LineNumberScrolling first, then AssemblyName, so only the first matching flag is
		/// acted on. On success the whole mask passed in is ORed into m_nParameters, so a combined
		/// mask records every bit it contains. A mask holding neither flag returns false and
		/// records nothing.
		/// </summary>
		public bool AddParameter(Parameters parameter, bool bAssign, object oParamFirst, object oParamSecond)
		{
			bool b = false;
			if ((parameter & Parameters.LineNumberScrolling) != 0)
			{
				b = true;
			}
			else if ((parameter & Parameters.AssemblyName) != 0)
			{
				b = SetAssemblyName(parameter, bAssign, oParamFirst, oParamSecond);
			}
			if (b)
			{
				m_nParameters |= parameter;
			}

			return b;
		}

		/// <summary>
		/// Reports one parameter, taking LineNumberScrolling before AssemblyName. The result is
		/// that flag if it is currently enabled, otherwise None. For AssemblyName, the two values
		/// are read back from the left and right editors.
		/// </summary>
		public Parameters GetParameter(Parameters parameter, out object oParamFirst, out object oParamSecond)
		{
			oParamFirst = null; oParamSecond = null;
			Parameters nEnabledParameter = Parameters.None;

			if ((parameter & Parameters.LineNumberScrolling) != 0)
			{
				if ((m_nParameters & Parameters.LineNumberScrolling) != 0)
					nEnabledParameter = Parameters.LineNumberScrolling;
			}
			else if ((parameter & Parameters.AssemblyName) != 0)
			{
				if ((m_nParameters & Parameters.AssemblyName) != 0)
				{
					nEnabledParameter = Parameters.AssemblyName;
					GetAssemblyName(out oParamFirst, out oParamSecond);
				}
			}

			return nEnabledParameter;
		}

		/// <summary>
		/// LineNumberScrolling is simply cleared. For AssemblyName, the given values are first
		/// forwarded to both editors through SetAssemblyName with bAssign as passed, and the bit is
		/// cleared after that succeeds.
		/// </summary>
		public bool RemoveParameter(Parameters parameter, bool bAssign, object oParamFirst, object oParamSecond)
		{
			bool b = false;
			if ((parameter & Parameters.LineNumberScrolling) != 0)
			{
				b = true;

				if (b)
				{
					m_nParameters &= ~Parameters.LineNumberScrolling;
				}
			}
			else if ((parameter & Parameters.AssemblyName) != 0)
			{
				b = SetAssemblyName(Parameters.AssemblyName, bAssign, oParamFirst, oParamSecond);

				if (b)
				{
					m_nParameters &= ~Parameters.AssemblyName;
				}
			}

			return b;
		}

		/// <summary>
		/// The two languages match only if both are null or both have the same Key. For example,
		/// null on one side and a language on the other trips the first test and throws
		/// ApplicationException.
		/// </summary>
		public SyntaxLanguage GetSyntaxLanguage()
		{
			SyntaxLanguage syntaxLanguage1 = SyntaxEditor1.Document.Language;
			SyntaxLanguage syntaxLanguage2 = SyntaxEditor2.Document.Language;
			if (((syntaxLanguage1 == null || syntaxLanguage2 == null) && syntaxLanguage1 != syntaxLanguage2) ||
				(syntaxLanguage1 != null && syntaxLanguage1.Key != syntaxLanguage2.Key))
					throw new System.ApplicationException("Quest.Compare.General.UI.CompareSyntaxEditor.SyntaxLanguage: Illegal using of the language.");

			return syntaxLanguage1;
		}

		/// <summary>
		/// Applies the same language, parsing mode and language stream to both editors, so
		/// GetSyntaxLanguage sees matching keys afterwards.
		/// </summary>
		public void SetSyntaxLanguage(SyntaxLanguages.Language language, bool bSemanticParsing, System.IO.Stream ToadLanguageStream)
		{
			SyntaxEditor1.SetSyntaxLanguage(language, bSemanticParsing, ToadLanguageStream);
			SyntaxEditor2.SetSyntaxLanguage(language, bSemanticParsing, ToadLanguageStream);
		}

		public void SetSyntaxLanguage(SyntaxLanguages.Language language, bool bSemanticParsing)
		{
			SyntaxEditor1.SetSyntaxLanguage(language, bSemanticParsing);
			SyntaxEditor2.SetSyntaxLanguage(language, bSemanticParsing);
		}

		/// <summary>
		/// Shorthand overload with semantic parsing turned off.
		/// </summary>
		public void SetSyntaxLanguage(SyntaxLanguages.Language language, System.IO.Stream ToadLanguageStream)
		{
			SetSyntaxLanguage(language, false, ToadLanguageStream);
		}

		/// <summary>
		/// Shorthand overload with semantic parsing turned off and no language stream.
		/// </summary>
		public void SetSyntaxLanguage(SyntaxLanguages.Language language)
		{
			SetSyntaxLanguage(language, false);
		}

		/// <summary>
		/// Resets the language of both editors, so they stay in agreement for GetSyntaxLanguage.
		/// </summary>
		public void ResetSyntaxLanguage()
		{
			SyntaxEditor1.ResetSyntaxLanguage();
			SyntaxEditor2.ResetSyntaxLanguage();
		}

        /// <summary>
        /// Left editor, taken from its header wrapper. Every paired operation in this class goes
        /// through this property and SyntaxEditor2.
        /// </summary>
        public SyntaxEditorAdv SyntaxEditor1
        {
            get { return syntaxEditorWHeader1.SyntaxEditor; }
        }

        /// <summary>
        /// Right editor, taken from its header wrapper.
        /// </summary>
        public SyntaxEditorAdv SyntaxEditor2
        {
            get { return syntaxEditorWHeader2.SyntaxEditor; }
        }

        public System.Windows.Forms.Panel SyntaxEditorHeader1
		{
			get {return syntaxEditorWHeader1.Header;}
		}

        public System.Windows.Forms.Panel SyntaxEditorHeader2
		{
			get {return syntaxEditorWHeader2.Header;}
		}

		/// <summary>
		/// The getter reads the left editor only and the setter writes both. The two editors
		/// therefore agree only while this property is used to change the colour, and the same
		/// holds for the other colour properties below.
		/// </summary>
		public Color HighlightForeColor
		{
			get { return SyntaxEditor1.HighlightForeColor; }
			set {SyntaxEditor1.HighlightForeColor = value; SyntaxEditor2.HighlightForeColor = value;}
		}

		public Color HighlightBackColor
		{
			get { return SyntaxEditor1.HighlightBackColor; }
			set {SyntaxEditor1.HighlightBackColor = value; SyntaxEditor2.HighlightBackColor = value;}
		}

		public Color HighlightModificationForeColor
		{
			get { return SyntaxEditor1.HighlightModificationForeColor; }
			set {SyntaxEditor1.HighlightModificationForeColor = value; SyntaxEditor2.HighlightModificationForeColor = value;}
		}

		public Color HighlightModificationBackColor
		{
			get { return SyntaxEditor1.HighlightModificationBackColor; }
			set {SyntaxEditor1.HighlightModificationBackColor = value;  SyntaxEditor2.HighlightModificationBackColor = value;}
		}

		/// <summary>
		/// The getter reads the header label's Text, while the setter goes through the header's
		/// HeaderText property.
		/// </summary>
		public string LeftHeaderText
		{
			get{return syntaxEditorWHeader1.Header.Label.Text;}
			set{syntaxEditorWHeader1.Header.HeaderText = value;}
		}

		public string RightHeaderText
		{
			get{return syntaxEditorWHeader2.Header.Label.Text;}
			set{syntaxEditorWHeader2.Header.HeaderText = value;}
		}

		/// <summary>
		/// Suspends painting of both editors. Pair each call with ResumePainting.
		/// </summary>
		public void SuspendPainting()
		{
			SyntaxEditor1.SuspendPainting();
			SyntaxEditor2.SuspendPainting();
		}

		public void ResumePainting()
		{
			SyntaxEditor1.ResumePainting();
			SyntaxEditor2.ResumePainting();
		}

		public void Compare(int nStartOffsetFirst, int nEndOffsetFirst, int nStartOffsetSecond, int nEndOffsetSecond)
		{
		}

		/// <summary>
		/// Token streams are taken from offset 0, so both whole documents are compared. The first
		/// call builds the comparer from the two streams. Later calls refresh only the dictionary
		/// side that was edited since the last compare, then compare again. The arrays are reset to
		/// null first, so stale matches never survive a failed compare.
		/// </summary>
		public void Compare()
		{
			TokenStream tokenstreamFirst = SyntaxEditor1.Document.GetTokenStream(0);
			TokenStream tokenstreamSecond = SyntaxEditor2.Document.GetTokenStream(0);

			m_anCoincidentPos1 = null;
			m_anCoincidentPos2 = null;
			if (m_textscomparer == null)
			{
				m_textscomparer = new TextsComparerByTokens(tokenstreamFirst, tokenstreamSecond);
				m_textscomparer.Compare(out m_anCoincidentPos1, out m_anCoincidentPos2);
			}
			else
			{
				if ((m_nStates & States.DictionaryNotAccordedFirst) != 0)
				{
					m_textscomparer.RefreshDictionary(tokenstreamFirst, null);
					m_nStates &= ~States.DictionaryNotAccordedFirst;
				}
				if ((m_nStates & States.DictionaryNotAccordedSecond) != 0)
				{
					m_textscomparer.RefreshDictionary(null, tokenstreamSecond);
					m_nStates &= ~States.DictionaryNotAccordedSecond;
				}
				m_textscomparer.Compare(tokenstreamFirst, tokenstreamSecond, false, out m_anCoincidentPos1, out m_anCoincidentPos2);
			}

			// A null result leaves both editors without new highlights.
			if (m_anCoincidentPos1 == null)
				return;
			int nLength3 = m_anCoincidentPos1.Length;
			// These highlight calls go straight to the editors rather than through the
			// HighlightAll helper, so the HighlightByLines setting is not applied here.
			if (nLength3 <= 0)
			{
				// unchanged
				SyntaxEditor1.HighlightAll();
				SyntaxEditor2.HighlightAll();
				return;
			}

			// Leading gap: if the first match is not token 0, the tokens before it are unmatched.
			// GetItemFirst turns a token index into a character offset. For example, with matches
			// [2,3,7], the text from 0 up to one character before token 2 is highlighted.
			int nItemIndex1 = int.MinValue;

			if (m_anCoincidentPos1[0] > 0)
			{
				m_textscomparer.GetItemFirst(m_anCoincidentPos1[0], ref nItemIndex1);
				HighlightPositions(SyntaxEditor1, 0, nItemIndex1 - 1);
			}

			int nItemIndex2 = int.MinValue;
			int i2 = int.MinValue;
			// Gaps between consecutive matches. With matches 3 and 7, tokens 4 to 6 are unmatched.
			// The start of token 4 is taken as the first offset, and the second out value for
			// token 6 is added as a length, so the range ends at the last character of token 6.
			// Adjacent matches such as 2 and 3 skip the block.
			for (int i = 0; i < nLength3 - 1; i++)
			{
				if (m_anCoincidentPos1[i] + 1 < m_anCoincidentPos1[i + 1])
				{
					m_textscomparer.GetItemFirst(m_anCoincidentPos1[i] + 1, ref nItemIndex1);
					m_textscomparer.GetItemFirst(m_anCoincidentPos1[i + 1] - 1, ref nItemIndex2, ref i2);
					HighlightPositions(SyntaxEditor1, nItemIndex1, nItemIndex2 + i2 - 1);
				}
			}

			// Trailing gap: tokens after the last match, up to the end of the comparer's first
			// sequence, are highlighted through the last character of the text.
			if (m_anCoincidentPos1[nLength3 - 1] < m_textscomparer.LengthFirst - 1)
			{
				m_textscomparer.GetItemFirst(m_anCoincidentPos1[nLength3 - 1] + 1, ref nItemIndex2);
				HighlightPositions(SyntaxEditor1, nItemIndex2, SyntaxEditor1.Document.Text.Length - 1);
			}


			// The same three passes repeat for the second document, using the second array and the
			// GetItemSecond lookups.
			if (m_anCoincidentPos2[0] > 0)
			{
				m_textscomparer.GetItemSecond(m_anCoincidentPos2[0], ref nItemIndex1);
				HighlightPositions(SyntaxEditor2, 0, nItemIndex1 - 1);
			}

			for (int i = 0; i < nLength3 - 1; i++)
			{
				if (m_anCoincidentPos2[i] + 1 < m_anCoincidentPos2[i + 1])
				{
					m_textscomparer.GetItemSecond(m_anCoincidentPos2[i] + 1, ref nItemIndex1);
					m_textscomparer.GetItemSecond(m_anCoincidentPos2[i + 1] - 1, ref nItemIndex2, ref i2);
					HighlightPositions(SyntaxEditor2, nItemIndex1, nItemIndex2 + i2 - 1);
				}
			}

			if (m_anCoincidentPos2[nLength3 - 1] < m_textscomparer.LengthSecond - 1)
			{
				m_textscomparer.GetItemSecond(m_anCoincidentPos2[nLength3 - 1] + 1, ref nItemIndex2);
				HighlightPositions(SyntaxEditor2, nItemIndex2, SyntaxEditor2.Document.Text.Length - 1);
			}
		}

		/// <summary>
		/// Clears both editors through the helper, so the mode chosen by HighlightByLines is used.
		/// </summary>
		public void ClearAllHighlights()
		{
			ClearAllHighlights(SyntaxEditor1);
			ClearAllHighlights(SyntaxEditor2);
		}

		/// <summary>
		/// Each item is cast to string, so any other item type throws InvalidCastException. For
		/// every string, both token streams are read again and a missing comparer is created. A
		/// stale dictionary side is refreshed only once, because its flag is then cleared. Every
		/// hit the comparer finds is highlighted in the Search style. An empty editor is skipped
		/// for that side.
		/// </summary>
		public void Mark(System.Collections.ICollection icol)
		{
			string str1;
			foreach (object oItem in icol)
			{
				str1 = (string)oItem;
				TokenStream tokenstreamFirst = SyntaxEditor1.Document.GetTokenStream(0);
				TokenStream tokenstreamSecond = SyntaxEditor2.Document.GetTokenStream(0);
				if (m_textscomparer == null)
				{
					m_textscomparer = new TextsComparerByTokens(tokenstreamFirst, tokenstreamSecond);
				}
				{
					if (SyntaxEditor1.Text.Length > 0)
					{
						if ((m_nStates & States.DictionaryNotAccordedFirst) != 0)
						{
							m_textscomparer.RefreshDictionary(tokenstreamFirst, null);
							m_nStates &= ~States.DictionaryNotAccordedFirst;
						}
						int nItemIndex1, i2;
						if (m_textscomparer.SearchItemPrepareFirst(str1))
							while (m_textscomparer.SearchItemNextFirst(out nItemIndex1, out i2) >= 0)
								SyntaxEditor1.HighlightPositions(nItemIndex1, nItemIndex1 + i2, SyntaxEditorAdv.HighlightStyle.Search);
					}

					if (SyntaxEditor2.Text.Length > 0)
					{
						if ((m_nStates & States.DictionaryNotAccordedSecond) != 0)
						{
							m_textscomparer.RefreshDictionary(null, tokenstreamSecond);
							m_nStates &= ~States.DictionaryNotAccordedSecond;
						}
						int nItemIndex1, i2;
						if (m_textscomparer.SearchItemPrepareSecond(str1))
							while (m_textscomparer.SearchItemNextSecond(out nItemIndex1, out i2) >= 0)
								SyntaxEditor2.HighlightPositions(nItemIndex1, nItemIndex1 + i2, SyntaxEditorAdv.HighlightStyle.Search);
					}
				}
			}
		}

		/// <summary>
		/// Walks the correspondence lists pairwise by position i, using the count of the first list
		/// for both, so the second list must hold at least as many entries. nOffsetPassed marks the
		/// last character handled and starts at -1. For example, a first block at 10..20 highlights
		/// 0..9 as a gap using that block's states, then highlights 10..20 if the block is not
		/// equal, leaving 20 as the last handled character.
		/// </summary>
		public void HighlightBlocks()
		{
			if (m_icompareddocs == null)
				return;
			
			int nOffsetPassed1 = -1;
			int nOffsetPassed2 = -1;
			i_ICNSOffsetBlock offsetblock1, offsetblock2;
			i_ICNSComparedDocs icompareddocs = m_icompareddocs;

			for (int i = 0; i < ((ICollection)icompareddocs.CorrespondencesFirst).Count; i++)
			{
				// GetKey(i) gives the i-th key in sorted order, and the block is then looked up by
				// that key through the dictionary view.
				int nKey = (int)((i_ICNSSortedListAdv)icompareddocs.CorrespondencesFirst).GetKey(i);
				offsetblock1 = (i_ICNSOffsetBlock)((IDictionary)icompareddocs.CorrespondencesFirst)[nKey];
				nKey = (int)((i_ICNSSortedListAdv)icompareddocs.CorrespondencesSecond).GetKey(i);
				offsetblock2 = (i_ICNSOffsetBlock)((IDictionary)icompareddocs.CorrespondencesSecond)[nKey];

				if (nOffsetPassed1 + 1 < offsetblock1.GetStartOffset())
				{
					HighlightPositions(SyntaxEditor1, nOffsetPassed1 + 1, offsetblock1.GetStartOffset() - 1, offsetblock1.States);
					nOffsetPassed1 = offsetblock1.GetStartOffset() - 1;
				}
				if (nOffsetPassed2 + 1 < offsetblock2.GetStartOffset())
				{
					HighlightPositions(SyntaxEditor2, nOffsetPassed2 + 1, offsetblock2.GetStartOffset() - 1, offsetblock2.States);
					nOffsetPassed2 = offsetblock2.GetStartOffset() - 1;
				}

				if (!offsetblock1.Equeal)
					HighlightPositions(SyntaxEditor1, offsetblock1.GetStartOffset(), offsetblock1.GetEndOffset(), offsetblock1.States);
				if (!offsetblock2.Equeal)
					HighlightPositions(SyntaxEditor2, offsetblock2.GetStartOffset(), offsetblock2.GetEndOffset(), offsetblock2.States);

				nOffsetPassed1 = offsetblock1.GetEndOffset();
				nOffsetPassed2 = offsetblock2.GetEndOffset();
			}

			// Trailing text after the last block uses the default state. The stop offset passed
			// here is the text length itself, not the length minus 1 that Compare passes.
			if (nOffsetPassed1 + 1 < icompareddocs.GetTextLengthFirst())
				HighlightPositions(SyntaxEditor1, nOffsetPassed1 + 1, icompareddocs.GetTextLengthFirst());
			if (nOffsetPassed2 + 1 < icompareddocs.GetTextLengthSecond())
				HighlightPositions(SyntaxEditor2, nOffsetPassed2 + 1, icompareddocs.GetTextLengthSecond());
		}

        /// <summary>
        /// Assigning the manager also passes it to both header panels.
        /// </summary>
        public DevExpress.XtraBars.BarManager Manager
		{
			get { return manager; }
			set
			{
				manager = value;
                syntaxEditorWHeader1.Header.Manager = value;
                syntaxEditorWHeader2.Header.Manager = value;
			}
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.pnlBordered = new BorderedPanel();
            this.panelMainScript = new System.Windows.Forms.Panel();
            this.syntaxEditorWHeader2 = new SyntaxEditorWHeader();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.syntaxEditorWHeader1 = new SyntaxEditorWHeader();
            this.panelMainScript.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBordered
            // 
            this.pnlBordered.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBordered.Location = new System.Drawing.Point(0, 0);
            this.pnlBordered.Name = "pnlBordered";
            this.pnlBordered.Size = new System.Drawing.Size(480, 176);
            this.pnlBordered.TabIndex = 4;
            // 
            // panelMainScript
            // 
            this.panelMainScript.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelMainScript.Controls.Add(this.syntaxEditorWHeader2);
            this.panelMainScript.Controls.Add(this.splitter1);
            this.panelMainScript.Controls.Add(this.syntaxEditorWHeader1);
            this.panelMainScript.Location = new System.Drawing.Point(3, 2);
            this.panelMainScript.Name = "panelMainScript";
            this.panelMainScript.Size = new System.Drawing.Size(474, 172);
            this.panelMainScript.TabIndex = 5;
            // 
            // syntaxEditorWHeader2
            // 
            this.syntaxEditorWHeader2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.syntaxEditorWHeader2.Location = new System.Drawing.Point(235, 0);
            this.syntaxEditorWHeader2.Manager = null;
            this.syntaxEditorWHeader2.Name = "syntaxEditorWHeader2";
            this.syntaxEditorWHeader2.Size = new System.Drawing.Size(239, 172);
            this.syntaxEditorWHeader2.TabIndex = 9;
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(232, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 172);
            this.splitter1.TabIndex = 8;
            this.splitter1.TabStop = false;
            // 
            // syntaxEditorWHeader1
            // 
            this.syntaxEditorWHeader1.Dock = System.Windows.Forms.DockStyle.Left;
            this.syntaxEditorWHeader1.Location = new System.Drawing.Point(0, 0);
            this.syntaxEditorWHeader1.Manager = null;
            this.syntaxEditorWHeader1.Name = "syntaxEditorWHeader1";
            this.syntaxEditorWHeader1.Size = new System.Drawing.Size(232, 172);
            this.syntaxEditorWHeader1.TabIndex = 7;
            // 
            // CompareSyntaxEditor
            // 
            this.Controls.Add(this.panelMainScript);
            this.Controls.Add(this.pnlBordered);
            this.Name = "CompareSyntaxEditor";
            this.Size = new System.Drawing.Size(480, 176);
            this.Resize += new System.EventHandler(this.CompareSyntaxEditor_Resize);
            this.panelMainScript.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// No deferred work is needed before initialization.
		/// </summary>
		public virtual void BeginInit()
		{
			// Do Nothing
		}

		/// <summary>
		/// Runs after designer-set properties have been applied. It builds the comparison model
		/// from both documents and assigns it through ComparedDocs, which also hands it to each
		/// document.
		/// </summary>
		public virtual void EndInit()
		{
              this.ComparedDocs = new CompareSEDocs((SEDocumentAdv)SyntaxEditor1.Document, (SEDocumentAdv)SyntaxEditor2.Document);
		}

		/// <summary>
		/// Removes the handlers added in OnLoad. Application.Idle is a static event, so without
		/// this step the application would keep the control alive and keep calling the handler
		/// after disposal. A new delegate for the same target and method removes the old one,
		/// because delegate equality compares the target and the method.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			System.Windows.Forms.Application.Idle -= new EventHandler(OnApplication_Idle);
			SyntaxEditor2.SelectionChanged -= new SelectionEventHandler(OnSelectionChanged);
			SyntaxEditor1.SelectionChanged -= new SelectionEventHandler(OnSelectionChanged);
			SyntaxEditor2.Document.TextChanged -= new ActiproSoftware.SyntaxEditor.DocumentModificationEventHandler(OnDocument_TextChanged);
			SyntaxEditor1.Document.TextChanged -= new ActiproSoftware.SyntaxEditor.DocumentModificationEventHandler(OnDocument_TextChanged);

			if( disposing )
			{
				if (this.ComparedDocs != null)
					this.ComparedDocs.Dispose();
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Handlers are attached on load rather than in the constructor. The TextChanged handlers
		/// attach to the Document objects the editors hold at that moment.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
			SyntaxEditor1.Document.TextChanged += new ActiproSoftware.SyntaxEditor.DocumentModificationEventHandler(OnDocument_TextChanged);
			SyntaxEditor2.Document.TextChanged += new ActiproSoftware.SyntaxEditor.DocumentModificationEventHandler(OnDocument_TextChanged);
			SyntaxEditor1.SelectionChanged += new SelectionEventHandler(OnSelectionChanged);
			SyntaxEditor2.SelectionChanged += new SelectionEventHandler(OnSelectionChanged);
			System.Windows.Forms.Application.Idle += new EventHandler(OnApplication_Idle);
		}

		/// <summary>
		/// Only the left pane is sized. The right pane is docked to fill the rest, next to the
		/// splitter. Both carets are then scrolled back into view after the layout change.
		/// MyInitiallizeComponent also calls this method once with null arguments.
		/// </summary>
		private void CompareSyntaxEditor_Resize(object sender, System.EventArgs e)
		{
			syntaxEditorWHeader1.Width = this.Width / 2;

			SyntaxEditor1.SelectedView.ScrollToCaret();
			SyntaxEditor2.SelectedView.ScrollToCaret();		
		}

		/// <summary>
		/// Gives both inner editors the same dock style, monospaced font, a 30-wide line-number
		/// margin and the same layout. The editor-level highlight colours set here are then
		/// replaced by the control-level colour properties at the end, which write both editors.
		/// </summary>
		private void MyInitiallizeComponent()
		{
			syntaxEditorWHeader1.SyntaxEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			syntaxEditorWHeader1.SyntaxEditor.Font = new System.Drawing.Font("Courier New", 10F);
			syntaxEditorWHeader1.SyntaxEditor.HighlightBackColor = System.Drawing.SystemColors.WindowText;
			syntaxEditorWHeader1.SyntaxEditor.HighlightForeColor = System.Drawing.SystemColors.Window;
            syntaxEditorWHeader1.SyntaxEditor.AddParameter(SyntaxEditorAdv.Parameters.LineNumberMargin, true, 30, null);
            syntaxEditorWHeader1.SyntaxEditor.Location = new System.Drawing.Point(0, 16);
            syntaxEditorWHeader1.SyntaxEditor.Size = new System.Drawing.Size(205, 152);
            syntaxEditorWHeader1.SyntaxEditor.TabIndex = 1;
			
			syntaxEditorWHeader2.SyntaxEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            syntaxEditorWHeader2.SyntaxEditor.Font = new System.Drawing.Font("Courier New", 10F);
            syntaxEditorWHeader2.SyntaxEditor.HighlightBackColor = System.Drawing.SystemColors.WindowText;
            syntaxEditorWHeader2.SyntaxEditor.HighlightForeColor = System.Drawing.SystemColors.Window;
            syntaxEditorWHeader2.SyntaxEditor.AddParameter(SyntaxEditorAdv.Parameters.LineNumberMargin, true, 30, null);
            syntaxEditorWHeader2.SyntaxEditor.Location = new System.Drawing.Point(0, 16);
            syntaxEditorWHeader2.SyntaxEditor.Size = new System.Drawing.Size(205, 152);
            syntaxEditorWHeader2.SyntaxEditor.TabIndex = 1;

			HighlightForeColor = System.Drawing.Color.Black;
			HighlightBackColor = System.Drawing.Color.SkyBlue;
			HighlightModificationBackColor = System.Drawing.Color.PowderBlue;
			HighlightModificationForeColor = System.Drawing.Color.Black;

			CompareSyntaxEditor_Resize(null, null);
		}

		/// <summary>
		/// Runs on every application idle pass, and only while both editors contain text. Scroll
		/// changes are propagated from left to right first, then from right to left, and both calls
		/// share the same four fields.
		/// </summary>
		private void OnApplication_Idle(object sender, EventArgs e)
		{
			if (SyntaxEditor1.Text.Length > 0 && SyntaxEditor2.Text.Length > 0)
			{
				ScrollCaretLine(SyntaxEditor1, ref m_nFirstVisibleLine1, ref m_nFirstVisibleX1, ref m_nFirstVisibleLine2, ref m_nFirstVisibleX2);
				ScrollCaretLine(SyntaxEditor2, ref m_nFirstVisibleLine2, ref m_nFirstVisibleX2, ref m_nFirstVisibleLine1, ref m_nFirstVisibleX1);
			}
		}

		/// <summary>
		/// Keeps the other editor's scrolling in step with this one. The suppression flag checked
		/// is the one belonging to the other editor, and it is cleared at the end of every pass, so
		/// a flag set by SynchronizeViews suppresses one pass at most.
		/// </summary>
		private void ScrollCaretLine(SyntaxEditorAdv syneditorInitiator, ref int nFirstVisibleLineT, ref int nFirstVisibleXT, ref int nFirstVisibleLineI, ref int nFirstVisibleXI)
		{
			SyntaxEditorAdv syneditorTarget;
			States scrollState;

			if (syneditorInitiator == SyntaxEditor1)
			{
				syneditorTarget = SyntaxEditor2;
				scrollState = States.CaretPositionChangingSecond;
			}
			else
			{
				syneditorTarget = SyntaxEditor1;
				scrollState = States.CaretPositionChangingFirst;
			}

			EditorView editorviewTarget = syneditorTarget.SelectedView;
			EditorView editorviewInitiator = syneditorInitiator.SelectedView;

			if ((m_nParameters & Parameters.LineNumberScrolling) != 0)
			{
				if (nFirstVisibleLineT != editorviewInitiator.FirstVisibleDisplayLineIndex &&
					((m_nStates & scrollState) == 0))
				{
					DisplayLineCollection displaylinecollectionPrev = syneditorInitiator.SelectedView.DisplayLines;
					int nIndex = displaylinecollectionPrev[editorviewInitiator.FirstVisibleDisplayLineIndex].StartOffset;
					DocumentPosition documentpositionNew = syneditorInitiator.Document.OffsetToPosition(nIndex);
					DocumentLineCollection documentlinecollectionTarget = syneditorTarget.Document.Lines;
					int nIndexLine = documentpositionNew.Line < documentlinecollectionTarget.Count - 1 ? documentpositionNew.Line : documentlinecollectionTarget.Count - 1;
					DocumentLine documentlineTarget = syneditorTarget.Document.Lines[nIndexLine];

					editorviewTarget.FirstVisibleDisplayLineIndex =
						editorviewTarget.DisplayLines.IndexOf(documentlineTarget.StartOffset);
					// The target's new position is recorded, so the pass in the other direction
					// sees no change for it.
					nFirstVisibleLineI = editorviewTarget.FirstVisibleDisplayLineIndex;
					nFirstVisibleXI = editorviewTarget.FirstVisibleX;
				}
				m_nStates &= ~scrollState;
				nFirstVisibleLineT = editorviewInitiator.FirstVisibleDisplayLineIndex;
				nFirstVisibleXT = editorviewInitiator.FirstVisibleX;
			}
			else
			{
				if (nFirstVisibleLineI != editorviewInitiator.FirstVisibleDisplayLineIndex &&
					((m_nStates & scrollState) == 0))
				{
					int nOffsetCaret = syneditorInitiator.ScrollCaretLine(
						editorviewInitiator.FirstVisibleDisplayLineIndex - nFirstVisibleLineI);
					nFirstVisibleLineI = editorviewInitiator.FirstVisibleDisplayLineIndex;
					nFirstVisibleXI = editorviewInitiator.FirstVisibleX;
					syneditorInitiator.Caret.Offset = nOffsetCaret; 
				}
				m_nStates &= ~scrollState;
				nFirstVisibleLineI = editorviewInitiator.FirstVisibleDisplayLineIndex;
				nFirstVisibleXI = editorviewInitiator.FirstVisibleX;
			}
		}

		private int GetScrollingToOffset(SyntaxEditorAdv syneditorTarget, int nCaretOffsetTarget, int nOffsetTarget, int nFirstDisplayLineTarget)
		{
			SyntaxEditorAdv syneditorInitiator;
			if (syneditorTarget == SyntaxEditor1)
			{
				syneditorInitiator = SyntaxEditor2;
			}
			else
			{
				syneditorInitiator = SyntaxEditor1;
			}

			EditorView editorviewTarget = syneditorInitiator.SelectedView;
			int n1 = editorviewTarget.DisplayLines.IndexOf(nCaretOffsetTarget);
			DocumentLine documentlineFirstDisplayLineInitiator = syneditorInitiator.Document.Lines[editorviewTarget.FirstVisibleDisplayLineIndex];
			int n2 = editorviewTarget.DisplayLines.IndexOf(nCaretOffsetTarget);
			int n3 = editorviewTarget.DisplayLines.IndexOf(documentlineFirstDisplayLineInitiator.StartOffset);
			int nSpaces = n2 - editorviewTarget.FirstVisibleDisplayLineIndex;
			
			EditorView editorviewInitiator = syneditorTarget.SelectedView;
			int n4 = nFirstDisplayLineTarget + nSpaces;
			if (n4 >= editorviewInitiator.DisplayLines.Count)
			{
				n4 = editorviewInitiator.DisplayLines.Count - 1;
			}
			if (n4 < 0)
			{
				n4 = 0;
			}

			DocumentPosition documentpositionInitiator = syneditorTarget.Document.OffsetToPosition(nOffsetTarget);

			return syneditorTarget.ShiftOffsetInDisplayLine(n4, documentpositionInitiator.Character);
		}

		/// <summary>
		/// Clamps the line index to the document's last line before asking the view to go there
		/// with the given number of display lines above it.
		/// </summary>
		private void GoToLine(ActiproSoftware.SyntaxEditor.SyntaxEditor syneditorTarget, int nLineIndex, int nDisplayLinesAbove)
		{
			DocumentLineCollection documentlinecollectionTarget = syneditorTarget.Document.Lines;
			if (nLineIndex > documentlinecollectionTarget.Count - 1)
			{
				nLineIndex = documentlinecollectionTarget.Count - 1;
			}
			syneditorTarget.SelectedView.GoToLine(nLineIndex, nDisplayLinesAbove);
		}

		/// <summary>
		/// Shared by both editors. Here the sender is passed as the target, so the check maps the
		/// other editor's caret into the sender. When SynchronizeViews moves a caret, the echoed
		/// event from that editor finds it already in place and stops there instead of syncing
		/// back.
		/// </summary>
		private void OnSelectionChanged(object sender, SelectionEventArgs e)
		{
			int nInitiatorStart = -1, nInitiatorEnd = -1, nTargetStart = -1, nTargetEnd = -1;

			if (SyntaxEditor1.Text.Length == 0 || SyntaxEditor2.Text.Length == 0)
				return;

			if (!IsCaretOffsetSynchonized((SyntaxEditorAdv)sender, out nInitiatorStart, out nInitiatorEnd, out nTargetStart, out nTargetEnd))
			{
				SynchronizeViews((SyntaxEditorAdv)sender);
			}
		}

		/// <summary>
		/// A negative mapped offset, which occurs when no comparison data exists, leaves both
		/// carets unchanged. The current-block indicators are cleared before the caret moves.
		/// </summary>
		private void SynchronizeViews(SyntaxEditorAdv syneditorInitiator)
		{
			SyntaxEditorAdv syneditorTarget = syneditorInitiator == SyntaxEditor1 ? SyntaxEditor2 : SyntaxEditor1;
			int nInitiatorStart, nInitiatorEnd, nTargetStart, nTargetEnd;
			int nOffsetTargetNew = GetTargetCaretOffset(syneditorTarget, out nInitiatorStart, out nInitiatorEnd, out nTargetStart, out nTargetEnd);
			if (nOffsetTargetNew < 0)
				return;

			ClearIndicatedBlocks();

			syneditorTarget.Caret.Offset = nOffsetTargetNew;

			// Recorded positions still equal to the live view mean the caret move did not scroll
			// that editor. A difference sets that editor's flag for ScrollCaretLine to see.
			if (m_nFirstVisibleLine1 != SyntaxEditor1.SelectedView.FirstVisibleDisplayLineIndex)
				m_nStates |= States.CaretPositionChangingFirst;
			if (m_nFirstVisibleLine2 != SyntaxEditor2.SelectedView.FirstVisibleDisplayLineIndex)
				m_nStates |= States.CaretPositionChangingSecond;
		}

		/// <summary>
		/// Marks that side's comparer dictionary as stale for the next Compare or Mark. It also
		/// records the current scroll position, so the idle pass sees no scroll for this editor
		/// unless it moves after the edit.
		/// </summary>
		private void OnDocument_TextChanged(object sender, DocumentModificationEventArgs e)
		{
			if (sender == SyntaxEditor1.Document)
			{
				m_nStates |= States.DictionaryNotAccordedFirst;
				m_nFirstVisibleLine1 = SyntaxEditor1.SelectedView.FirstVisibleDisplayLineIndex;
				m_nFirstVisibleX1 = SyntaxEditor1.SelectedView.FirstVisibleX;
			}
			else if (sender == SyntaxEditor2.Document)
			{
				m_nStates |= States.DictionaryNotAccordedSecond;
				m_nFirstVisibleLine2 = SyntaxEditor2.SelectedView.FirstVisibleDisplayLineIndex;
				m_nFirstVisibleX2 = SyntaxEditor2.SelectedView.FirstVisibleX;
			}
		}

		/// <summary>
		/// Chooses the mapping by the LineNumberScrolling parameter. Both mappings return the
		/// target offset and fill the spans of the matching blocks.
		/// </summary>
		private int GetTargetCaretOffset(SyntaxEditorAdv syneditorTarget, out int nInitiatorStart, out int nInitiatorEnd, out int nTargetStart, out int nTargetEnd)
		{
			if ((m_nParameters & Parameters.LineNumberScrolling) != 0)
				return GetTargetCaretOffsetLines(syneditorTarget, out nInitiatorStart, out nInitiatorEnd, out nTargetStart, out nTargetEnd);

			return GetTargetCaretOffsetCompare(syneditorTarget, out nInitiatorStart, out nInitiatorEnd, out nTargetStart, out nTargetEnd);
		}

		/// <summary>
		/// Maps the initiator's caret into the target using the matched-token arrays from Compare.
		/// All outputs default to -1, and -1 is returned when Compare has not produced arrays.
		/// </summary>
		private int GetTargetCaretOffsetCompare(ActiproSoftware.SyntaxEditor.SyntaxEditor syneditorTarget, out int nInitiatorStart, out int nInitiatorEnd, out int nTargetStart, out int nTargetEnd)
		{
			nInitiatorStart = nInitiatorEnd = nTargetStart = nTargetEnd = -1;
			int nOffsetTarget = -1;

			if (m_anCoincidentPos1 == null || m_anCoincidentPos2 == null)
				return nOffsetTarget;

			ActiproSoftware.SyntaxEditor.SyntaxEditor syneditorInitiator;
			int[] anCoincidentPosInitiator;
			int[] anCoincidentPosTarget;


			if (syneditorTarget == SyntaxEditor1)
			{
				syneditorInitiator = SyntaxEditor2;
				anCoincidentPosInitiator = m_anCoincidentPos2;
				anCoincidentPosTarget = m_anCoincidentPos1;
			}
			else
			{
				syneditorInitiator = SyntaxEditor1;
				anCoincidentPosInitiator = m_anCoincidentPos1;
				anCoincidentPosTarget = m_anCoincidentPos2;
			}

			IToken tokenInitiator = null;
			int n;
			// n first becomes the index of the non-whitespace token at the caret. When the match
			// indices are ascending and distinct, entry k is at least k, so a match for token n
			// cannot lie past entry n and the search stops after n+1 entries. For example, matches
			// [0,2,5] with the caret on token 2 give 1. Token 3 gives the complement of 2, which
			// is -3.
			if (anCoincidentPosTarget.Length > 0)
			{
				n = SEDocumentAdv.GetNonWhitespaceTokenIndex(syneditorInitiator.Document, syneditorInitiator.Caret.Offset, out tokenInitiator);
				n = System.Array.BinarySearch(anCoincidentPosInitiator, 0, n < anCoincidentPosInitiator.Length ? n + 1 : anCoincidentPosInitiator.Length, n);
			}
			else
				n = -1;

			// The caret's token is matched. A missing target token sends the caret to the last
			// character of the target document.
			if (n >= 0)
			{
				IToken tokenTarget = SEDocumentAdv.GetNonWhitespaceToken(syneditorTarget.Document, anCoincidentPosTarget[n]);
				if (tokenTarget == null)
				{
					nOffsetTarget = syneditorTarget.Document.Length - 1;
					nInitiatorStart = tokenInitiator.StartOffset;
					nInitiatorEnd = tokenInitiator.EndOffset;
					nTargetStart = nOffsetTarget;
					nTargetEnd = nOffsetTarget;
				}
				else
				{
					// Inside the token, the caret keeps its distance from the token start. For
					// example, an initiator token at 50 with the caret at 53 and a target token at
					// 120 gives 123.
					if (syneditorInitiator.Caret.Offset >= tokenInitiator.StartOffset)
					{
						nOffsetTarget = tokenTarget.StartOffset + syneditorInitiator.Caret.Offset - tokenInitiator.StartOffset;
						nInitiatorStart = tokenInitiator.StartOffset; nInitiatorEnd = tokenInitiator.EndOffset;
						nTargetStart = tokenTarget.StartOffset; nTargetEnd = tokenTarget.EndOffset;
					}
					else
					{
						IToken tokenInitiatorPrev = null; IToken tokenTargetPrev = null;
						if (n > 0)
						{
							tokenInitiatorPrev = SEDocumentAdv.GetNonWhitespaceToken(syneditorInitiator.Document, anCoincidentPosInitiator[n - 1]);
							tokenTargetPrev = SEDocumentAdv.GetNonWhitespaceToken(syneditorTarget.Document, anCoincidentPosTarget[n - 1]);
						}
						nOffsetTarget = GetTargetRespectiveOffsetInsideBlock(syneditorTarget, syneditorInitiator.Caret.Offset,
							tokenInitiatorPrev == null ? 0 : tokenInitiatorPrev.EndOffset + 1,
							tokenInitiator.StartOffset <= 0 ? 0 : tokenInitiator.StartOffset - 1,
							tokenTargetPrev == null ? 0 : tokenTargetPrev.EndOffset + 1,
							tokenTarget.StartOffset <= 0 ? 0 : tokenTarget.StartOffset - 1, false,
							out nInitiatorStart, out nInitiatorEnd, out nTargetStart, out nTargetEnd);
					}
				}
			}
			else
			{
				// possiable struct modifications - question, when remove one, add another, and indexes doesn't change
				n = -n;
				// Together with the negation above, this turns BinarySearch's complement into the
				// insertion index. For example, -3 becomes 3 and then 2. n is then the number of
				// matches that come before the caret's token.
				n = --n;
				// n2 is set only when the caret lies after the last match. It then holds the
				// target's non-whitespace token count, so the trailing gap can be measured.
				int n2 = -1;
				if (n == anCoincidentPosInitiator.Length)
					n2 = SEDocumentAdv.GetNonWhitespaceTokensCount(syneditorTarget.Document);

				int nOffsetStartInitiatorPrev, nOffsetEndInitiator, nOffsetStartTargetPrev, nOffsetEndTarget;
				IToken tokenInitiatorPrev = null; IToken tokenTargetPrev = null;
				// The previous matched pair bounds the unmatched block. Each block starts one
				// character after that pair's end, or at 0 when n is 0.
				if (n > 0)
				{
					tokenInitiatorPrev = SEDocumentAdv.GetNonWhitespaceToken(syneditorInitiator.Document, anCoincidentPosInitiator[n - 1]);
					tokenTargetPrev = SEDocumentAdv.GetNonWhitespaceToken(syneditorTarget.Document, anCoincidentPosTarget[n - 1]);
				}
				nOffsetStartInitiatorPrev = tokenInitiatorPrev == null ? 0 : tokenInitiatorPrev.EndOffset + 1;
				nOffsetStartTargetPrev = tokenTargetPrev == null ? 0 : tokenTargetPrev.EndOffset + 1;

				// bString is true when the target has unmatched tokens in this gap. With n at 0
				// the first target match is above 0. After the last match, the target has tokens
				// beyond the last match plus 1. Otherwise the two neighbouring target matches are
				// not adjacent.
				bool bString = false;

				if (anCoincidentPosTarget.Length > 0)
				{
					if (n == 0)
					{
						if (anCoincidentPosTarget[n] > 0)
							bString = true;
					}
					else if (n2 >= 0)
					{
						if (n2 > anCoincidentPosTarget[n - 1] + 1)
							bString = true;
					}
					else if (anCoincidentPosTarget[n - 1] + 1 != anCoincidentPosTarget[n])
						bString = true;
				}

				// When bString is true, each block start moves to the start of the token that
				// GetNonWhitespaceTokenAtOffset returns for it.
				if (bString)
				{
					IToken tok = SEDocumentAdv.GetNonWhitespaceTokenAtOffset(syneditorInitiator.Document, nOffsetStartInitiatorPrev);
					nOffsetStartInitiatorPrev = tok.StartOffset;
					tok = SEDocumentAdv.GetNonWhitespaceTokenAtOffset(syneditorTarget.Document, nOffsetStartTargetPrev);
					nOffsetStartTargetPrev = tok.StartOffset;
				}

				// The caret is inside the block. The block ends just before the next matched
				// token, or at the text length after the last match. With bString, each end is
				// pulled back to the end of the token returned by
				// GetNonWhitespaceTokenAtOffsetPrev.
				if (syneditorInitiator.Caret.Offset >= nOffsetStartInitiatorPrev)
				{
					IToken tokenInitiatorNext = null; IToken tokenTargetNext = null;
					if (n < anCoincidentPosInitiator.Length)
					{
						tokenInitiatorNext = SEDocumentAdv.GetNonWhitespaceToken(syneditorInitiator.Document, anCoincidentPosInitiator[n]);
						tokenTargetNext = SEDocumentAdv.GetNonWhitespaceToken(syneditorTarget.Document, anCoincidentPosTarget[n]);
					}
					nOffsetEndInitiator = tokenInitiatorNext == null ? syneditorInitiator.Document.Text.Length : tokenInitiatorNext.StartOffset - 1;
					nOffsetEndTarget = tokenTargetNext == null ? syneditorTarget.Document.Text.Length : tokenTargetNext.StartOffset - 1 ;

					if (bString)
					{
						IToken tok = SEDocumentAdv.GetNonWhitespaceTokenAtOffsetPrev(syneditorInitiator.Document, tokenInitiatorNext == null ? 
							syneditorInitiator.Document.Text.Length : tokenInitiatorNext.StartOffset);
						nOffsetEndInitiator = tok.EndOffset;
						tok = SEDocumentAdv.GetNonWhitespaceTokenAtOffsetPrev(syneditorTarget.Document, tokenTargetNext == null ? 
							syneditorTarget.Document.Text.Length : tokenTargetNext.StartOffset);
						nOffsetEndTarget = tok.EndOffset;
					}

					nOffsetTarget = GetTargetRespectiveOffsetInsideBlock(syneditorTarget, syneditorInitiator.Caret.Offset, nOffsetStartInitiatorPrev, nOffsetEndInitiator,
						nOffsetStartTargetPrev, nOffsetEndTarget, false,
						out nInitiatorStart, out nInitiatorEnd, out nTargetStart, out nTargetEnd);
				}
				else
				{
					nOffsetEndInitiator = nOffsetStartInitiatorPrev - 1;
					nOffsetStartInitiatorPrev = tokenInitiatorPrev == null ? syneditorInitiator.Document.Text.Length : tokenInitiatorPrev.EndOffset + 1;
					nOffsetEndTarget = nOffsetStartTargetPrev - 1;
					nOffsetStartTargetPrev = tokenTargetPrev == null ? syneditorTarget.Document.Text.Length : tokenTargetPrev.EndOffset + 1;

					nOffsetTarget = GetTargetRespectiveOffsetInsideBlock(syneditorTarget, syneditorInitiator.Caret.Offset, nOffsetStartInitiatorPrev, nOffsetEndInitiator,
						nOffsetStartTargetPrev, nOffsetEndTarget, false,
						out nInitiatorStart, out nInitiatorEnd, out nTargetStart, out nTargetEnd);
				}
			}

			// The out spans handed back are the ones GetTokenOffsetInLine computes for the tokens
			// at both carets, replacing the block bounds filled above. Its return value is not
			// used.
			DocumentPosition documentpositionTarget = syneditorTarget.Document.OffsetToPosition(nOffsetTarget);

			GetTokenOffsetInLine(syneditorTarget, syneditorInitiator.Caret.Offset, nOffsetTarget, syneditorInitiator.Caret.DocumentPosition.Line, documentpositionTarget.Line,
				out nInitiatorStart, out nInitiatorEnd, out nTargetStart, out nTargetEnd);

			return nOffsetTarget;
		}

		/// <summary>
		/// In line-number mode the target caret is left where it is. Since the returned offset is
		/// the target's own caret offset, IsCaretOffsetSynchonized is always true and
		/// OnSelectionChanged never moves a caret in this mode.
		/// </summary>
		private int GetTargetCaretOffsetLines(SyntaxEditorAdv syneditorTarget, out int nInitiatorStart, out int nInitiatorEnd, out int nTargetStart, out int nTargetEnd)
		{
			nInitiatorStart = nInitiatorEnd = nTargetStart = nTargetEnd = -1;
			int nOffsetTarget = -1;

			SyntaxEditorAdv syneditorInitiator;
			i_ICNSComparedBlocks icomparedblocksInitiators;
			i_ICNSComparedBlocks icomparedblocksTargets;
			i_ICNSSortedListAdv icorrespondencesInitiators;
			i_ICNSSortedListAdv icorrespondencesTargets;

			if (syneditorTarget == SyntaxEditor1)
			{
				syneditorInitiator = SyntaxEditor2;
				if (m_icompareddocs != null)
				{
					icomparedblocksInitiators = m_icompareddocs.BlocksSecond;
					icomparedblocksTargets = m_icompareddocs.BlocksFirst;
					icorrespondencesInitiators = m_icompareddocs.CorrespondencesSecond;
					icorrespondencesTargets = m_icompareddocs.CorrespondencesFirst;
				}
			}
			else
			{
				syneditorInitiator = SyntaxEditor1;
				if (m_icompareddocs != null)
				{
					icomparedblocksInitiators = m_icompareddocs.BlocksFirst;
					icomparedblocksTargets = m_icompareddocs.BlocksSecond;
					icorrespondencesInitiators = m_icompareddocs.CorrespondencesFirst;
					icorrespondencesTargets = m_icompareddocs.CorrespondencesSecond;
				}
			}

			nOffsetTarget = syneditorTarget.Caret.Offset;

			GetTokenOffsetInLine(syneditorTarget, syneditorInitiator.Caret.Offset, nOffsetTarget, syneditorInitiator.Caret.DocumentPosition.Line, syneditorTarget.Caret.DocumentPosition.Line,
				out nInitiatorStart, out nInitiatorEnd, out nTargetStart, out nTargetEnd);

			return nOffsetTarget;
		}

		private int GetTargetRespectiveOffsetInsideBlock(ActiproSoftware.SyntaxEditor.SyntaxEditor syneditorTarget, int nInitiatorOffset,
			int nInitiatorBlockStart, int nInitiatorBlockEnd, int nTargetBlockStart, int nTargetBlockEnd, bool bWhitespaceBlock,
			out int nInitiatorStart, out int nInitiatorEnd, out int nTargetStart, out int nTargetEnd)
		{
			ActiproSoftware.SyntaxEditor.SyntaxEditor syneditorInitiator = syneditorTarget == SyntaxEditor1 ? SyntaxEditor2 : SyntaxEditor1;
			DisplayLineCollection displaylinecollectionInitiator = syneditorInitiator.SelectedView.DisplayLines;
			DisplayLineCollection displaylinecollectionTarget = syneditorTarget.SelectedView.DisplayLines;
			nInitiatorStart = displaylinecollectionInitiator.IndexOf(nInitiatorBlockStart);
			nInitiatorEnd = displaylinecollectionInitiator.IndexOf(nInitiatorBlockEnd);
			nTargetStart = displaylinecollectionTarget.IndexOf(nTargetBlockStart);
			nTargetEnd = displaylinecollectionTarget.IndexOf(nTargetBlockEnd);

			int nIndexInitiatorNew = displaylinecollectionInitiator.IndexOf(nInitiatorOffset);
			int nIndexTargetNew = -1;

			// A block on a single display line would divide by zero, so it maps to the target
			// block's first line.
			if (nInitiatorStart == nInitiatorEnd)
				nIndexTargetNew = nTargetStart;
			else
				nIndexTargetNew = nTargetStart + (int)(0.5 + (float)(nTargetEnd - nTargetStart) * (nIndexInitiatorNew - nInitiatorStart) / (nInitiatorEnd - nInitiatorStart));

			DisplayLine displaylineInitiator = displaylinecollectionInitiator[nIndexInitiatorNew];
			// Clamps the proportional result into the target's display lines before indexing.
			if (nIndexTargetNew >= displaylinecollectionTarget.Count)
				nIndexTargetNew = displaylinecollectionTarget.Count - 1;
			else if (nIndexTargetNew < 0)
				nIndexTargetNew = 0;
			DisplayLine displaylineTarget = displaylinecollectionTarget[nIndexTargetNew];

			// When the chosen line is the block's first or last display line, the block bound is
			// clipped to that line's own start or end.
			if (nIndexInitiatorNew == nInitiatorStart && displaylineInitiator.StartOffset > nInitiatorBlockStart)
				nInitiatorBlockStart = displaylineInitiator.StartOffset;
			if (nIndexInitiatorNew == nInitiatorEnd && displaylineInitiator.EndOffset < nInitiatorBlockEnd)
				nInitiatorBlockEnd = displaylineInitiator.EndOffset;
			if (nIndexTargetNew == nTargetStart && displaylineTarget.StartOffset > nTargetBlockStart)
				nTargetBlockStart = displaylineTarget.StartOffset;
			if (nIndexTargetNew == nTargetEnd && displaylineTarget.EndOffset < nTargetBlockEnd)
				nTargetBlockEnd = displaylineTarget.EndOffset;

			nInitiatorStart = nInitiatorBlockStart; nInitiatorEnd = nInitiatorBlockEnd;
			nTargetStart = nTargetBlockStart; nTargetEnd = nTargetBlockEnd;

			// In line-number mode only the two chosen display lines are interpolated. Otherwise
			// the clipped block bounds are used.
			if ((m_nParameters & Parameters.LineNumberScrolling) != 0)
			{
				return GetOffsetInBlock(syneditorTarget, syneditorInitiator.Caret.Offset,
					displaylineInitiator.StartOffset, displaylineInitiator.EndOffset,
					displaylineTarget.StartOffset, displaylineTarget.EndOffset, bWhitespaceBlock,
					out nInitiatorStart, out nInitiatorEnd, out nTargetStart, out nTargetEnd);
			}

			return GetOffsetInBlock(syneditorTarget, syneditorInitiator.Caret.Offset,
				nInitiatorStart, nInitiatorEnd, nTargetStart, nTargetEnd, bWhitespaceBlock,
				out nInitiatorStart, out nInitiatorEnd, out nTargetStart, out nTargetEnd);
		}

		/// <summary>
		/// Finds the token at each offset and lets SEDocumentAdv fill that token's span within the
		/// given line on each side. It returns the smaller of the two in-line offsets.
		/// </summary>
		private int GetTokenOffsetInLine(ActiproSoftware.SyntaxEditor.SyntaxEditor syneditorTarget,
			int nInitiatorOffset, int nTargetOffset, int nInitiatorLine, int nTargetLine,
			out int nInitiatorStart, out int nInitiatorEnd, out int nTargetStart, out int nTargetEnd)
		{
			ActiproSoftware.SyntaxEditor.SyntaxEditor syneditorInitiator = (syneditorTarget == SyntaxEditor1) ? SyntaxEditor2 : SyntaxEditor1;
			IToken tokenInitiator = syneditorInitiator.Document.Tokens.GetTokenAtOffset(nInitiatorOffset);
			int nOffsetInitiator = SEDocumentAdv.GetTokenOffsetInLine(syneditorInitiator.Document, tokenInitiator, nInitiatorLine, out nInitiatorStart, out nInitiatorEnd);
			IToken tokenTarget = syneditorTarget.Document.Tokens.GetTokenAtOffset(nTargetOffset);
			int nOffsetTarget = SEDocumentAdv.GetTokenOffsetInLine(syneditorTarget.Document, tokenTarget, nTargetLine, out nTargetStart, out nTargetEnd);

			return nOffsetInitiator < nOffsetTarget ? nOffsetInitiator : nOffsetTarget;
		}


		/// <summary>
		/// Maps a caret inside one block to the matching offset in another by linear interpolation
		/// with rounding. For example, an initiator block 100..120 with the caret at 110 and a
		/// target block 200..240 gives 200 + int(0.5 + 40·10/20), which is 220.
		/// </summary>
		private int GetOffsetInBlock(ActiproSoftware.SyntaxEditor.SyntaxEditor syneditorTarget, int nInitiatorOffset,
			int nInitiatorBlockStart, int nInitiatorBlockEnd, int nTargetBlockStart, int nTargetBlockEnd, bool bWhitespaceBlock,
			out int nInitiatorStart, out int nInitiatorEnd, out int nTargetStart, out int nTargetEnd)
		{
			nInitiatorStart = nInitiatorBlockStart; nInitiatorEnd = nInitiatorBlockEnd;
			nTargetStart = nTargetBlockStart; nTargetEnd = nTargetBlockEnd;

			ActiproSoftware.SyntaxEditor.SyntaxEditor syneditorInitiator = (syneditorTarget == SyntaxEditor1) ? SyntaxEditor2 : SyntaxEditor1;
			if (!bWhitespaceBlock)
			{
				bool bPreBlock = false;
				bool bPostBlock = false;
				// GetTrimBlock narrows each block to its trimmed bounds. When it returns zero or
				// less, the untrimmed bounds are used.
				if (0 >= SEDocumentAdv.GetTrimBlock(syneditorInitiator.Document, nInitiatorBlockStart, nInitiatorBlockEnd, out nInitiatorStart, out nInitiatorEnd))
				{
					nInitiatorStart = nInitiatorBlockStart; nInitiatorEnd = nInitiatorBlockEnd;
				}
				else
				{
					// A caret before the trimmed text maps the leading part, from the block start
					// to the trimmed start. A caret after it maps the trailing part. The target
					// takes the same part, so whitespace maps to whitespace.
					bPreBlock = nInitiatorOffset < nInitiatorStart;
					bPostBlock = nInitiatorOffset > nInitiatorEnd;
					if (bPreBlock)
					{
						nInitiatorEnd = nInitiatorStart;
						nInitiatorStart = nInitiatorBlockStart;
					}
					else if (bPostBlock)
					{
						nInitiatorStart = nInitiatorEnd;
						nInitiatorEnd = nInitiatorBlockEnd;
					}

					// If the target trims to nothing, both sides fall back to their untrimmed
					// bounds, so the proportions stay comparable.
					if (0 >= SEDocumentAdv.GetTrimBlock(syneditorTarget.Document, nTargetBlockStart, nTargetBlockEnd, out nTargetStart, out nTargetEnd))
					{
						nInitiatorStart = nInitiatorBlockStart; nInitiatorEnd = nInitiatorBlockEnd;
						nTargetStart = nTargetBlockStart; nTargetEnd = nTargetBlockEnd;
					}
					else if (bPreBlock)
					{
						nTargetEnd = nTargetStart;
						nTargetStart = nTargetBlockStart;
					}
					else if (bPostBlock)
					{
						nTargetStart = nTargetEnd;
						nTargetEnd = nTargetBlockEnd;
					}
				}
			}

			// A zero-width initiator span would divide by zero, so the target start is returned.
			if (nInitiatorStart == nInitiatorEnd)
				return nTargetStart;

			return nTargetStart + (int)(0.5 + (float)(nTargetEnd - nTargetStart) * (nInitiatorOffset - nInitiatorStart) / (nInitiatorEnd - nInitiatorStart));
		}

		/// <summary>
		/// Convenience overload that discards the block spans.
		/// </summary>
		private bool IsCaretOffsetSynchonized(SyntaxEditorAdv syneditorTarget)
		{
			int nInitiatorStart = -1, nInitiatorEnd = -1, nTargetStart = -1, nTargetEnd = -1;
			return IsCaretOffsetSynchonized(syneditorTarget, out nInitiatorStart, out nInitiatorEnd, out nTargetStart, out nTargetEnd);
		}

		/// <summary>
		/// True when the target caret already sits at the mapped offset. A failed mapping returns
		/// -1, which no caret offset equals, so the result is false.
		/// </summary>
		private bool IsCaretOffsetSynchonized(SyntaxEditorAdv syneditorTarget, out int nInitiatorStart, out int nInitiatorEnd, out int nTargetStart, out int nTargetEnd)
		{
			int nOffsetTarget = GetTargetCaretOffset(syneditorTarget, out nInitiatorStart, out nInitiatorEnd, out nTargetStart, out nTargetEnd);
			return syneditorTarget.Caret.Offset == nOffsetTarget;
		}

		/// <summary>
		/// Paints the current-block spans in both editors only while at most one clear call is
		/// outstanding, then counts one clear call off. For example, two clears followed by
		/// IndicateBlocks skip painting and leave 1. The next IndicateBlocks paints and leaves 0.
		/// </summary>
		private void IndicateBlocks(SyntaxEditorAdv syneditorInitiator, int nInitiatorStart, int nInitiatorEnd, int nTargetStart, int nTargetEnd)
		{
			// set to be highlighted by blocks
			if (m_nClearIndicatedBlocksCalls <= 1)
			{
				SyntaxEditorAdv syneditorTarget = (syneditorInitiator == SyntaxEditor1) ? (SyntaxEditor2) : (SyntaxEditor1);

				syneditorInitiator.HighlightPositions(nInitiatorStart, nInitiatorEnd, SyntaxEditorAdv.HighlightStyle.CurrentBlock);
				syneditorTarget.HighlightPositions(nTargetStart, nTargetEnd, SyntaxEditorAdv.HighlightStyle.CurrentBlock);
			}

			if (m_nClearIndicatedBlocksCalls >= 1)
				m_nClearIndicatedBlocksCalls--;
		}

		/// <summary>
		/// Each call adds one outstanding clear and removes the CurrentBlock indicators from the
		/// main layer of each document where that layer exists.
		/// </summary>
		private void ClearIndicatedBlocks()
		{
			++m_nClearIndicatedBlocksCalls;

			if (SyntaxEditor1.Document.SpanIndicatorLayers["Main Layer"] != null)
				SyntaxEditor1.Document.SpanIndicatorLayers["Main Layer"].Clear("CurrentBlock");
			if (SyntaxEditor2.Document.SpanIndicatorLayers["Main Layer"] != null)
				SyntaxEditor2.Document.SpanIndicatorLayers["Main Layer"].Clear("CurrentBlock");
		}

		/// <summary>
		/// Passes a zero state, so the default style is used and nothing is skipped in line mode.
		/// </summary>
		private void HighlightPositions(SyntaxEditorAdv syneditor, int nStart, int nStop)
		{
			HighlightPositions(syneditor, nStart, nStop, (i_ICNSOffsetBlock_States)0);
		}

		/// <summary>
		/// The NotEquealBlock state selects style 4 and any other state selects style 0. In line
		/// mode, blocks flagged EndOfParagragh are not highlighted at all.
		/// </summary>
		private void HighlightPositions(SyntaxEditorAdv syneditor, int nStart, int nStop, i_ICNSOffsetBlock_States ioffsetblock_states)
		{
			SyntaxEditorAdv.HighlightStyle nHighlightStyle = (SyntaxEditorAdv.HighlightStyle)((ioffsetblock_states & i_ICNSOffsetBlock_States.NotEquealBlock) != 0 ? 4 : 0);
			if ((m_nSettingsMask & Settings.HighlightByLines) != 0)
			{
				if ((ioffsetblock_states & i_ICNSOffsetBlock_States.EndOfParagragh) == 0)
					syneditor.HighlightLines(nStart, nStop, true, nHighlightStyle);
			}
			else
				syneditor.HighlightPositions(nStart, nStop, nHighlightStyle);
		}

		/// <summary>
		/// Highlights the whole editor in the mode chosen by HighlightByLines.
		/// </summary>
		private void HighlightAll(SyntaxEditorAdv syneditor)
		{
			if ((m_nSettingsMask & Settings.HighlightByLines) != 0)
				syneditor.HighlightAllLines();
			else
				syneditor.HighlightAll();
		}

		/// <summary>
		/// Clears through the line-based or position-based call, matching the mode used when
		/// highlighting, so the highlights actually painted are the ones removed.
		/// </summary>
		public void ClearAllHighlights(SyntaxEditorAdv syneditor)
		{
			if ((m_nSettingsMask & Settings.HighlightByLines) != 0)
				syneditor.ClearAllHighlightLines();
			else
				syneditor.ClearAllHighlights();
		}

		/// <summary>
		/// The AssemblyName bit maps to the editor-level AssemblyName parameter, and any other mask
		/// maps to 0. The value goes to both editors, and the method always reports success.
		/// </summary>
		private bool SetAssemblyName(Parameters parameter, bool bAssign, object oAssemblyName, object oReserved)
		{
			SyntaxEditorAdv.Parameters nParameterAssemblySE = (SyntaxEditorAdv.Parameters)((parameter & Parameters.AssemblyName) != 0 ?
				SyntaxEditorAdv.Parameters.AssemblyName : 0);
			SyntaxEditor1.AddParameter(nParameterAssemblySE, bAssign, oAssemblyName, oReserved);
			SyntaxEditor2.AddParameter(nParameterAssemblySE, bAssign, oAssemblyName, oReserved);

			return true;
		}

		/// <summary>
		/// Reads each editor's assembly name separately. The reserved values are discarded.
		/// </summary>
		private void GetAssemblyName(out object oAssemblyNameFirst, out object oAssemblyNameSecond)
		{
			object oReserved = null;
			SyntaxEditor1.GetParameter(SyntaxEditorAdv.Parameters.AssemblyName, out oAssemblyNameFirst, out oReserved);
			SyntaxEditor2.GetParameter(SyntaxEditorAdv.Parameters.AssemblyName, out oAssemblyNameSecond, out oReserved);
		}
	}
}
