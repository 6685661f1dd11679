/*
 * Defines the editor's keyboard commands as a fixed set of static shortcuts and turns them into
 * key bindings in an editor command link collection. The static constructor builds every shortcut,
 * pairing an edit command with a dotted name and a description, and for most of them registers
 * default keys for Scope.Global. AssignActions clears a CommandLinkCollection and then walks the
 * Shortcuts array. For each shortcut it asks the base class for the keys bound in the given scope
 * and adds one CommandLink per key, translating the WinForms modifier bits into a ModifierKeys
 * value. GetShortcuts exposes the same array through IShortcutFacility.
 */
using System.Text;
using ActiproSoftware.SyntaxEditor.Commands;
using System.Windows.Forms;
using ActiproSoftware.WinUICore.Commands;
using ActiproSoftware.WinUICore.Input;
using Quest.Toad.Editor.Commands;
using Quest.Toad.Shortcuts;
using Quest.Toad.Util;
using Shortcut = Quest.Toad.Shortcuts.Shortcut;

namespace Quest.Toad.Editor
{
	/// <summary>
	/// A Shortcut that carries an editor EditCommand, so the keys the base class holds for it can
	/// be turned into CommandLink entries that run that command.
	/// </summary>
	public sealed class EditorShortcut : Shortcut, IShortcutFacility
	{
		/// <summary>
		/// One static instance per editor action, all assigned in the static constructor and listed
		/// in the same order in Shortcuts. A new action needs a field, a constructor call and an
		/// entry in that array, or AssignActions will never bind it.
		/// </summary>
		internal static EditorShortcut Backspace;
		internal static EditorShortcut BackspaceToPreviousWord;
		internal static EditorShortcut CollapseAllRegions;
		internal static EditorShortcut CopyToClipboard;
		internal static EditorShortcut CutToClipboard;
		internal static EditorShortcut Delete;
		internal static EditorShortcut DeleteHorizontalWhitespace;
		internal static EditorShortcut DeleteToNextWord;
		internal static EditorShortcut ExpandAllRegions;
		internal static EditorShortcut ExpandTemplate;
		internal static EditorShortcut Indent;
		internal static EditorShortcut InsertLineBreak;
		internal static EditorShortcut InvokeMemberList;
		internal static EditorShortcut InvokeSnippetQuickFolder;
		internal static EditorShortcut LowerCase;
		internal static EditorShortcut MoveDown;
		internal static EditorShortcut MoveLeft;
		internal static EditorShortcut MovePageDown;
		internal static EditorShortcut MovePageUp;
		internal static EditorShortcut MoveRight;
		internal static EditorShortcut MoveToDocumentEnd;
		internal static EditorShortcut MoveToDocumentStart;
		internal static EditorShortcut MoveToLineEnd;
		internal static EditorShortcut MoveToLineStart;
		internal static EditorShortcut MoveToMatchingBracket;
		internal static EditorShortcut MoveToNextWord;
		internal static EditorShortcut MoveToPreviousWord;
		internal static EditorShortcut MoveToVisibleBottom;
		internal static EditorShortcut MoveToVisibleTop;
		internal static EditorShortcut MoveUp;
		internal static EditorShortcut OpenLine;
		internal static EditorShortcut Outdent;
		internal static EditorShortcut PasteFromClipboard;
		internal static EditorShortcut PopPositionIndicator;
		internal static EditorShortcut PushPositionIndicator;
		internal static EditorShortcut Redo;
		internal static EditorShortcut ScrollDown;
		internal static EditorShortcut ScrollUp;
		internal static EditorShortcut SelectAll;
		internal static EditorShortcut SelectDown;
		internal static EditorShortcut SelectLeft;
		internal static EditorShortcut SelectPageDown;
		internal static EditorShortcut SelectPageUp;
		internal static EditorShortcut SelectRight;
		internal static EditorShortcut SelectToDocumentEnd;
		internal static EditorShortcut SelectToDocumentStart;
		internal static EditorShortcut SelectToLineEnd;
		internal static EditorShortcut SelectToLineStart;
		internal static EditorShortcut SelectToMatchingBracket;
		internal static EditorShortcut SelectToNextWord;
		internal static EditorShortcut SelectToPreviousWord;
		internal static EditorShortcut SelectToVisibleBottom;
		internal static EditorShortcut SelectToVisibleTop;
		internal static EditorShortcut SelectUp;
		internal static EditorShortcut SelectWord;
		internal static EditorShortcut SurroundWith;
		internal static EditorShortcut Undo;
		internal static EditorShortcut UpperCase;

