/*
 * Represents one entry in a code-completion list and writes itself into the editor when chosen.
 * The constructors fill the text, caption, sort key and combine mode, either directly, from a code
 * snippet, or from a metadata object whose datatype and comment are formatted by the static
 * helpers. InsertItem first deletes the typed fragment. It then activates a snippet, either the
 * stored one or one built from SnippetXmlTemplate for select-from and WHERE lists, or it inserts
 * plain text through ReplaceSelectedText, which adjusts that text to the keywords and @ signs
 * before the caret. GetChildItems reparses the document as if the item were followed by a dot and
 * passes the resulting chunk to the dialect to list the item's members.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using ActiproSoftware.SyntaxEditor;
using Quest.Toad.Db;
using Quest.Toad.Editor;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using System.Xml;
using System.Text.RegularExpressions;
using Quest.Toad.Processing;
using DevExpress.XtraTreeList.Nodes;

namespace Quest.Toad.CodeInsight {
	public class InsightItem : IInsightItem, IComparable {

		/// <summary>
		/// Skeleton that InsertItem fills at run time: Title, Code and Declarations are found by
		/// XPath under this namespace, so the element names and namespace must stay in step with
		/// those queries.
		/// </summary>
		public static readonly string SnippetXmlTemplate = "<CodeSnippets xmlns=\"http://schemas.microsoft.com/VisualStudio/2005/CodeSnippet\">\n" +
	"	<CodeSnippet Format=\"1.0.0\">\n" +
	"		<Header>\n" +
	"			<Title/>\n" +
	"			<Description/>\n" +
	"			<SnippetTypes>\n" +
	"				<SnippetType>Expansion</SnippetType>\n" +
	"			</SnippetTypes>\n" +
	"		</Header>\n" +
	"		<Snippet>\n" +
	"			<Declarations/>\n" +
	"			<Code Language=\"SQL\"/>\n" +
	"		</Snippet>\n" +
	"	</CodeSnippet>\n" +
	"</CodeSnippets>";
		private readonly int imageIndex;
		private InsightItemTypeEnum insightType;
		private ToadObjectType objectType;
		private readonly CodeSnippet snippet;
		private string text;
		private string caption;
		private string sort;
		private readonly string description;
		private IncludeCombine combine;
		private bool canExpand;
		/// <summary>
		/// Null unless set by a constructor; while null, CanCombine derives its answer from the
		/// snippet and the combine mode.
		/// </summary>
		private bool? canCombine;
        private SnippetTypeEnum snippetType;
        private bool smartProcessDboSchema = false;
		public SnippetTypeEnum SnippetType
		{
			get
			{
				return snippetType;
			}
		}

		public int Padding { get; set; }

		public int ImageIndex {
			get {
				return imageIndex;
			}
		}

		public InsightItemTypeEnum InsightType
		{
			get {
				return insightType;
			}
			set
			{
				insightType = value;
			}
		}

		public ToadObjectType ObjectType
		{
			get
			{
				return objectType;
			}
		}

		/// <summary>
		/// Returns the same value as Caption.
		/// </summary>
		public string EstimatedCaption {
			get {
				return caption;
			}
		}

		public string Caption {
			get {
				return caption;
			}
		}

		public string Text {
			get {
				return text;
			}
		}

		public string DataType {
			get
			{
				return datatype;
			}
		}

		public bool Snippet {
			get {
				return snippet != null;
			}
		}

		public CodeSnippet CodeSnippet {
			get {
				return snippet;
			}
		}

		public string Sort {
			get {
				return sort;
			}
		}

		public IncludeCombine Combine
		{
			get {
				return combine;
			}
			set
			{
				combine = value;
			}
		}

		public string Description
		{
			get {
				return description;
			}
		}

		internal bool SmartProcessDboSchema
		{
			get {
				return smartProcessDboSchema;
			}
			set {
				smartProcessDboSchema = value;
			}
		}

		public bool CanCombine {
			get
			{
				if (canCombine.HasValue)
				{
					return canCombine.Value;
				}
				// An explicitly given value wins. Otherwise only plain-text items whose combine
				// mode is not None can be joined with other selected items.
				return !Snippet && combine != IncludeCombine.None;
			}
		}

		public void ForceUncombine()
		{
			combine = IncludeCombine.None;
		}

		public bool CanExpand
		{
			get
			{
				return canExpand;
			}
		}

		/// <summary>
		/// Applied to all three strings so display, sorting and insertion stay in step, e.g.
		/// prepend "dbo." to "Orders" gives "dbo.Orders" in each.
		/// </summary>
		public void PrependQualifier(string prepend)
		{
			sort = prepend + sort;
			text = prepend + text;
			caption = prepend + caption;
		}

		public InsightItem(int imageIndex, InsightItemTypeEnum insightType, ToadObjectType objectType, string text, IncludeInsight insight)
		{
			this.imageIndex = imageIndex;
			this.insightType = insightType;
			this.objectType = objectType;
			// Text, caption and sort key all start as the same string; with no insight, combining
			// defaults to Comma and expansion is off.
			this.text = caption = sort = text;
			combine = insight != null ? insight.Combine : IncludeCombine.Comma;
			canExpand = insight != null ? insight.AddDot : false;
		}

		public InsightItem(int imageIndex, InsightItemTypeEnum insightType, ToadObjectType objectType, string text, string caption, IncludeInsight insight, IncludeCombine combine, bool canCombine)
		{
			this.imageIndex = imageIndex;
			this.insightType = insightType;
			this.objectType = objectType;
			this.text = text;
			this.sort = text;
			this.caption = caption;
			// Here caption names the parameter, so the caption field keeps the caption argument,
			// while text and sort both end up as the text argument.
			this.text = caption = sort = text;
			this.combine = combine;
			// Combine and canCombine come from the arguments rather than the insight, so
			// CanCombine returns this value whether or not the item is a snippet.
			this.canCombine = canCombine;
			canExpand = insight != null ? insight.AddDot : false;
		}

        public InsightItem(int imageIndex, InsightItemTypeEnum insightType, ToadObjectType objectType, string text, string caption, IncludeInsight insight, IncludeCombine combine, bool canCombine, string relativeKeyword)
            :this(imageIndex, insightType,objectType,text,caption,insight,combine,canCombine)
        {
            // Read only by ReplaceSelectedText for LengthForType items, to find the keyword the
            // inserted length belongs to.
            this.relativeKeyword = relativeKeyword;
        }
		public InsightItem(int imageIndex, InsightItemTypeEnum insightType, ToadObjectType objectType, string text, string sort, IncludeInsight insight)
		{
			this.imageIndex = imageIndex;
			this.insightType = insightType;
			this.objectType = objectType;
			this.text = caption = text;
			this.sort = sort;
			combine = insight != null ? insight.Combine : IncludeCombine.Comma;
			canExpand = insight != null ? insight.AddDot : false;
		}

		public InsightItem(int imageIndex, InsightItemTypeEnum insightType, ToadObjectType objectType, string text, string sort, string caption, IncludeInsight insight)
		{
			this.imageIndex = imageIndex;
			this.insightType = insightType;
			this.objectType = objectType;
			this.text = text;
			this.caption = caption;
			this.sort = sort;
			combine = insight != null ? insight.Combine : IncludeCombine.Comma;
			canExpand = insight != null ? insight.AddDot : false;
		}

		/// <summary>
		/// Snippet item: caption and sort key come from the snippet title and the text field is
		/// left unset, so insertion and GetTextInsert go through the snippet.
		/// </summary>
		public InsightItem(int imageIndex, InsightItemTypeEnum insightType, ToadObjectType objectType, CodeSnippet snippet, IncludeInsight insight)
		{
			this.imageIndex = imageIndex;
			this.insightType = insightType;
			this.objectType = objectType;
			this.snippet = snippet;
			caption = snippet.Title;
			sort = snippet.Title;
			description = snippet.Description;
			combine = insight != null ? insight.Combine : IncludeCombine.Comma;
			canExpand = insight != null ? insight.AddDot : false;
		}

		public InsightItem(int imageIndex, InsightItemTypeEnum insightType, ToadObjectType objectType, SnippetTypeEnum snippetType, string text, string sort, string caption, IncludeInsight insight)
			: this(imageIndex, insightType, objectType, snippetType, text, sort, caption, null, string.Empty, insight)
		{
		}

		public InsightItem(int imageIndex, InsightItemTypeEnum insightType, ToadObjectType objectType, SnippetTypeEnum snippetType, string text, string sort, string caption, string description, string datatype, IncludeInsight insight)
		{
			this.imageIndex = imageIndex;
			this.insightType = insightType;
			this.objectType = objectType;
			this.datatype = datatype;
			this.snippetType = snippetType;
			// For PlainSnippet the text must be snippet XML; LoadXml throws on malformed input,
			// and if it holds no snippet the item keeps a null snippet and behaves as plain text
			// containing that XML.
			if (snippetType==SnippetTypeEnum.PlainSnippet)
			{
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(text);
				CodeSnippet[] cs=CodeSnippet.LoadFromXml(doc, false);
				if (cs.Length>0)
				{
					snippet = cs[0];
				}
			}
			else
				snippet = null;
			this.text = text;
			this.caption = caption;
			this.sort = sort;
			this.description = description;
			combine = insight != null ? insight.Combine : IncludeCombine.Comma;
			canExpand = insight != null ? insight.AddDot : false;
		}

		/// <summary>
		/// Object type, description and datatype are all derived from the metadata object.
		/// </summary>
		public InsightItem(int imageIndex, SnippetTypeEnum snippetType, string text, string sort, string caption, ITrl desctrl, IncludeInsight insight) 
			: this(imageIndex, InsightItemTypeEnum.ToadObjectType, Connection.GetToadObjectType(desctrl), snippetType, text, sort, caption, GetComment(desctrl), GetDatatype(desctrl), insight)
		{
		}

		public InsightItem(int imageIndex, SnippetTypeEnum snippetType, string text, string sort, string caption, ITrl desctrl, bool canExpand)
			: this(imageIndex, InsightItemTypeEnum.ToadObjectType, Connection.GetToadObjectType(desctrl), snippetType, text, sort, caption, GetComment(desctrl), GetDatatype(desctrl), null)
		{
			// Passing null as the insight makes combine Comma, then the expand flag is taken from
			// the argument instead.
			this.canExpand = canExpand;
		}

		/// <summary>
		/// Appends the formatted datatype when there is one, e.g. caption "Id" with datatype "IN
		/// int" gives "Id - IN int" if the format is used as written.
		/// </summary>
		public static string GetCaption(string caption, ITrl desctrl)
		{

			string datatype = GetDatatype(desctrl);
			if (string.IsNullOrEmpty(datatype))
			{
				return caption;
			}
			else
			{
				return Global.GetString(typeof(InsightItem), "{0} - {1}", new object[] { caption, datatype });
			}
		}

		/// <summary>
		/// The format "{1} {0}" puts the direction word first, e.g. an input parameter of type int
		/// gives "IN int"; other directions give the bare datatype, and objects without a datatype
		/// give an empty string.
		/// </summary>
		public static string GetDatatype(ITrl desctrl)
		{
			ITrlDatatype descdt = desctrl as ITrlDatatype;
			string datatype = string.Empty;
			if (descdt != null)
			{
				switch (descdt.Direction)
				{
					case ParameterDirection.Input:
						datatype = Global.GetString(typeof(InsightItem), "{1} {0}", new object[] { descdt.Datatype, "IN" });
						break;
					case ParameterDirection.Output:
						datatype = Global.GetString(typeof(InsightItem), "{1} {0}", new object[] { descdt.Datatype, "OUT" });
						break;
					case ParameterDirection.InputOutput:
						datatype = Global.GetString(typeof(InsightItem), "{1} {0}", new object[] { descdt.Datatype, "INOUT" });
						break;
					default:
						datatype = descdt.Datatype;
						break;
				}
			}
			return datatype;
		}

		public static string GetComment(ITrl trl)
		{
			// An empty comment is normalised to null so callers only need one check.
			string comment = trl.Comment();
			if (string.IsNullOrEmpty(comment))
			{
				return null;
			}
			else
			{
				return comment;
			}
		}

		/// <summary>
		/// Datatype and comment are combined as "IN int -- Primary key" when both exist, the
		/// datatype alone when there is no comment, and null when both are empty.
		/// </summary>
		public static string GetDescription(ITrl desctrl)
		{
			ITrlComment desc = desctrl as ITrlComment;
			ITrlDatatype descdt = desctrl as ITrlDatatype;
			string datatype = null;
			if (descdt != null)
			{
				switch (descdt.Direction)
				{
					case ParameterDirection.Input:
						datatype = Global.GetString(typeof(InsightItem), "{1} {0}", new object[] { descdt.Datatype, "IN" });
						break;
					case ParameterDirection.Output:
						datatype = Global.GetString(typeof(InsightItem), "{1} {0}", new object[] { descdt.Datatype, "OUT" });
						break;
					case ParameterDirection.InputOutput:
						datatype = Global.GetString(typeof(InsightItem), "{1} {0}", new object[] { descdt.Datatype, "INOUT" });
						break;
					default:
						datatype = descdt.Datatype;
						break;
				}
			}
			string comment = desc != null ? desc.Comment : null;
			if (string.IsNullOrEmpty(comment))
			{
				if (datatype != null)
				{
					comment = datatype;
				}
			}
			else if (datatype != null)
			{
				comment = Global.GetString(typeof(InsightItem), "{1} -- {0}", new object[] { comment, datatype });
			}
			if (!string.IsNullOrEmpty(comment))
			{
				return comment;
			}
			else
			{
				return null;
			}
		}

		public override string ToString()
		{
			return caption;
		}

		/// <summary>
		/// Orders items by sort key; the argument must be an IInsightItem or the cast throws.
		/// </summary>
		int IComparable.CompareTo(object obj)
		{
			IInsightItem target = (IInsightItem)obj;
			return Sort.CompareTo(target.Sort);
		}

		public virtual void InsertItem(EditorControl control, int offset, int deleteLength, IInsightItem[] otherItems)
		{
			// Set only when a schema prefix typed by the user has to be kept in front of the
			// inserted name.
			string dboSchema = string.Empty;
			if (deleteLength > 0)
			{
				if (smartProcessDboSchema)
				{
					string checkInsideText = control.Editor.Document.GetSubstring(offset, deleteLength);
					// If the fragment being replaced is just "dbo." or "[dbo]." and the item is
					// not the schema itself, the prefix is kept, so picking "Orders" yields
					// "dbo.Orders".
					if (string.Compare(checkInsideText, "dbo.", true) == 0 || string.Compare(checkInsideText, "[dbo].", true) == 0)
					{
						if (string.Compare(Text, "dbo.", true) != 0 && string.Compare(Text, "[dbo].", true) != 0)
						{
							dboSchema = checkInsideText;
						}
					}
					else if (checkInsideText.StartsWith("dbo.", StringComparison.OrdinalIgnoreCase) || checkInsideText.StartsWith("[dbo].", StringComparison.OrdinalIgnoreCase))
					{
						if (!Text.StartsWith("dbo.", StringComparison.OrdinalIgnoreCase) && !Text.StartsWith("[dbo].", StringComparison.OrdinalIgnoreCase))
						{
							// For a longer fragment such as "dbo.Ord", only the part up to and
							// including the first dot, "dbo.", is kept.
							dboSchema = checkInsideText.Substring(0, checkInsideText.IndexOf('.') + 1);
						}
					}
				}
				control.Editor.Document.DeleteText(DocumentModificationType.Normal, offset, deleteLength);
			}
			// A nonzero Padding inserts one space. When Padding is positive the caret moves past
			// it, so the item follows the space; when it is negative the item goes before the
			// space.
			if (Padding != 0)
			{
				control.Editor.Document.InsertText(DocumentModificationType.Normal, offset, " ");
				if (Padding > 0)
				{
					offset++;
				}
			}
			// Places an empty selection at the insertion point so the snippet activation or the
			// text replacement below acts there.
			control.Editor.SelectedView.Selection.SelectRange(offset, 0);
			if (snippetType == SnippetTypeEnum.SelectFromSnippet)
			{
				XmlDocument doc = new XmlDocument();
				doc.InnerXml = SnippetXmlTemplate;

				XmlNamespaceManager xnm = new XmlNamespaceManager(doc.NameTable);
				xnm.AddNamespace("cs", "http://schemas.microsoft.com/VisualStudio/2005/CodeSnippet");
				XmlElement descr = (XmlElement)doc.SelectSingleNode("/cs:CodeSnippets/cs:CodeSnippet/cs:Snippet/cs:Code", xnm);
				// Builds the code "$end$ FROM dbo.Orders", so after expansion the caret sits
				// before FROM, where the column list goes.
				descr.InnerText = string.Format("$end$ FROM {0}", dboSchema + text);

				XmlElement title = (XmlElement)doc.SelectSingleNode("/cs:CodeSnippets/cs:CodeSnippet/cs:Header/cs:Title", xnm);
				title.InnerText = Global.GetString(typeof(LanguageDialect), "Select from {0}", new object[] { dboSchema + text });

				CodeSnippet[] codeSnippets = CodeSnippet.LoadFromXml(doc, false);
				if (codeSnippets.Length > 0)
				{
					control.Editor.IntelliPrompt.CodeSnippets.Activate(codeSnippets[0]);
				}
			}
			else if (Snippet)
			{
				control.Editor.IntelliPrompt.CodeSnippets.Activate(CodeSnippet);
			}
			else if (otherItems != null && otherItems.Length > 0)
			{
				int numberParam = 1;
				// WHERE mode turns this item and every other selected item into one snippet, e.g.
				// "A = $P1$ AND B = $P2$", with each parameter defaulting to "?".
				if (Combine == IncludeCombine.Where)
				{
					StringBuilder sb = new StringBuilder(Text);
					XmlDocument doc = new XmlDocument();
					doc.InnerXml = SnippetXmlTemplate;

					XmlNamespaceManager xnm = new XmlNamespaceManager(doc.NameTable);
					xnm.AddNamespace("cs", "http://schemas.microsoft.com/VisualStudio/2005/CodeSnippet");
					XmlElement declarations = (XmlElement)doc.SelectSingleNode("/cs:CodeSnippets/cs:CodeSnippet/cs:Snippet/cs:Declarations", xnm);

					string id = string.Format("P{0}", numberParam++);
					XmlElement literal = LanguageDialect.CreateSnippetParameter(doc, id, null,"?");
					declarations.AppendChild(literal);
					sb.AppendFormat(" = ${0}$", id);
					foreach (IInsightItem item in otherItems)
					{
						id = string.Format("P{0}", numberParam++);
						literal = LanguageDialect.CreateSnippetParameter(doc, id, null, "?");
						declarations.AppendChild(literal);
						int index;
						string text = item.GetTextInsert(out index);
						sb.AppendFormat(" AND {0} = ${1}$", text, id);
					}

					XmlElement title = (XmlElement)doc.SelectSingleNode("/cs:CodeSnippets/cs:CodeSnippet/cs:Header/cs:Title", xnm);
					XmlElement descr = (XmlElement)doc.SelectSingleNode("/cs:CodeSnippets/cs:CodeSnippet/cs:Snippet/cs:Code", xnm);
					title.InnerText = descr.InnerText = sb.ToString();

					CodeSnippet[] codeSnippets = CodeSnippet.LoadFromXml(doc, false);
					if (codeSnippets.Length > 0)
					{
						control.Editor.IntelliPrompt.CodeSnippets.Activate(codeSnippets[0]);
					}
				}
				else
				{
					// Default mode joins the selected items with commas, e.g. "A, B, C", as plain
					// text.
					StringBuilder result = new StringBuilder(Text);
					if (otherItems != null)
					{
						foreach (IInsightItem sub in otherItems)
						{
							result.Append(", ");
							int index;
                            string text = sub.GetTextInsert(out index);
							result.Append(text);
						}
					}
                    ReplaceSelectedText(control, DocumentModificationType.Normal, result.ToString(), offset);
				}
			}
			else
			{
                ReplaceSelectedText(control, DocumentModificationType.Normal, dboSchema + Text, offset);
			}
		}

		/// <summary>
		/// Matches snippet placeholders such as $P1$ or $end$.
		/// </summary>
		static Regex parseCodeCompletion = new Regex(@"\$([a-z0-9]+)\$", RegexOptions.IgnoreCase);

		/// <summary>
		/// Replaces every placeholder with "?" and removes $end$, returning the caret position at
		/// $end$, or at the end of the text if there is none. For "SELECT $col$ FROM t WHERE
		/// $end$", $col$ shrinks the text by 4, so $end$ found at index 26 gives a caret of 22,
		/// which is the end of "SELECT ? FROM t WHERE ".
		/// </summary>
		public static string GetCodeSnippetTextInsert(CodeSnippet snippet, out int insert)
		{
			int removedOffset = 0;
			int pos = -1;
			string res = snippet.CodeText != null ? parseCodeCompletion.Replace(snippet.CodeText,
				delegate(Match match)
				{
					if (match.Groups[1].Value.ToLower() == "end")
					{
						pos = match.Index - removedOffset;
						return "";
					}
					// Match indexes refer to the original text, so the length lost to earlier
					// replacements is tracked to convert them into positions in the result.
					removedOffset = removedOffset + match.Value.Length - 1;
					return "?";
				}) : string.Empty;
			if (pos < 0)
			{
				pos = res.Length;
			};
			insert = pos;
			return res;
		}

		public string GetTextInsert(out int insert)
		{
			if (Snippet)
			{
				return GetCodeSnippetTextInsert(snippet, out insert);
			}
			// Plain items put the caret after the whole text.
			insert = Text.Length;
			return Text;
		}

        private void ReplaceSelectedText(EditorControl control, DocumentModificationType docModType, string text, int offset)
        {
            // Only the last 20 characters before the insertion point are looked at for keywords
            // and @ signs.
            int start = offset - 20;
            if (start < 0)
                start = 0;
            string prevText = control.Editor.Document.GetSubstring(start, offset - start);
            // For a length item after its keyword, e.g. "VARCHAR   ", the caret moves back over
            // the trailing whitespace (carriage returns ignored), so the length is inserted right
            // after the keyword and before the spaces, which are left in place.
            if (insightType == InsightItemTypeEnum.LengthForType && !string.IsNullOrEmpty(relativeKeyword) && prevText.Trim().EndsWith(relativeKeyword, true, System.Globalization.CultureInfo.InvariantCulture))
            {
                int removeWSLen=prevText.Length - prevText.TrimEnd(null).Length;
                if (removeWSLen != 0)
                {
                    string removeWS = prevText.Substring(prevText.Length - removeWSLen).Replace("\r", string.Empty);
                    control.Editor.SelectedView.Selection.SelectRange(offset - removeWS.Length, 0);
                }
                control.Editor.SelectedView.ReplaceSelectedText(docModType, text);
            }
            else
            {
                // After IN, ANY, SOME or ALL with no opening bracket yet, the text is wrapped as
                // "( text ) ".
                if (FindKeywordsWOBracket(prevText, new string[] { "IN", "ANY", "SOME", "ALL" }))
                {               
                    control.Editor.SelectedView.ReplaceSelectedText(docModType, "( " + text + " ) ");
                }
                else
                {
                    // When "@@" is already typed before the caret, the item's own "@@" is dropped;
                    // after that the single-@ check below no longer applies because the text no
                    // longer starts with "@".
                    if (text.StartsWith("@@") && !string.IsNullOrEmpty(prevText) && prevText.Length >= 2)
                    {
                        string doubleAt = control.Editor.Document.GetSubstring(offset - 2, 2);
                        if (doubleAt == "@@")
                        {
                            text = text.Substring(2);
                        }
                    }
                    // For "@x" after a typed "@", only "x" is inserted, so the "@" is not doubled.
                    if (text.StartsWith("@") && !string.IsNullOrEmpty(prevText))
                    {
                        string singleAt = control.Editor.Document.GetSubstring(offset - 1, 1);
                        if (singleAt == "@")
                        {
                            text = text.Substring(1);
                        }
                    }
                    control.Editor.SelectedView.ReplaceSelectedText(docModType, text);
                }
            }
        }

        /// <summary>
        /// Returns true when the latest standalone keyword in the text has no "(" anywhere after
        /// it.
        /// </summary>
        private static bool FindKeywordsWOBracket(string text, params string[] keywords)
        {
            if (string.IsNullOrEmpty(text))
                return false;
  
            if (keywords == null || keywords.Length < 1)
                return false;

            string foundKey = string.Empty;
            int foundPos = 0;
            foreach (string key in keywords)
            {
                // Only the last occurrence of each keyword is tested. A position of 0 is rejected
                // because the keyword needs whitespace on both sides, which also rejects IN inside
                // "JOIN".
                int lastPos = text.LastIndexOf(key, StringComparison.OrdinalIgnoreCase);
                if (lastPos > 0)
                {
                    System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex(@"["+ @"\s" + @"]" + key + @"[" + @"\s" + @"]", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    int i=re.Match(text, lastPos - 1).Index;
                    // When no match is found, Index is 0 and the keyword is dropped.
                    if ((i != lastPos && i != lastPos - 1) || i<1)
                        lastPos = -1;
                }
                // Of the accepted keywords, the one that occurs furthest right decides the result.
                if (lastPos > foundPos)
                {
                    foundPos = lastPos;
                    foundKey = key;
                }
            }
            if (!string.IsNullOrEmpty(foundKey))
            {
                for (int i = foundPos + 1; i < text.Length; i++)
                {
                    if (text[i] == '(')
                    { 
                        return false; //found keyword with bracket after it
                    }
                }
                return true; //not found bracket in the rest of text
            }
            return false;
        }

		private string datatype = string.Empty;
        private string relativeKeyword=string.Empty;
		public void GetChildItems(EditorControl editor, int startOffset, bool filtering, IInsightLookupRequest request)
		{
			int insert;
			// Child lookup works only when the caret lands at the end of the inserted text, i.e.
			// for plain items and snippets whose $end$ is last.
			string tn = this.GetTextInsert(out insert);
			if (insert != tn.Length)
			{
				request.Completed(false);
				return;
			}

			string testString = string.Format("{0}.", tn);
			Connection connection = (Connection)editor.Connection;
			if (connection == null && editor.EditorForm != null)
			{
				connection = (Connection)editor.EditorForm.Connection;
			}
			if (connection == null)
			{
				request.Completed(false);
				return;
			}
			using (Busy busy = new Busy())
			{
				// Builds a hypothetical document in which the typed fragment is replaced by
				// "name.", e.g. with startOffset 10 and caret 13, "Orders." goes in at 10 and find
				// becomes 17.
				string fullText = editor.Editor.Document.GetText(LineTerminator.Newline);
				int removeLen = editor.Editor.Caret.Offset - startOffset;
				fullText = fullText.Remove(startOffset, removeLen);
				fullText = fullText.Insert(startOffset, testString);
				int find = startOffset + testString.Length;
				Parser.IParserChunk select = null;
				// Keeps the last chunk that starts at or before the position after the dot; chunks
				// are assumed to come in offset order.
				foreach (Parser.IParserChunk work in connection.Parser.Chunks(fullText))
				{
					if (work.Offset > find)
						break;
					select = work;
				}
				if (select != null)
				{
					LanguageDialect dialect = connection.Scheme.CodeInsight(connection);
					int line;
					InsightLookupRequest ilr = request as InsightLookupRequest;
					TreeListNode parentNode = null;
					InsightItem parent = null;
					if (ilr != null)
					{
						parentNode = ilr.Tag as TreeListNode;
					}
					// The parent item comes from the tree node stored in the request's Tag. Its
					// object type and text are assigned to the dialect before GetInsight runs, or
					// reset to Unknown and empty when there is no parent.
					if (parentNode != null)
					{
						parent = parentNode.Tag as InsightItem;
					}
					if (parent == null)
					{
						dialect.ParentNodeType = ToadObjectType.Unknown;
						dialect.ParentObjectName = string.Empty;
					}
					else
					{
						dialect.ParentNodeType = parent.ObjectType;
						dialect.ParentObjectName = parent.Text;
					}
					dialect.GetInsight(connection, select, find, editor.ContextDatabase, out line, filtering, false, false, null, request);
					// Returns without calling Completed(false) here, leaving completion of the
					// request to the dialect's lookup.
					return;
				}
			}
			request.Completed(false);
		}

		/// <summary>
		/// The default start is ignored; the indent is the caption length plus one, e.g. "Orders"
		/// gives 7.
		/// </summary>
		public int ChildItemIndent(int defaultStart)
		{
			return Caption.Length + 1;
		}
	}
}
