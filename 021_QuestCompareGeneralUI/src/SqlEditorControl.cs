/*
 * Turns a RichTextBox into a SQL editor that re-styles its whole content each time the text
 * changes. Keyword groups and the styles for string literals and comments are read once, at
 * construction, from an XML file into a KeyWordCollection. On each change the plain text is copied
 * into m_text and cut into blocks by nextBlock. Each block is styled through the nested
 * RtfBuilder, which writes RTF control words and a color table, and the result replaces the
 * control's Rtf. m_formatMode marks that rebuild so the control's own text writes are not
 * formatted again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Collections.Specialized;

namespace Quest.Compare.General.UI 
{
	/// <summary>
	/// RichTextBox with SQL syntax highlighting.
	/// </summary>
	public class SqlEditorControl : System.Windows.Forms.RichTextBox
	{
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Filled by ParseXML and looked up by word for each Word block.
		/// </summary>
		private KeyWordCollection m_collection;
		/// <summary>
		/// A relative path, so it resolves against the process's current directory unless the other
		/// constructor replaces it.
		/// </summary>
		private string m_xmlFileName="SqlEditor.xml";
		private RtfBuilder m_rtfBuilder;
		/// <summary>
		/// Snapshot of the plain text being formatted; it is set just before formatText and reset
		/// to null afterwards.
		/// </summary>
		private string m_text=String.Empty;
		/// <summary>
		/// True only while formatText rebuilds the content; OnTextChanged and the Text setter check
		/// it so they do not format their own writes.
		/// </summary>
		private bool m_formatMode=false;

		public SqlEditorControl()
		{
			// ??? ????? ??? ??????? ????? ???????
			InitializeComponent();
			AdditionalConstructor();
		}

		public SqlEditorControl(string XMLFile)
		{
			// ??? ????? ??? ??????? ????? ???????
			InitializeComponent();
			m_xmlFileName=XMLFile;
			AdditionalConstructor();
		}

		private void AdditionalConstructor()
		{
			m_collection = new KeyWordCollection();
			// A failure to open the file, such as a missing file, is swallowed by the outer catch
			// and leaves the collection empty. A failure while parsing is shown in a message box
			// instead, and nodes after the failing one are skipped.
			if(!DesignMode)
			{
				try
				{
					
					if(m_xmlFileName!=String.Empty)
					{
						using(System.IO.StreamReader sr = new System.IO.StreamReader(m_xmlFileName))
						{
							try
							{
								XmlTextReader _reader = new XmlTextReader(sr); 
								// With no resolver, external DTDs and entities referenced by the
								// file are not fetched.
								_reader.XmlResolver = null;
								XmlDocument _document = new XmlDocument(); 
								_document.XmlResolver = null;

								_document.Load(_reader);

								XmlElement _root = _document.DocumentElement;

								if (_root.HasChildNodes)
								{
									// Each direct child of the root is one style group handled by
									// ParseXML.
									foreach(XmlNode node in _root.ChildNodes)
									{
										ParseXML(node);
									}//End foreach
								}//End if(_root.HasChildNodes)
							}
							catch(Exception ex)
							{
								MessageBox.Show(ex.Message);
							}
						}
					}//End if
				}
				catch
				{
				}

			}
			this.CreateControl();//????? ??? ???? ???????
		}//End AdditionalConstructor

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}//End if
			}//End if
			base.Dispose( disposing );
		}//End Dispose

		enum BlockType {EndOfString, Word, Delimiter, Remark, String};
		enum CharType {Unknown, Word, Special};

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			//
			// SqlEditorControl
			//
			
		}
		#endregion

		public  KeyWordCollection KeyWordCollection
		{
			get
			{
				return m_collection;
			}
		}

		public override string Text 
		{ 
			get
			{
				return base.Text;
			}
			set
			{
				// Outside a rebuild, assigning Text formats the new value and raises TextChanged
				// once from the finally block, even if formatting throws; during a rebuild the
				// value goes straight to the base.
				if(m_formatMode)
				{
					base.Text=value;
				}
				else
				{
					m_text=value;
					try
					{
						formatText();
					}
					finally
					{
						m_text=null;
						base.OnTextChanged(EventArgs.Empty);
					}
				}
			}
		}
		/// <summary>
		/// Reads one group element: a name, two colors by name and four boolean flags, each empty
		/// or false when absent. A name of strings or remarks, in any letter case, sets the style
		/// for literals or comments; any other name turns the element's text into keywords sharing
		/// that style. bool.Parse throws for anything but true or false, which ends loading.
		/// </summary>
		private void ParseXML(XmlNode node)
		{
			string name=String.Empty;

			if(node.Attributes==null)
				return;

			if(node.Attributes["name"]!=null)
				name=node.Attributes["name"].Value;

			Color fclr=Color.Empty;
			if(node.Attributes["forecolor"]!=null)
				fclr=Color.FromName(node.Attributes["forecolor"].Value);

			Color bclr=Color.Empty;
			if(node.Attributes["backcolor"]!=null)
				bclr=Color.FromName(node.Attributes["backcolor"].Value);

			bool b=false;
			if(node.Attributes["bold"]!=null)
				b=bool.Parse(node.Attributes["bold"].Value);

			bool i=false;
			if(node.Attributes["italic"]!=null)
				i=bool.Parse(node.Attributes["italic"].Value);

			bool u=false;
			if(node.Attributes["underline"]!=null)
				u=bool.Parse(node.Attributes["underline"].Value);

			bool w=false;
			if(node.Attributes["underwave"]!=null)
				w=bool.Parse(node.Attributes["underwave"].Value);

			if(name.ToLower()=="strings")
			{
				m_collection.StringsItem.ForeColor=fclr;
				m_collection.StringsItem.BackColor=bclr;
				m_collection.StringsItem.IsBold=b;
				m_collection.StringsItem.IsItalic=i;
				m_collection.StringsItem.IsUnderLine=u;
				m_collection.StringsItem.IsUnderWave=w;
			}
			else if(name.ToLower()=="remarks")
			{
				m_collection.RemarksItem.ForeColor=fclr;
				m_collection.RemarksItem.BackColor=bclr;
				m_collection.RemarksItem.IsBold=b;
				m_collection.RemarksItem.IsItalic=i;
				m_collection.RemarksItem.IsUnderLine=u;
				m_collection.RemarksItem.IsUnderWave=w;
			}
			else
			{
				// Line breaks become spaces and tabs are removed before splitting on spaces, so
				// SELECT, a CR LF, a tab and FROM yield the two words SELECT and FROM; empty
				// pieces from repeated spaces are skipped.
				string[] words=node.InnerText.Replace("\r\n"," ").Replace("\t","").Split(' ');

				foreach(string word in words)
				{
					if(word.Trim()!=String.Empty)
					{
						KeyWordItem item=new KeyWordItem(word.Trim());

						item.ForeColor=fclr;
						item.BackColor=bclr;
						item.IsBold=b;
						item.IsItalic=i;
						item.IsUnderLine=u;
						item.IsUnderWave=w;

						m_collection.Add(item);
					}//End if
				}//End foreach
			}//End else
		}//End ParseXML

		/// <summary>
		/// Handles user edits by formatting the current text, then passes the event on even if
		/// formatting fails. During a rebuild it returns without raising the event.
		/// </summary>
		protected override void OnTextChanged(EventArgs e)
		{
			if(m_formatMode)
			{
				return ;
			}
			m_text=base.Text;
			try
			{
				formatText();
			}
			finally
			{
				m_text=null;
				base.OnTextChanged(e);
			}
		}//OnTextChanged

		private void formatText()
		{
			// Locking on the control keeps two calls from rebuilding the content at the same time.
			lock(this)
			{
				// The selection is saved here and restored in the finally block, so the caret
				// stays where the user left it after the content is replaced.
				int pos=SelectionStart;
				int len=SelectionLength;
				if(pos==-1)
					pos=0;
				if(len==-1)
					len=0;

				m_formatMode=true;
				
				// Clearing first makes the Rtf read below the RTF of an empty document, which
				// RtfBuilder uses as a template.
				Text="";
				try
				{
					// Null or whitespace-only text is put back unformatted.
					if(m_text==null || m_text.Trim()==String.Empty)
					{
						Text=m_text;
						return;
					}//End if

					m_rtfBuilder=new RtfBuilder();
					m_rtfBuilder.Initialize(Rtf,m_text.Length);
				
					int first=0,last=0;
					bool cont=true;
				
					while(cont)
					{	
						// first and last carry over between calls, so each block starts where the
						// previous one ended.
						BlockType bt=nextBlock(ref first,ref last);
					
						switch(bt)
						{
							case BlockType.EndOfString:
								cont=false;
								break;
							case BlockType.Delimiter:
								// Delimiters and unknown words go back to default formatting.
								// Comments, strings and keywords set each attribute, and
								// RtfBuilder writes only the attributes that differ from the
								// current state.
								m_rtfBuilder.Reset();
								m_rtfBuilder.Append(m_text.Substring(first,last-first));
								break;
							case BlockType.Remark:
								m_rtfBuilder.ForeColor=m_collection.RemarksItem.ForeColor;
								m_rtfBuilder.BackColor=m_collection.RemarksItem.BackColor;
								m_rtfBuilder.IsBold=m_collection.RemarksItem.IsBold;
								m_rtfBuilder.IsItalic=m_collection.RemarksItem.IsItalic;
								m_rtfBuilder.IsUnderLine=m_collection.RemarksItem.IsUnderLine;	
								m_rtfBuilder.IsUnderWave=m_collection.RemarksItem.IsUnderWave;
								m_rtfBuilder.Append(m_text.Substring(first,last-first));
								break;
							case BlockType.String:
								m_rtfBuilder.ForeColor=m_collection.StringsItem.ForeColor;
								m_rtfBuilder.BackColor=m_collection.StringsItem.BackColor;
								m_rtfBuilder.IsBold=m_collection.StringsItem.IsBold;
								m_rtfBuilder.IsItalic=m_collection.StringsItem.IsItalic;
								m_rtfBuilder.IsUnderLine=m_collection.StringsItem.IsUnderLine;
								m_rtfBuilder.IsUnderWave=m_collection.StringsItem.IsUnderWave;
								m_rtfBuilder.Append(m_text.Substring(first,last-first));
								break;
							case BlockType.Word:
								KeyWordItem keyword=m_collection[m_text.Substring(first,last-first)];
								if(keyword!=null)
								{
									m_rtfBuilder.ForeColor=keyword.ForeColor;
									m_rtfBuilder.BackColor=keyword.BackColor;
									m_rtfBuilder.IsBold=keyword.IsBold;
									m_rtfBuilder.IsItalic=keyword.IsItalic;
									m_rtfBuilder.IsUnderLine=keyword.IsUnderLine;
									m_rtfBuilder.IsUnderWave=keyword.IsUnderWave;
									// The keyword's own stored text is written, not the typed
									// substring.
									m_rtfBuilder.Append(keyword.Word);
								}
								else
								{
									m_rtfBuilder.Reset();
									m_rtfBuilder.Append(m_text.Substring(first,last-first));
								}//End else
								break;
						}

					}//End while(cond)
					// Ends in default formatting before the template's head and tail are added.
					m_rtfBuilder.Reset();
					Rtf=m_rtfBuilder.Complete();
				}
				finally
				{
					m_rtfBuilder=null;
					m_formatMode=false;
					Select(pos,len);
				}
			}//End lock
		}//End formatText

		/// <summary>
		/// Returns the kind of the next block and moves beg and end to its bounds, with end
		/// exclusive. For SELECT 'ab' -- c, successive calls give Word 0-6, Delimiter 6-7, String
		/// 7-11, Delimiter 11-12 and Remark 12-16, then EndOfString.
		/// </summary>
		private BlockType nextBlock(ref int beg, ref int end)
		{
			beg=end;
			end++;
			if(beg>=m_text.Length)
			{
				return BlockType.EndOfString;
			}//End if

			// A quote with no closing quote runs the string to the end of the text.
			if(m_text[beg]=='\'') // String
			{
				while(end<m_text.Length && m_text[end]!='\'')
					end++;
				if(end<m_text.Length)
					end++;

				return BlockType.String;
			}//End if


			// A bracketed name ends at a ']', which is included, or just before a line break. It
			// is returned as a Delimiter, so it is never looked up as a keyword.
			if(m_text[beg]=='[')
			{
				while(end<m_text.Length && m_text[end]!='\r' && m_text[end]!='\n' && m_text[end]!=']')
					end++;
				if(end<m_text.Length && m_text[end]!='\r' && m_text[end]!='\n')
					end++;

				return BlockType.Delimiter;
			}//End if

			// A line comment stops before CR or LF, which then begin the next block.
			if(m_text[beg]=='-' && beg+1<m_text.Length && m_text[beg+1]=='-') // Remark
			{
				end++;
				while(end<m_text.Length && m_text[end]!='\r' && m_text[end]!='\n')
					end++;
				return BlockType.Remark;
			}//End if

			if(m_text[beg]=='/' && beg+1<m_text.Length && m_text[beg+1]=='*') // Remark
			{
				end=end+2;
				while(end<m_text.Length && (m_text[end-1]!='*' || m_text[end]!='/'))// и последний символ случайно не /
					end++;
				if(end<m_text.Length)
					end++;
				if(end>m_text.Length)
					end=m_text.Length;
				return BlockType.Remark;
			}//End if

			if(getCharType(m_text[beg])  == CharType.Word)
			{
				while(end<m_text.Length && getCharType(m_text[end])==CharType.Word)
					end++;
				return BlockType.Word;
			}//End if

			// A single operator character becomes its own Word block, so it can be styled if it is
			// listed as a keyword.
			if(getCharType(m_text[beg])  == CharType.Special)
			{
				return BlockType.Word;
			}//End if

			// Spaces, commas, parentheses and any other unclassified characters are grouped into
			// one plain block.
			while(end<m_text.Length && getCharType(m_text[end])==CharType.Unknown)
				end++;
			return BlockType.Delimiter;
		}//End nextBlock

		/// <summary>
		/// Latin and basic Cyrillic letters, digits, underscore, at sign and hash build words; the
		/// listed operator and bracket characters are Special; everything else is Unknown.
		/// </summary>
		private CharType getCharType(char ch)
		{
			if(ch>='0' && ch<='9' ||
				ch>='a' && ch<='z' ||
				ch>='A' && ch<='Z' || // English alphabet
				ch>='а' && ch<='я' ||
				ch>='А' && ch<='Я' || // Russian alphabet
				ch=='_' ||ch=='@' || ch=='#')
				return CharType.Word;	

			if(ch=='+' || ch=='-' || ch=='*' || ch=='&' || ch=='|' || ch=='^' ||
				ch=='~' || ch=='=' || ch=='>' || ch=='<' || ch=='[' || ch==']' ||
				ch=='{' || ch=='}' || ch=='\'' || ch=='\"' || ch=='\\' || ch=='/' ||
				ch=='!' || ch=='$' || ch=='%' || ch=='?' || ch==':' || ch==';'
				)
			{
				return CharType.Special;			
			}//End if

			return CharType.Unknown;
		}//End getCharType
		//--------------------- RtfBuilder class ----------------------------//
		private class RtfBuilder
		{
			/// <summary>
			/// Each style setter writes an RTF control word only when the value changes, so the
			/// builder tracks the formatting in effect at the end of its output.
			/// </summary>
			public RtfBuilder()
			{}

			private bool m_bold=false;
			public bool IsBold
			{
				get
				{
					return m_bold;
				}
				set
				{
					if(m_bold!=value)
					{
						if(value)
						{
							m_text.Append(@"\b ");
						}
						else
						{
							m_text.Append(@"\b0 ");
						}
					}
					m_bold=value;
				}
			}

			private bool m_italic=false;
			public bool IsItalic
			{
				get
				{
					return m_italic;
				}
				set
				{
					if(m_italic!=value)
					{
						if(value)
						{
							m_text.Append(@"\i ");
						}
						else
						{
							m_text.Append(@"\i0 ");
						}
					}
					m_italic=value;
				}
			}

			private bool m_underline=false;
			public bool IsUnderLine
			{
				get
				{
					return m_underline;
				}
				set
				{
					if(m_underline!=value)
					{
						if(value)
						{
							m_text.Append(@"\ul ");
							// In RTF, ul and ulwave replace each other, so switching one on marks
							// the other off without writing ulnone.
							m_underwave=false;
						}
						else
						{
							m_text.Append(@"\ulnone ");
						}
					}
					m_underline=value;
				}
			}//End IsUnderLine

			private bool m_underwave=false;
			public bool IsUnderWave
			{
				get
				{
					return m_underwave;
				}
				set
				{
					if(m_underwave!=value)
					{
						if(value)
						{
							m_text.Append(@"\ulwave ");
							m_underline=false;
						}
						else
						{
							m_text.Append(@"\ulnone ");
						}
					}//End if
					m_underwave=value;
				}
			}//End IsUnderWave
			private Color m_foreColor=Color.Empty;
			public Color ForeColor
			{
				get
				{
					return m_foreColor;
				}
				set
				{
					if(value!=m_foreColor)
					{
						// Color.Empty maps to index 0, the default color.
						if(value==Color.Empty)
						{
							m_text.Append(@"\cf0 ");
						}
						else if(m_colors.Contains(value))
						{
							m_text.Append(@"\cf"+(string)m_colors[value]);
						}
						else
						{
							// Color-table indexes start at 1 and are shared by foreground and
							// background. The trailing space ends the control word. For example, a
							// first new color of pure red gets index 1, adds a table entry with
							// red 255, green 0 and blue 0, and writes cf1 into the text.
							string newindex=(m_colors.Count+1)+@" ";
							string newcolor=@"\red"+value.R+@"\green"+value.G+@"\blue"+value.B+@";";
							m_colors.Add(value,newindex);
							m_colortable+=newcolor;
							m_text.Append(@"\cf"+newindex);
						}//End if
						m_foreColor=value;
					}//End if
				}
			}//End ForeColor

			private Color m_backColor=Color.Empty;
			public Color BackColor
			{
				get
				{
					return m_backColor;
				}
				set
				{
					if(value!=m_backColor)
					{
						if(value==Color.Empty)
						{
							m_text.Append(@"\highlight0 ");
						}
						else if(m_colors.Contains(value))
						{
							m_text.Append(@"\highlight"+(string)m_colors[value]);
						}
						else
						{
							string newindex=(m_colors.Count+1)+@" ";
							string newcolor=@"\red"+value.R+@"\green"+value.G+@"\blue"+value.B+@";";
							m_colors.Add(value,newindex);
							m_colortable+=newcolor;
							m_text.Append(@"\highlight"+newindex);
						}//End if
						m_backColor=value;
					}//End if
				}
			}//End BackColor

			/// <summary>
			/// Maps each color used so far to its table index string.
			/// </summary>
			private ListDictionary m_colors=new ListDictionary();
			private string m_colortable=string.Empty;
			private string m_rtfBase=string.Empty;
			private StringBuilder m_text;
			/// <summary>
			/// Must be called before any other member. It starts a fresh color table and output,
			/// with capacity set to the text length plus 10% plus 100, e.g. 1200 for 1000
			/// characters.
			/// </summary>
			public void Initialize(string rtfBase, int capacity)
			{
				m_foreColor=Color.Empty;
				m_backColor=Color.Empty;
				m_colors.Clear();
				m_colortable=string.Empty;
				m_rtfBase=rtfBase;
				m_text=new StringBuilder((int)(capacity*1.1)+100);
			}

			public void Reset()
			{
				this.ForeColor=Color.Empty;
				this.BackColor=Color.Empty;
				this.IsBold=false;
				this.IsItalic=false;
				this.IsUnderLine=false;
				this.IsUnderWave=false;
			}
			/// <summary>
			/// Backslashes are doubled first so the escapes added afterwards are not doubled again.
			/// CR is dropped, LF becomes a par control word plus a line break, and braces are
			/// escaped with a backslash.
			/// </summary>
			public void Append(string text)
			{
				m_text.Append(text.Replace(@"\",@"\\").Replace("\r","").Replace("\n","\\par\r\n").Replace("{","\\{").Replace("}","\\}"));
			}
			public string Complete()
			{
				// The template is split a fixed distance before its last closing brace. The head
				// gets the color table inserted before viewkind, which the template must contain,
				// and the formatted body goes between head and tail.
				string first=m_rtfBase.Substring(0,m_rtfBase.LastIndexOf('}')-6)+' ';
				string last=m_rtfBase.Substring(m_rtfBase.LastIndexOf('}')-6);
				first=first.Insert(first.IndexOf(@"\viewkind"),@"{\colortbl;"+m_colortable+"}\r\n");
				m_text.Insert(0,first);
				m_text.Append(last);
				return m_text.ToString();
			}
		}//End class RtfBuilder
	}//End class SqlEditorControl
}