		/// <summary>
		/// The command every key binding of this shortcut triggers. It is set only by the private
		/// constructor and stays null on instances made with the public parameterless one.
		/// </summary>
		private readonly EditCommand command;

		/// <summary>
		/// The two false flags are passed straight to the base Shortcut constructor, and the name
		/// and description go with them. The command is kept for AddMapping.
		/// </summary>
		private EditorShortcut(EditCommand command, string name, string description)
			: base(name, description, false, false)
		{
			this.command = command;
		}

		/// <summary>
		/// Makes an instance with no command, which can serve as the IShortcutFacility for
		/// GetShortcuts. Shortcuts lists only the static instances, so AssignActions never calls
		/// AddMapping on an instance built this way.
		/// </summary>
		public EditorShortcut()
		{
		}

		/// <summary>
		/// Adds one CommandLink to links for each key the base class reports for this shortcut in
		/// the given scope. Each link pairs the stored command with a KeyBinding built from that
		/// key's modifier bits and key code. Nothing is cleared here, so repeated calls without
		/// AssignActions append duplicate links.
		/// </summary>
		private void AddMapping(Scope scope, CommandLinkCollection links)
		{
			// GetKey comes from the base Shortcut. It yields Keys values that hold modifier flags
			// and a key code together in one value.
			foreach (Keys key in GetKey(scope))
			{
				// A Keys.None entry stands for an empty binding. It is skipped so that no link
				// with a blank key is added.
				if (key == Keys.None)
					continue;
				ModifierKeys modifier;
				// Only the modifier bits are compared. Each of the seven combinations of Control,
				// Shift and Alt maps to the matching ModifierKeys member. For example, Keys.Z |
				// Keys.Shift | Keys.Control masks to Shift | Control and gives
				// ModifierKeys.ControlShift.
				switch (key & Keys.Modifiers)
				{
					case Keys.Control:
						modifier = ModifierKeys.Control;
						break;

					case Keys.Shift:
						modifier = ModifierKeys.Shift;
						break;

					case Keys.Shift | Keys.Control:
						modifier = ModifierKeys.ControlShift;
						break;

					case Keys.Alt:
						modifier = ModifierKeys.Alt;
						break;

					case Keys.Shift | Keys.Alt:
						modifier = ModifierKeys.AltShift;
						break;

					case Keys.Control | Keys.Alt:
						modifier = ModifierKeys.ControlAlt;
						break;

					case Keys.Shift | Keys.Control | Keys.Alt:
						modifier = ModifierKeys.ControlAltShift;
						break;
					
					// Reached when no modifier flag is set, as with plain Keys.Delete. It is also
					// reached for any mix that includes a modifier bit not listed above, and such
					// keys are bound with no modifier.
					default:
						modifier = ModifierKeys.None;
						break;
				}

				// Keys.KeyCode strips the modifier flags, so the binding receives the bare key.
				// For Keys.Back | Keys.Shift this gives ModifierKeys.Shift plus Keys.Back.
				links.Add(new CommandLink(command, new KeyBinding(modifier, key & Keys.KeyCode)));
			}
		}

