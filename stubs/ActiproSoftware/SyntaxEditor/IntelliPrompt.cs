// Stand-in for Actipro SyntaxEditor: completion lists, code snippets, macro recording, printing
// and the editor's renderer settings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace ActiproSoftware.SyntaxEditor
{
    public class IntelliPrompt
    {
        internal IntelliPrompt(SyntaxEditor editor)
        {
            MemberList = new IntelliPromptMemberList(editor);
            CodeSnippets = new IntelliPromptCodeSnippets(editor);
        }

        public IntelliPromptMemberList MemberList { get; private set; }
        public IntelliPromptCodeSnippets CodeSnippets { get; private set; }
    }

    public class IntelliPromptMemberListItem
    {
        public IntelliPromptMemberListItem(string text, int imageIndex)
        {
            Text = text;
            ImageIndex = imageIndex;
        }

        public IntelliPromptMemberListItem(string text, int imageIndex, string description, string autoCompletePreText, string autoCompletePostText, object tag) : this(text, imageIndex)
        {
            Description = description;
            AutoCompletePreText = autoCompletePreText;
            AutoCompletePostText = autoCompletePostText;
            Tag = tag;
        }

        public string Description { get; set; }
        public string AutoCompletePostText { get; set; }

        public string Text { get; set; }
        public int ImageIndex { get; set; }
        public string AutoCompletePreText { get; set; }
        public object Tag { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }

    /// <summary>A list of words shown under the caret; choosing one puts it in place of the word being typed.</summary>
    public class IntelliPromptMemberList : List<IntelliPromptMemberListItem>
    {
        private readonly SyntaxEditor editor;
        private ListBox box;

        internal IntelliPromptMemberList(SyntaxEditor editor)
        {
            this.editor = editor;
        }

        public ImageList ImageList { get; set; }
        public bool Visible { get { return box != null && box.Visible; } }

        public void SetDefault(object scope, Keys keys)
        {
        }

        public void Show()
        {
            Abort();
            if (Count == 0) return;
            // The list is a plain ListBox that shows each item by its Text alone, with no
            // ImageList images or descriptions, and it takes the keyboard focus. The library's
            // member list draws item images and keeps the caret in the editor, selecting a
            // matching item as the user types.
            box = new ListBox { Width = 220, Height = Math.Min(160, (Count + 1) * editor.Font.Height) };
            foreach (var item in this) box.Items.Add(item);
            Rectangle caret = editor.SelectedView.GetCharacterBounds(editor.Caret.Offset);
            box.Location = new Point(caret.Left, caret.Bottom);
            box.SelectedIndex = 0;
            box.DoubleClick += (s, e) => Complete();
            box.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Tab) Complete(); else if (e.KeyCode == Keys.Escape) Abort(); };
            editor.Controls.Add(box);
            box.BringToFront();
            box.Focus();
        }

        private void Complete()
        {
            var item = (IntelliPromptMemberListItem)box.SelectedItem;
            Abort();
            if (item == null) return;
            IToken t = editor.SelectedView.GetPreviousToken();
            int caret = editor.Caret.Offset;
            int start = t != null && t.EndOffset == caret && t.Key == "IdentifierToken" ? t.StartOffset : caret;
            // Inserts Text and ignores AutoCompletePreText and AutoCompletePostText. When those
            // are set, the library inserts them before and after the caret instead.
            editor.Document.ReplaceText(DocumentModificationType.Typing, start, caret - start, item.Text);
            editor.Caret.Offset = start + item.Text.Length;
            editor.Focus();
        }

        public void Abort()
        {
            if (box == null) return;
            editor.Controls.Remove(box);
            box.Dispose();
            box = null;
        }
    }

    public class IntelliPromptCodeSnippets
    {
        private readonly SyntaxEditor editor;

        internal IntelliPromptCodeSnippets(SyntaxEditor editor)
        {
            this.editor = editor;
        }

        public CodeSnippet ActiveCodeSnippet { get; private set; }

        /// <summary>Inserts the snippet's code at the caret (around the selection for surround snippets).</summary>
        /// <summary>Replaces the word typed (offset, length) with the snippet.</summary>
        public void Activate(CodeSnippet snippet, int offset, int length)
        {
            editor.SelectedView.Selection.SelectRange(offset, length);
            Activate(snippet);
        }

        public void Activate(CodeSnippet snippet)
        {
            var args = new CodeSnippetEventArgs(snippet, snippet.CodeText);
            editor.RaiseCodeSnippetActivating(args);
            if (args.Cancel) return;
            ActiveCodeSnippet = snippet;
            // Each declaration is replaced at once by its Default (or its ID) and $end$ is
            // dropped, so no field editing follows the insertion and ActiveCodeSnippet is cleared
            // before returning. The library keeps the inserted fields linked so the user can tab
            // through and edit them.
            string code = (args.CodeText ?? "").Replace("$selected$", editor.SelectedView.SelectedText).Replace("$end$", "");
            foreach (CodeSnippetDeclaration d in snippet.Declarations.Values) code = code.Replace("$" + d.ID + "$", d.Default ?? d.ID);
            editor.SelectedView.ReplaceSelectedText(DocumentModificationType.Typing, code);
            ActiveCodeSnippet = null;
        }

        /// <summary>Offers the snippets of the folders in a list at the offset; the chosen one is activated.</summary>
        public void ShowInsertSnippetPopup(int offset, string title, CodeSnippetFolderCollection folders, CodeSnippetTypes types)
        {
            var list = editor.IntelliPrompt.MemberList;
            var snippets = new List<CodeSnippet>();
            foreach (CodeSnippetFolder f in folders) f.Collect(snippets, types);
            if (snippets.Count == 0) return;
            // The choice is made here in a modal dialog that lists the snippets of every
            // sub-folder in one flat list. The library shows an in-editor popup that lets the user
            // step through the folders.
            using (var form = new Form { Text = title, Width = 300, Height = 260, FormBorderStyle = FormBorderStyle.SizableToolWindow, StartPosition = FormStartPosition.CenterParent })
            {
                var box = new ListBox { Dock = DockStyle.Fill, DisplayMember = "Title" };
                foreach (CodeSnippet s in snippets) box.Items.Add(s);
                box.DoubleClick += (s, e) => form.DialogResult = DialogResult.OK;
                form.Controls.Add(box);
                if (form.ShowDialog(editor.FindForm()) == DialogResult.OK && box.SelectedItem != null)
                {
                    editor.Caret.Offset = offset;
                    Activate((CodeSnippet)box.SelectedItem);
                }
            }
        }
    }

    public class CodeSnippetDeclaration
    {
        public string ID { get; set; }
        public string Default { get; set; }
        public string ToolTip { get; set; }
    }

    /// <summary>A code snippet, read from and written to a snippet XML file (CodeSnippets/CodeSnippet/Header, Snippet).</summary>
    public class CodeSnippet
    {
        public CodeSnippet(string title, string language, string codeText)
        {
            Title = title;
            Language = language;
            CodeText = codeText;
            Keywords = new List<string>();
            Declarations = new Dictionary<string, CodeSnippetDeclaration>();
            CodeSnippetTypes = CodeSnippetTypes.Expansion;
        }

        public string Title { get; set; }
        public string Language { get; set; }
        public string CodeText { get; set; }
        public string Description { get; set; }
        public string Shortcut { get; set; }
        public string HelpUrl { get; set; }
        public string Author { get; set; }
        public List<string> Keywords { get; private set; }
        public Dictionary<string, CodeSnippetDeclaration> Declarations { get; private set; }
        public CodeSnippetTypes CodeSnippetTypes { get; set; }
        public int ImageIndex { get; set; }
        public string SourceFile { get; set; }
        public object Tag { get; set; }

        public static CodeSnippet[] LoadFromXml(string path)
        {
            var doc = new XmlDocument();
            doc.Load(path);
            CodeSnippet[] snippets = LoadFromXml(doc, false);
            foreach (CodeSnippet s in snippets) s.SourceFile = path;
            return snippets;
        }

        /// <summary>
        /// validate is ignored here. The library checks the XML against the code snippet schema
        /// when it is true.
        /// </summary>
        public static CodeSnippet[] LoadFromXml(XmlDocument doc, bool validate)
        {
            var list = new List<CodeSnippet>();
            foreach (XmlElement e in doc.GetElementsByTagName("CodeSnippet"))
            {
                XmlElement header = e["Header"], code = e["Snippet"]?["Code"];
                var s = new CodeSnippet(header?["Title"]?.InnerText ?? "", code?.GetAttribute("Language") ?? "", code?.InnerText ?? "");
                s.Description = header?["Description"]?.InnerText;
                s.Shortcut = header?["Shortcut"]?.InnerText;
                s.HelpUrl = header?["HelpUrl"]?.InnerText;
                s.Author = header?["Author"]?.InnerText;
                if (header?["Keywords"] != null) foreach (XmlElement k in header["Keywords"].ChildNodes) s.Keywords.Add(k.InnerText);
                if (header?["SnippetTypes"] != null && header["SnippetTypes"].InnerText.Contains("SurroundsWith")) s.CodeSnippetTypes |= CodeSnippetTypes.SurroundsWith;
                XmlElement decl = e["Snippet"]?["Declarations"];
                if (decl != null)
                    foreach (XmlElement d in decl.ChildNodes)
                        s.Declarations[d["ID"]?.InnerText ?? ""] = new CodeSnippetDeclaration { ID = d["ID"]?.InnerText, Default = d["Default"]?.InnerText, ToolTip = d["ToolTip"]?.InnerText };
                list.Add(s);
            }
            return list.ToArray();
        }

        public void SaveToXml(string path)
        {
            using (XmlWriter w = XmlWriter.Create(path, new XmlWriterSettings { Indent = true }))
            {
                w.WriteStartElement("CodeSnippets");
                w.WriteStartElement("CodeSnippet");
                w.WriteAttributeString("Format", "1.0.0");
                w.WriteStartElement("Header");
                w.WriteElementString("Title", Title);
                if (Shortcut != null) w.WriteElementString("Shortcut", Shortcut);
                if (Description != null) w.WriteElementString("Description", Description);
                if (HelpUrl != null) w.WriteElementString("HelpUrl", HelpUrl);
                if (Author != null) w.WriteElementString("Author", Author);
                w.WriteStartElement("Keywords");
                foreach (string k in Keywords) w.WriteElementString("Keyword", k);
                w.WriteEndElement();
                w.WriteStartElement("SnippetTypes");
                if ((CodeSnippetTypes & CodeSnippetTypes.Expansion) != 0) w.WriteElementString("SnippetType", "Expansion");
                if ((CodeSnippetTypes & CodeSnippetTypes.SurroundsWith) != 0) w.WriteElementString("SnippetType", "SurroundsWith");
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteStartElement("Snippet");
                w.WriteStartElement("Declarations");
                foreach (CodeSnippetDeclaration d in Declarations.Values)
                {
                    w.WriteStartElement("Literal");
                    w.WriteElementString("ID", d.ID);
                    if (d.Default != null) w.WriteElementString("Default", d.Default);
                    if (d.ToolTip != null) w.WriteElementString("ToolTip", d.ToolTip);
                    w.WriteEndElement();
                }
                w.WriteEndElement();
                w.WriteStartElement("Code");
                w.WriteAttributeString("Language", Language ?? "");
                w.WriteCData(CodeText ?? "");
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteEndElement();
            }
            SourceFile = path;
        }
    }

    public class CodeSnippetCollection : List<CodeSnippet>
    {
    }

    /// <summary>A folder of snippet files (*.snippet) and its sub-folders, read when refreshed.</summary>
    public class CodeSnippetFolder
    {
        public CodeSnippetFolder(string name, string path)
        {
            Name = name;
            Path = path;
            ChildFolders = new CodeSnippetFolderCollection();
            CodeSnippets = new CodeSnippetCollection();
            Refresh();
        }

        public string Name { get; set; }
        public string Path { get; set; }
        public CodeSnippetFolderCollection ChildFolders { get; private set; }
        public CodeSnippetCollection CodeSnippets { get; private set; }

        public void Refresh()
        {
            ChildFolders.Clear();
            CodeSnippets.Clear();
            if (string.IsNullOrEmpty(Path) || !Directory.Exists(Path)) return;
            foreach (string d in Directory.GetDirectories(Path)) ChildFolders.Add(new CodeSnippetFolder(System.IO.Path.GetFileName(d), d));
            foreach (string f in Directory.GetFiles(Path, "*.snippet"))
            {
                try
                {
                    CodeSnippets.AddRange(CodeSnippet.LoadFromXml(f));
                }
                catch (XmlException)
                {
                }
            }
        }

        public CodeSnippet FindCodeSnippetWithShortcut(string shortcut, bool recursive)
        {
            CodeSnippet s = CodeSnippets.Find(c => string.Equals(c.Shortcut, shortcut, StringComparison.OrdinalIgnoreCase));
            if (s != null || !recursive) return s;
            foreach (CodeSnippetFolder f in ChildFolders)
                if ((s = f.FindCodeSnippetWithShortcut(shortcut, true)) != null) return s;
            return null;
        }

        internal void Collect(List<CodeSnippet> into, CodeSnippetTypes types)
        {
            into.AddRange(CodeSnippets.FindAll(c => (c.CodeSnippetTypes & types) != 0));
            foreach (CodeSnippetFolder f in ChildFolders) f.Collect(into, types);
        }
    }

    public class CodeSnippetFolderCollection : List<CodeSnippetFolder>
    {
    }

    /// <summary>Records the keys typed while recording; the last recording can be played back.</summary>
    public class MacroRecording
    {
        internal readonly List<Keys> Keys = new List<Keys>();

        public MacroRecordingState State { get; private set; }
        public object LastMacroCommand { get; private set; }

        public void Record()
        {
            Keys.Clear();
            State = MacroRecordingState.Recording;
        }

        public void Pause()
        {
            State = MacroRecordingState.Paused;
        }

        public void Resume()
        {
            State = MacroRecordingState.Recording;
        }

        public void Stop()
        {
            State = MacroRecordingState.Inactive;
            LastMacroCommand = new List<Keys>(Keys);
        }

        public void Cancel()
        {
            State = MacroRecordingState.Inactive;
            Keys.Clear();
        }
    }

    /// <summary>Prints the document's text, line by line, in the editor's font.</summary>
    public class PrintSettings
    {
        private readonly SyntaxEditor editor;

        internal PrintSettings(SyntaxEditor editor)
        {
            this.editor = editor;
        }

        public string DocumentTitle { get; set; }
        public PageSettings PageSettings { get; set; }
        public PrinterSettings PrinterSettings { get; set; }

        public PrintDocument PrintDocument
        {
            get
            {
                var p = new PrintDocument { DocumentName = DocumentTitle ?? "" };
                if (PrinterSettings != null) p.PrinterSettings = PrinterSettings;
                if (PageSettings != null) p.DefaultPageSettings = PageSettings;
                int line = 0;
                p.BeginPrint += (s, e) => line = 0;
                p.PrintPage += (s, e) =>
                {
                    float y = e.MarginBounds.Top, h = editor.Font.GetHeight(e.Graphics);
                    Document d = editor.Document;
                    // Each line is drawn as plain black, unwrapped text. The library prints the
                    // text in its syntax highlighting colours.
                    for (; line < d.Lines.Count && y + h <= e.MarginBounds.Bottom; line++, y += h)
                        e.Graphics.DrawString(d.Lines[line].Text, editor.Font, Brushes.Black, e.MarginBounds.Left, y);
                    e.HasMorePages = line < d.Lines.Count;
                };
                return p;
            }
        }
    }

    /// <summary>The editor's colours (kept; the editor draws with its own).</summary>
    public class VisualStudio2005SyntaxEditorRenderer
    {
        public ActiproSoftware.Drawing.BackgroundFill IndicatorMarginBackgroundFill { get; set; }
        public ActiproSoftware.Drawing.BackgroundFill LineNumberMarginBackgroundFill { get; set; }
        public ActiproSoftware.Drawing.BackgroundFill SelectionMarginBackgroundFill { get; set; }
        public ActiproSoftware.Drawing.BackgroundFill TextAreaBackgroundFill { get; set; }
        public ActiproSoftware.Drawing.BackgroundFill TextAreaDisabledBackgroundFill { get; set; }
        public System.Drawing.Color LineModificationMarkingUnsavedColor { get; set; }
        public System.Drawing.Color IndentationGuideColor { get; set; }
        public bool CurrentLineHighlightExtendsToMargins { get; set; }
        public System.Drawing.Color CurrentLineHighlightBackColor { get; set; }
        public System.Drawing.Color CurrentLineHighlightBorderColor { get; set; }
    }
}