		/// <summary>
		/// Rebuilds links from scratch for one scope. The result is every shortcut's current keys
		/// in that scope, in the order of the Shortcuts array, and within a shortcut in the order
		/// GetKey returns them.
		/// </summary>
		public static void AssignActions(Scope scope, CommandLinkCollection links)
		{
			// Clearing first makes the method idempotent. Calling it again, for example after keys
			// change, replaces the bindings instead of stacking new ones on the old.
			links.Clear();
			// Each read of Shortcuts builds a fresh array, but the array holds the same static
			// instances every time.
			foreach (Shortcut shortcut in Shortcuts)
			{
				// The as-cast gives null for a null entry or for any Shortcut that is not an
				// EditorShortcut, and those entries are skipped rather than throwing.
				EditorShortcut editor = shortcut as EditorShortcut;
				if (editor != null)
					editor.AddMapping(scope, links);
			}
		}

		/// <summary>
		/// Returns a new array on every call, so callers can change the array they get without
		/// affecting the static fields or later calls.
		/// </summary>
		static Shortcut[] Shortcuts
		{
			get
			{
				// The order here sets the order in which AssignActions adds links. It mirrors the
				// field declarations one for one, 58 entries.
				return new Shortcut[]
					{
						Backspace,
						BackspaceToPreviousWord,
						CollapseAllRegions,
						CopyToClipboard,
						CutToClipboard,
						Delete,
						DeleteHorizontalWhitespace,
						DeleteToNextWord,
						ExpandAllRegions,
						ExpandTemplate,
						Indent,
						InsertLineBreak,
						InvokeMemberList,
						InvokeSnippetQuickFolder,
						LowerCase,
						MoveDown,
						MoveLeft,
						MovePageDown,
						MovePageUp,
						MoveRight,
						MoveToDocumentEnd,
						MoveToDocumentStart,
						MoveToLineEnd,
						MoveToLineStart,
						MoveToMatchingBracket,
						MoveToNextWord,
						MoveToPreviousWord,
						MoveToVisibleBottom,
						MoveToVisibleTop,
						MoveUp,
						OpenLine,
						Outdent,
						PasteFromClipboard,
						PopPositionIndicator,
						PushPositionIndicator,
						Redo,
						ScrollDown,
						ScrollUp,
						SelectAll,
						SelectDown,
						SelectLeft,
						SelectPageDown,
						SelectPageUp,
						SelectRight,
						SelectToDocumentEnd,
						SelectToDocumentStart,
						SelectToLineEnd,
						SelectToLineStart,
						SelectToMatchingBracket,
						SelectToNextWord,
						SelectToPreviousWord,
						SelectToVisibleBottom,
						SelectToVisibleTop,
						SelectUp,
						SelectWord,
						SurroundWith,
						Undo,
						UpperCase
					};
			}
		}

		/// <summary>
		/// The IShortcutFacility entry point. It returns the same static shortcuts whichever
		/// instance it is called on.
		/// </summary>
		public Shortcut[] GetShortcuts()
		{
			return Shortcuts;
		}

		/// <summary>
		/// The body is empty, but calling any static member of the class makes the static
		/// constructor run first. Calling Init therefore makes sure every static shortcut and its
		/// defaults exist before other code reads them.
		/// </summary>
		public static void Init()
		{
		}

		/// <summary>
		/// Creates every shortcut and registers its default keys. Each SetDefault call adds one key
		/// combination for Scope.Global, so a shortcut may get one or two defaults.
		/// DeleteHorizontalWhitespace and SelectWord get none and produce links only if keys are
		/// assigned to them elsewhere.
		/// </summary>
		static EditorShortcut()
		{
			// The dotted name follows the pattern Editor.<group>.<action>. Each description is
			// passed through Global.GetString with this type as the first argument.
			Backspace = new EditorShortcut(new BackspaceCommand(), "Editor.Delete.Backspace", Global.GetString(typeof(EditorShortcut), "Deletes the currently selected text if text is selected; otherwise, deletes the previous character."));
			Backspace.SetDefault(Scope.Global, Keys.Back);
			// A second default for the same command: both plain Back and Shift+Back become
			// separate CommandLinks that run the same BackspaceCommand.
			Backspace.SetDefault(Scope.Global, Keys.Back | Keys.Shift);
			BackspaceToPreviousWord = new EditorShortcut(new BackspaceToPreviousWordCommand(), "Editor.Delete.BackspaceToPreviousWord", Global.GetString(typeof(EditorShortcut), "Backspaces and deletes text to the beginning of the previous word."));
			BackspaceToPreviousWord.SetDefault(Scope.Global, Keys.Back | Keys.Control);
			CollapseAllRegions = new EditorShortcut(new CollapseAllRegionsCommand(), "Editor.Outlining.CollapseAllRegions", Global.GetString(typeof(EditorShortcut), "Collapses all regions."));
			CollapseAllRegions.SetDefault(Scope.Global, Keys.J | Keys.Control);
			CopyToClipboard = new EditorShortcut(new CopyToClipboardCommand(), "Editor.Clipboard.CopyToClipboard", Global.GetString(typeof(EditorShortcut), "Copies the currently selected text to the clipboard."));
			// This mixes named flags. Control falls under Keys.Modifiers and the rest fall under
			// Keys.KeyCode, so AddMapping binds the OR of those code bits with
			// ModifierKeys.Control. Several later defaults are written in the same style and split
			// the same way.
			CopyToClipboard.SetDefault(Scope.Global, Keys.LButton | Keys.MButton | Keys.Back | Keys.Space | Keys.Control);
			CopyToClipboard.SetDefault(Scope.Global, Keys.C | Keys.Control);
			CutToClipboard = new EditorShortcut(new CutToClipboardCommand(), "Editor.Clipboard.CutToClipboard", Global.GetString(typeof(EditorShortcut), "Cuts the currently selected text to the clipboard."));
			CutToClipboard.SetDefault(Scope.Global, Keys.RButton | Keys.MButton | Keys.Back | Keys.Space | Keys.Shift);
			CutToClipboard.SetDefault(Scope.Global, Keys.X | Keys.Control);
			Delete = new EditorShortcut(new DeleteCommand(), "Editor.Delete.Delete", Global.GetString(typeof(EditorShortcut), "Deletes the currently selected text if text is selected; otherwise, deletes the next character."));
			Delete.SetDefault(Scope.Global, Keys.Delete);
			// No SetDefault follows, so this command starts with no key binding.
			DeleteHorizontalWhitespace = new EditorShortcut(new DeleteHorizontalWhitespaceCommand(), "Editor.Delete.DeleteHorizontalWhitespace", Global.GetString(typeof(EditorShortcut), "Deletes the horizontal whitespace within the current selection."));
			DeleteToNextWord = new EditorShortcut(new DeleteToNextWordCommand(), "Editor.Delete.DeleteToNextWord", Global.GetString(typeof(EditorShortcut), "Deletes text to the beginning of the next word."));
			DeleteToNextWord.SetDefault(Scope.Global, Keys.RButton | Keys.MButton | Keys.Back | Keys.Space | Keys.Control);
			ExpandAllRegions = new EditorShortcut(new ExpandAllRegionsCommand(), "Editor.Outlining.ExpandAllRegions", Global.GetString(typeof(EditorShortcut), "Expands all regions."));
			ExpandAllRegions.SetDefault(Scope.Global, Keys.M | Keys.Control);
			ExpandTemplate = new EditorShortcut(new ExpandTemplateCommand(), "Editor.Template.ExpandTemplate", Global.GetString(typeof(EditorShortcut), "Expands code template."));
			ExpandTemplate.SetDefault(Scope.Global, Keys.Space | Keys.Control);
			Indent = new EditorShortcut(new IndentCommand(true), "Editor.Block.Indent", Global.GetString(typeof(EditorShortcut), "Indents the currently selected lines."));
			Indent.SetDefault(Scope.Global, Keys.Tab);
			InsertLineBreak = new EditorShortcut(new InsertLineBreakCommand(), "Editor.Insert.InsertLineBreak", Global.GetString(typeof(EditorShortcut), "Inserts a line break at the current position."));
			InsertLineBreak.SetDefault(Scope.Global, Keys.Return);
			InvokeMemberList = new EditorShortcut(new InvokeMemberListCommand(true), "Editor.CodeCompletion.InvokeMemberList", Global.GetString(typeof(EditorShortcut), "Invokes the Code Completion member list."));
			// Every flag here except Control lies within Keys.KeyCode. They combine into one key
			// code, and ModifierKeys.Control is the modifier.
			InvokeMemberList.SetDefault(Scope.Global, Keys.RButton | Keys.MButton | Keys.Back | Keys.ShiftKey | Keys.Space | Keys.F17 | Keys.Control);
			// The registered name ends in InvokeFavoritesFolder, not the field's name, so anything
			// that looks shortcuts up by name must use this string.
			InvokeSnippetQuickFolder = new EditorShortcut(new InvokeSnippetQuickFolderCommand(), "Editor.CodeCompletion.InvokeFavoritesFolder", Global.GetString(typeof(EditorShortcut), "Invokes the snippet Favorites Folder."));
			InvokeSnippetQuickFolder.SetDefault(Scope.Global, Keys.N | Keys.Control);
			// LowerCase and UpperCase share the ChangeCaseCommand type and differ only in the
			// CharacterCasing argument passed in.
			LowerCase = new EditorShortcut(new ChangeCaseCommand(CharacterCasing.Lower), "Editor.Case.LowerCase", Global.GetString(typeof(EditorShortcut), "Converts the selected text to lower case."));
			LowerCase.SetDefault(Scope.Global, Keys.L | Keys.Control);
			MoveDown = new EditorShortcut(new MoveDownCommand(), "Editor.Cursor.MoveDown", Global.GetString(typeof(EditorShortcut), "Moves the selection down a line."));
			MoveDown.SetDefault(Scope.Global, Keys.Down);
			MoveLeft = new EditorShortcut(new MoveLeftCommand(), "Editor.Cursor.MoveLeft", Global.GetString(typeof(EditorShortcut), "Moves the selection left a character."));
			MoveLeft.SetDefault(Scope.Global, Keys.Left);
			MovePageDown = new EditorShortcut(new MovePageDownCommand(), "Editor.Cursor.MovePageDown", Global.GetString(typeof(EditorShortcut), "Moves the selection down a page."));
			MovePageDown.SetDefault(Scope.Global, Keys.Next);
			MovePageUp = new EditorShortcut(new MovePageUpCommand(), "Editor.Cursor.MovePageUp", Global.GetString(typeof(EditorShortcut), "Moves the selection up a page."));
			MovePageUp.SetDefault(Scope.Global, Keys.Prior);
			MoveRight = new EditorShortcut(new MoveRightCommand(), "Editor.Cursor.MoveRight", Global.GetString(typeof(EditorShortcut), "Moves the selection right a character."));
			MoveRight.SetDefault(Scope.Global, Keys.Right);
			MoveToDocumentEnd = new EditorShortcut(new MoveToDocumentEndCommand(), "Editor.Cursor.MoveToDocumentEnd", Global.GetString(typeof(EditorShortcut), "Moves the selection to the end of the document."));
			MoveToDocumentEnd.SetDefault(Scope.Global, Keys.LButton | Keys.RButton | Keys.Space | Keys.Control);
			MoveToDocumentStart = new EditorShortcut(new MoveToDocumentStartCommand(), "Editor.Cursor.MoveToDocumentStart", Global.GetString(typeof(EditorShortcut), "Moves the selection to the start of the document."));
			MoveToDocumentStart.SetDefault(Scope.Global, Keys.MButton | Keys.Space | Keys.Control);
			MoveToLineEnd = new EditorShortcut(new MoveToLineEndCommand(), "Editor.Cursor.MoveToLineEnd", Global.GetString(typeof(EditorShortcut), "Moves the selection to the end of the current line."));
			MoveToLineEnd.SetDefault(Scope.Global, Keys.End);
			MoveToLineStart = new EditorShortcut(new MoveToLineStartCommand(), "Editor.Cursor.MoveToLineStart", Global.GetString(typeof(EditorShortcut), "Moves the selection to the start of the current line."));
			MoveToLineStart.SetDefault(Scope.Global, Keys.Home);
			MoveToMatchingBracket = new EditorShortcut(new MoveToMatchingBracketCommand(), "Editor.Cursor.MoveToMatchingBracket", Global.GetString(typeof(EditorShortcut), "Moves the selection to the matching bracket, if any."));
			MoveToMatchingBracket.SetDefault(Scope.Global, Keys.OemCloseBrackets | Keys.Control);
			MoveToNextWord = new EditorShortcut(new MoveToNextWordCommand(), "Editor.Cursor.MoveToNextWord", Global.GetString(typeof(EditorShortcut), "Moves the selection to the next word."));
			MoveToNextWord.SetDefault(Scope.Global, Keys.LButton | Keys.RButton | Keys.MButton | Keys.Space | Keys.Control);
			MoveToPreviousWord = new EditorShortcut(new MoveToPreviousWordCommand(), "Editor.Cursor.MoveToPreviousWord", Global.GetString(typeof(EditorShortcut), "Moves the selection to the previous word."));
			MoveToPreviousWord.SetDefault(Scope.Global, Keys.LButton | Keys.MButton | Keys.Space | Keys.Control);
			MoveToVisibleBottom = new EditorShortcut(new MoveToVisibleBottomCommand(), "Editor.Cursor.MoveToVisibleBottom", Global.GetString(typeof(EditorShortcut), "Moves the selection to the bottom of the view."));
			MoveToVisibleBottom.SetDefault(Scope.Global, Keys.RButton | Keys.Space | Keys.Control);
			MoveToVisibleTop = new EditorShortcut(new MoveToVisibleTopCommand(), "Editor.Cursor.MoveToVisibleTop", Global.GetString(typeof(EditorShortcut), "Moves the selection to the top of the view."));
			MoveToVisibleTop.SetDefault(Scope.Global, Keys.LButton | Keys.Space | Keys.Control);
			MoveUp = new EditorShortcut(new MoveUpCommand(), "Editor.Cursor.MoveUp", Global.GetString(typeof(EditorShortcut), "Moves the selection up a line."));
			MoveUp.SetDefault(Scope.Global, Keys.Up);
			// OpenLine is backed by OpenLineAboveCommand. Its default key has Control as its only
			// modifier bit.
			OpenLine = new EditorShortcut(new OpenLineAboveCommand(), "Editor.Insert.OpenLine", Global.GetString(typeof(EditorShortcut), "Inserts a new line and moves the current line down."));
			OpenLine.SetDefault(Scope.Global, Keys.LButton | Keys.MButton | Keys.Back | Keys.Control);
			Outdent = new EditorShortcut(new OutdentCommand(), "Editor.Block.Outdent", Global.GetString(typeof(EditorShortcut), "Outdents the currently selected lines."));
			Outdent.SetDefault(Scope.Global, Keys.LButton | Keys.Back | Keys.Shift);
			PasteFromClipboard = new EditorShortcut(new PasteFromClipboardCommand(), "Editor.Clipboard.PasteFromClipboard", Global.GetString(typeof(EditorShortcut), "Pastes text from the clipboard into the selection."));
			PasteFromClipboard.SetDefault(Scope.Global, Keys.LButton | Keys.MButton | Keys.Back | Keys.Space | Keys.Shift);
			PasteFromClipboard.SetDefault(Scope.Global, Keys.V | Keys.Control);
			PopPositionIndicator = new EditorShortcut(new PopPositionIndicatorCommand(), "Editor.Bookmarks.PopPositionIndicator", Global.GetString(typeof(EditorShortcut), @"Pop position indicator"));
			// Escape with no modifier flags goes through the default branch of AddMapping and is
			// bound with ModifierKeys.None.
			PopPositionIndicator.SetDefault(Scope.Global, Keys.Escape);
			PushPositionIndicator = new EditorShortcut(new PushPositionIndicatorCommand(), "Editor.Bookmarks.PushPositionIndicator", Global.GetString(typeof(EditorShortcut), @"Push position indicator"));
			PushPositionIndicator.SetDefault(Scope.Global, Keys.LButton | Keys.RButton | Keys.Back | Keys.ShiftKey | Keys.Shift);
			Redo = new EditorShortcut(new RedoCommand(), "Editor.Undo.Redo", Global.GetString(typeof(EditorShortcut), "Performs an redo action on the undo stack."));
			// Redo and Undo share Keys.Z. Redo adds Shift, giving ModifierKeys.ControlShift, while
			// Undo below gives ModifierKeys.Control, so the two bindings do not collide.
			Redo.SetDefault(Scope.Global, Keys.Z | Keys.Shift | Keys.Control);
			ScrollDown = new EditorShortcut(new ScrollDownCommand(), "Editor.Scrolling.ScrollDown", Global.GetString(typeof(EditorShortcut), "Scrolls down a line."));
			ScrollDown.SetDefault(Scope.Global, Keys.Back | Keys.Space | Keys.Control);
			ScrollUp = new EditorShortcut(new ScrollUpCommand(), "Editor.Scrolling.ScrollUp", Global.GetString(typeof(EditorShortcut), "Scrolls up a line."));
			ScrollUp.SetDefault(Scope.Global, Keys.RButton | Keys.MButton | Keys.Space | Keys.Control);
			SelectAll = new EditorShortcut(new SelectAllCommand(), "Editor.Selection.SelectAll", Global.GetString(typeof(EditorShortcut), "Select all of the text."));
			SelectAll.SetDefault(Scope.Global, Keys.A | Keys.Control);
			SelectDown = new EditorShortcut(new SelectDownCommand(), "Editor.Selection.SelectDown", Global.GetString(typeof(EditorShortcut), "Selects down a line."));
			SelectDown.SetDefault(Scope.Global, Keys.Back | Keys.Space | Keys.Shift);
			SelectLeft = new EditorShortcut(new SelectLeftCommand(), "Editor.Selection.SelectLeft", Global.GetString(typeof(EditorShortcut), "Selects left a character."));
			SelectLeft.SetDefault(Scope.Global, Keys.LButton | Keys.MButton | Keys.Space | Keys.Shift);
			SelectPageDown = new EditorShortcut(new SelectPageDownCommand(), "Editor.Selection.SelectPageDown", Global.GetString(typeof(EditorShortcut), "Selects down a page."));
			SelectPageDown.SetDefault(Scope.Global, Keys.RButton | Keys.Space | Keys.Shift);
			SelectPageUp = new EditorShortcut(new SelectPageUpCommand(), "Editor.Selection.SelectPageUp", Global.GetString(typeof(EditorShortcut), "Selects up a page."));
			SelectPageUp.SetDefault(Scope.Global, Keys.LButton | Keys.Space | Keys.Shift);
			SelectRight = new EditorShortcut(new SelectRightCommand(), "Editor.Selection.SelectRight", Global.GetString(typeof(EditorShortcut), "Selects right a character."));
			SelectRight.SetDefault(Scope.Global, Keys.LButton | Keys.RButton | Keys.MButton | Keys.Space | Keys.Shift);
			SelectToDocumentEnd = new EditorShortcut(new SelectToDocumentEndCommand(), "Editor.Selection.SelectToDocumentEnd", Global.GetString(typeof(EditorShortcut), "Selects to the end of the document."));
			// With both Shift and Control set, AddMapping picks ModifierKeys.ControlShift. The
			// Select variants below that carry both flags take the same branch.
			SelectToDocumentEnd.SetDefault(Scope.Global, Keys.LButton | Keys.RButton | Keys.Space | Keys.Shift | Keys.Control);
			SelectToDocumentStart = new EditorShortcut(new SelectToDocumentStartCommand(), "Editor.Selection.SelectToDocumentStart", Global.GetString(typeof(EditorShortcut), "Selects to the start of the document."));
			SelectToDocumentStart.SetDefault(Scope.Global, Keys.MButton | Keys.Space | Keys.Shift | Keys.Control);
			SelectToLineEnd = new EditorShortcut(new SelectToLineEndCommand(), "Editor.Selection.SelectToLineEnd", Global.GetString(typeof(EditorShortcut), "Selects to the end of the current line."));
			SelectToLineEnd.SetDefault(Scope.Global, Keys.LButton | Keys.RButton | Keys.Space | Keys.Shift);
			SelectToLineStart = new EditorShortcut(new SelectToLineStartCommand(), "Editor.Selection.SelectToLineStart", Global.GetString(typeof(EditorShortcut), "Selects to the start of the current line."));
			SelectToLineStart.SetDefault(Scope.Global, Keys.MButton | Keys.Space | Keys.Shift);
			SelectToMatchingBracket = new EditorShortcut(new SelectToMatchingBracketCommand(), "Editor.Selection.SelectToMatchingBracket", Global.GetString(typeof(EditorShortcut), "Selects to the matching bracket, if any."));
			SelectToMatchingBracket.SetDefault(Scope.Global, Keys.OemCloseBrackets | Keys.Shift | Keys.Control);
			SelectToNextWord = new EditorShortcut(new SelectToNextWordCommand(), "Editor.Selection.SelectToNextWord", Global.GetString(typeof(EditorShortcut), "Selects to the next word."));
			SelectToNextWord.SetDefault(Scope.Global, Keys.LButton | Keys.RButton | Keys.MButton | Keys.Space | Keys.Shift | Keys.Control);
			SelectToPreviousWord = new EditorShortcut(new SelectToPreviousWordCommand(), "Editor.Selection.SelectToPreviousWord", Global.GetString(typeof(EditorShortcut), "Selects to the previous word."));
			SelectToPreviousWord.SetDefault(Scope.Global, Keys.LButton | Keys.MButton | Keys.Space | Keys.Shift | Keys.Control);
			SelectToVisibleBottom = new EditorShortcut(new SelectToVisibleBottomCommand(), "Editor.Selection.SelectToVisibleBottom", Global.GetString(typeof(EditorShortcut), "Selects to the bottom of the view."));
			SelectToVisibleBottom.SetDefault(Scope.Global, Keys.RButton | Keys.Space | Keys.Shift | Keys.Control);
			SelectToVisibleTop = new EditorShortcut(new SelectToVisibleTopCommand(), "Editor.Selection.SelectToVisibleTop", Global.GetString(typeof(EditorShortcut), "Selects to the top of the view."));
			SelectToVisibleTop.SetDefault(Scope.Global, Keys.LButton | Keys.Space | Keys.Shift | Keys.Control);
			SelectUp = new EditorShortcut(new SelectUpCommand(), "Editor.Selection.SelectUp", Global.GetString(typeof(EditorShortcut), "Selects up a line."));
			SelectUp.SetDefault(Scope.Global, Keys.RButton | Keys.MButton | Keys.Space | Keys.Shift);
			// Like DeleteHorizontalWhitespace, SelectWord is registered without a default key.
			SelectWord = new EditorShortcut(new SelectWordCommand(), "Editor.Selection.SelectWord", Global.GetString(typeof(EditorShortcut), "Selects the current word."));
			SurroundWith = new EditorShortcut(new SurroundWithCommand(), "Editor.Template.SurroundWith", Global.GetString(typeof(EditorShortcut), "Surround selected text with template"));
			SurroundWith.SetDefault(Scope.Global, Keys.Space | Keys.Shift | Keys.Control);
			Undo = new EditorShortcut(new UndoCommand(), "Editor.Undo.Undo", Global.GetString(typeof(EditorShortcut), "Performs an undo action on the undo stack."));
			Undo.SetDefault(Scope.Global, Keys.Z | Keys.Control);
			// The last shortcut built. Every field read by the Shortcuts array is assigned by the
			// time this constructor ends.
			UpperCase = new EditorShortcut(new ChangeCaseCommand(CharacterCasing.Upper), "Editor.Case.UpperCase", Global.GetString(typeof(EditorShortcut), "Converts the selected text to upper case."));
			UpperCase.SetDefault(Scope.Global, Keys.U | Keys.Control);
		}
	}
}
