/*
 * Answers a confirmation in one of three ways. A callback registered for the calling thread
 * answers first. Failing that, a stored answer for the identifier is returned. Otherwise a modal
 * form is built from a loose set of ConfParam values, on the UI thread through Global.Invoke when
 * needed. A ticked "do not show" box stores the result in Global.Settings.Confirmations under
 * ConfirmationName. A static count of open dialogs lets WaitForNoConfirmation hold back until none
 * remain. Most overloads forward to Plugin.ConfirmationForm; those taking an owner window wrap
 * their arguments as ConfParam objects for the core Show.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Quest.Toad.Help;
using Quest.Toad.Util;

namespace Quest.Toad.Gui.Confirmations
{
	/// <summary>
	/// The confirmation and message dialog. Show(text, parameters) is the one dialog; the other
	/// overloads build its parameters (see Quest.Toad.Plugin.ConfirmationForm). A confirmation
	/// with an identifier offers "Do not show this again": the answer is then kept in the
	/// settings and given without asking. A thread can have its confirmations answered by a
	/// callback instead (automation, batch runs).
	/// </summary>
	public sealed class ConfirmationForm : Form
	{
		/// <summary>
		/// The callback receives the Context stored with it plus the same text and parameters Show
		/// got. Show returns whatever it returns, as if the user had answered.
		/// </summary>
		public delegate DialogResult ConfirmationBypassHandler(object context, string text, ConfParam[] parameters);

		public sealed class ConfirmationBypassContext
		{
			public readonly ConfirmationBypassHandler Callback;
			public readonly object Context;

			internal ConfirmationBypassContext(ConfirmationBypassHandler callback, object context)
			{
				Callback = callback;
				Context = context;
			}
		}

		/// <summary>
		/// Keyed by Thread, so a bypass covers only calls made on that thread. Every access locks
		/// the dictionary because threads register and look up concurrently. An entry stays until
		/// it is removed by setting a null callback.
		/// </summary>
		private static readonly Dictionary<Thread, ConfirmationBypassContext> bypass = new Dictionary<Thread, ConfirmationBypassContext>();
		/// <summary>
		/// The number of dialogs open at this moment across all threads. It is changed only through
		/// Interlocked and read with VolatileRead.
		/// </summary>
		private static int showing;

		/// <summary>
		/// Null unless the dialog offers the box; Show reads it after closing to decide whether to
		/// store the answer.
		/// </summary>
		private readonly CheckBox dontShow;

		private ConfirmationForm(string text, ConfParam[] parameters)
		{
			ConfButtons buttons = null;
			Icon icon = null;
			string caption = Global.ApplicationTitle;
			ConfIdentifier identifier = null;
			ConfHelp help = null;
			ConfExtra extra = null;
			// Parameters are matched by type, and when a type repeats the last one wins. A null
			// parameters array counts as empty. A ConfCaption whose Caption is null keeps the
			// application title.
			foreach (ConfParam p in parameters ?? new ConfParam[0])
			{
				if (p is ConfButtons) buttons = (ConfButtons)p;
				else if (p is ConfIcon) icon = ((ConfIcon)p).Icon;
				else if (p is ConfCaption && ((ConfCaption)p).Caption != null) caption = ((ConfCaption)p).Caption;
				else if (p is ConfIdentifier) identifier = (ConfIdentifier)p;
				else if (p is ConfHelp) help = (ConfHelp)p;
				else if (p is ConfExtra) extra = (ConfExtra)p;
			}
			// With no buttons given, one OK button is used, so the dialog can always be closed.
			if (buttons == null || buttons.Buttons == null || buttons.Buttons.Length == 0)
				buttons = new ConfButtons(ConfirmationButtons.Ok);

			Text = caption;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			AutoScaleMode = AutoScaleMode.Font;
			Padding = new Padding(10);

			FlowLayoutPanel buttonPanel = new FlowLayoutPanel();
			buttonPanel.FlowDirection = FlowDirection.RightToLeft;
			buttonPanel.Dock = DockStyle.Bottom;
			buttonPanel.AutoSize = true;
			// The panel flows right to left, so adding the buttons last-first shows them in the
			// order given. For example, Yes, No, Cancel are added as Cancel, No, Yes and appear
			// left to right as Yes, No, Cancel.
			for (int i = buttons.Buttons.Length - 1; i >= 0; i--)
			{
				Button b = new Button();
				b.Text = buttons.Buttons[i];
				b.DialogResult = buttons.GetDialogResult(i);
				b.AutoSize = true;
				buttonPanel.Controls.Add(b);
				// Enter triggers the default button only when ConfButtons allows that index as a
				// default.
				if (i == buttons.DefaultButton && buttons.GetAllowedDefault(i))
					AcceptButton = b;
				// Escape goes to the last matching button in this backward loop, which is the
				// first Cancel or No in the list. A single button always takes Escape, so a plain
				// message closes with it.
				if (b.DialogResult == DialogResult.Cancel || b.DialogResult == DialogResult.No || buttons.Buttons.Length == 1)
					CancelButton = b;
			}
			// Added after the answer buttons, so the right-to-left flow places Help at their left.
			// It has no DialogResult, so clicking it opens the topic without closing the dialog.
			if (help != null && !string.IsNullOrEmpty(help.HelpTopic))
			{
				Button h = new Button();
				h.Text = Global.GetString(typeof(ConfirmationForm), "Help");
				h.AutoSize = true;
				h.Click += delegate { HelpSystem.ShowTopic(help.HelpTopic, help.HelpFile); };
				buttonPanel.Controls.Add(h);
			}

			// The box appears only for a non-null identifier that is not Confirmations.ConfirmNo.
			if (identifier != null && identifier.Identifier != null && !Confirmations.ConfirmNo.Equals(identifier.Identifier))
			{
				dontShow = new CheckBox();
				dontShow.Text = identifier.DontShowText ?? Global.GetString(typeof(ConfirmationForm), "Do not show this again");
				dontShow.Checked = identifier.CheckedByDefault;
				dontShow.Dock = DockStyle.Bottom;
				dontShow.AutoSize = true;
				Controls.Add(dontShow);
			}
			// Added after the checkbox, so the button row takes the bottom edge and the checkbox
			// docks just above it.
			Controls.Add(buttonPanel);

			if (extra != null)
			{
				Control extraControl = extra.Control;
				// Without a control, a non-empty extra message becomes an 80-pixel read-only text
				// box with a scroll bar. With neither, nothing is added.
				if (extraControl == null && !string.IsNullOrEmpty(extra.Message))
				{
					TextBox details = new TextBox();
					details.Multiline = true;
					details.ReadOnly = true;
					details.ScrollBars = ScrollBars.Vertical;
					details.Text = extra.Message;
					details.Height = 80;
					extraControl = details;
				}
				if (extraControl != null)
				{
					// A control that needs more height than it has (choices one a row) gets it.
					extraControl.Height = Math.Max(extraControl.Height, extraControl.GetPreferredSize(new Size(460, 0)).Height);
					extraControl.Dock = DockStyle.Bottom;
					Controls.Add(extraControl);
					// Docked after the buttons, so it stands above them.
					extraControl.BringToFront();
				}
			}

			Label label = new Label();
			label.Text = text;
			label.AutoSize = true;
			label.MaximumSize = new Size(460, 0);
			label.Dock = DockStyle.Fill;
			// A left padding of 42 keeps the text clear of the icon, which is drawn at x 0.
			label.Padding = new Padding(icon != null ? 42 : 0, 4, 0, 8);
			if (icon != null)
			{
				// Drawn in the room the padding leaves: Mono draws a label's Image inside the padding,
				// over the text.
				Bitmap image = icon.ToBitmap();
				// The bitmap is made once and drawn at (0, 4) on each paint, level with the
				// label's top padding of 4.
				label.Paint += delegate(object sender, PaintEventArgs e) { e.Graphics.DrawImage(image, 0, 4); };
			}
			Controls.Add(label);
			// Brought to the front so its Fill dock takes only the room the bottom-docked parts
			// leave.
			label.BringToFront();

			// The size is worked out from the parts: an auto-sized dialog under Mono stays narrow and
			// wraps its buttons out of sight.
			int width = 300, height = Padding.Vertical;
			foreach (Control c in Controls)
			{
				Size preferred = c.GetPreferredSize(new Size(460, 0));
				width = Math.Max(width, preferred.Width + Padding.Horizontal);
				// Text boxes and controls that are not auto-sized count with their set Height,
				// such as the 80-pixel details box; the others count with their preferred height.
				height += c is TextBoxBase || !c.AutoSize ? c.Height : preferred.Height;
			}
			ClientSize = new Size(width, height);
			// Mono draws an auto-sized label on one line, cut at its width; filling the room it was
			// measured for, the text wraps.
			label.AutoSize = false;
		}

		/// <summary>
		/// The name a confirmation's answer is kept under in the settings.
		/// </summary>
		public static string ConfirmationName(Enum confirmation)
		{
			// For example, value Foo of enum type A.B.Kind gives "A.B.Kind.Foo", so equal names in
			// different enums do not collide.
			return confirmation.GetType().FullName + "." + confirmation;
		}

		/// <summary>
		/// The kept answer of the confirmation; None when it is still asked.
		/// </summary>
		public static DialogResult CheckSupressed(Enum confirmation)
		{
			// With no confirmation or no settings, nothing can be stored and the dialog is asked.
			// A stored value that is not a DialogResult also counts as not kept.
			if (confirmation == null || Global.Settings == null)
				return DialogResult.None;
			object value = Global.Settings.Confirmations[ConfirmationName(confirmation)];
			return value is DialogResult ? (DialogResult)value : DialogResult.None;
		}

		public static void SetConfirmationBypass(Thread thread, ConfirmationBypassHandler callback, object context)
		{
			lock (bypass)
			{
				// A null callback removes the thread's entry; otherwise any existing entry is
				// replaced.
				if (callback == null)
					bypass.Remove(thread);
				else
					bypass[thread] = new ConfirmationBypassContext(callback, context);
			}
		}

		public static ConfirmationBypassContext GetConfirmationBypass(Thread thread)
		{
			ConfirmationBypassContext context;
			lock (bypass)
				return bypass.TryGetValue(thread, out context) ? context : null;
		}

		/// <summary>
		/// Waits, pumping messages, while a confirmation is open.
		/// </summary>
		public static void WaitForNoConfirmation()
		{
			// Polls every 50 ms, and DoEvents keeps this thread's messages moving so a dialog
			// owned by it can still be answered.
			while (Thread.VolatileRead(ref showing) > 0)
			{
				Application.DoEvents();
				Thread.Sleep(50);
			}
		}

		public static DialogResult Show(string text, params ConfParam[] parameters)
		{
			// The bypass is looked up before marshalling, so it belongs to the calling thread.
			// After Invoke, the same lookup runs again on the UI thread.
			ConfirmationBypassContext context = GetConfirmationBypass(Thread.CurrentThread);
			if (context != null)
				return context.Callback(context.Context, text, parameters);

			if (Global.InvokeRequired)
				return (DialogResult)Global.Invoke(new Func<string, ConfParam[], DialogResult>(Show), text, parameters);

			ConfIdentifier identifier = null;
			Control owner = null;
			foreach (ConfParam p in parameters ?? new ConfParam[0])
			{
				if (p is ConfIdentifier) identifier = (ConfIdentifier)p;
				else if (p is ConfOwner) owner = ((ConfOwner)p).Control;
			}
			if (identifier != null)
			{
				// A stored answer returns at once: no dialog, no change to the count, and no
				// ConfSlider AfterShow calls.
				DialogResult kept = CheckSupressed(identifier.Identifier);
				if (kept != DialogResult.None)
					return kept;
			}

			// Raised before the form is built and lowered in finally, so the count stays right
			// even if building or showing throws.
			Interlocked.Increment(ref showing);
			try
			{
				using (ConfirmationForm form = new ConfirmationForm(text, parameters))
				{
					// The owner is the form holding the ConfOwner control, else the main form if
					// it is visible, else none.
					IWin32Window ownerWindow = owner != null ? (IWin32Window)owner.FindForm() : null;
					if (ownerWindow == null && Global.MainForm != null && Global.MainForm.Visible)
						ownerWindow = Global.MainForm;
					DialogResult result = ownerWindow != null ? form.ShowDialog(ownerWindow) : form.ShowDialog();
					// dontShow exists only when an identifier was given. A Cancel answer is never
					// stored, so a cancelled confirmation is asked again next time.
					if (form.dontShow != null && form.dontShow.Checked && result != DialogResult.Cancel)
						Global.Settings.Confirmations[ConfirmationName(identifier.Identifier)] = result;
					// Every ConfSlider with an AfterShow callback gets the answer, after any
					// answer has been stored.
					foreach (ConfParam p in parameters ?? new ConfParam[0])
					{
						ConfSlider slider = p as ConfSlider;
						if (slider != null && slider.AfterShow != null)
							slider.AfterShow(result);
					}
					return result;
				}
			}
			finally
			{
				Interlocked.Decrement(ref showing);
			}
		}

		#region Overloads

		public static DialogResult Show(Enum confirmation, ConfirmationButtons buttons, DialogResult defaultButton, Icon icon, string caption, string text, string helpTopic, Control extraControl)
		{
			return Plugin.ConfirmationForm.Show(confirmation, buttons, defaultButton, icon, caption, text, helpTopic, extraControl);
		}

		public static DialogResult Show(Enum confirmation, ConfirmationButtons buttons, DialogResult defaultButton, Icon icon, string caption, string text)
		{
			return Plugin.ConfirmationForm.Show(confirmation, buttons, defaultButton, icon, caption, text, null, null);
		}

		public static DialogResult Show(Enum confirmation, ConfirmationButtons buttons, Icon icon, string caption, string text, string helpTopic, Control extraControl)
		{
			return Plugin.ConfirmationForm.Show(confirmation, buttons, icon, caption, text, helpTopic, extraControl);
		}

		public static DialogResult Show(Enum confirmation, ConfirmationButtons buttons, Icon icon, string caption, string text, string helpTopic, string extraMessage)
		{
			return Plugin.ConfirmationForm.Show(confirmation, buttons, icon, caption, text, helpTopic, extraMessage);
		}

		public static DialogResult Show(Enum confirmation, ConfirmationButtons buttons, Icon icon, string caption, string text, string helpTopic)
		{
			return Plugin.ConfirmationForm.Show(confirmation, buttons, icon, caption, text, helpTopic);
		}

		public static DialogResult Show(Enum confirmation, ConfirmationButtons buttons, Icon icon, string caption, string text)
		{
			return Plugin.ConfirmationForm.Show(confirmation, buttons, icon, caption, text);
		}

		public static DialogResult Show(Enum confirmation, Icon icon, string caption, string text, string helpTopic)
		{
			return Plugin.ConfirmationForm.Show(confirmation, icon, caption, text, helpTopic);
		}

		public static DialogResult Show(Enum confirmation, Icon icon, string caption, string text)
		{
			return Plugin.ConfirmationForm.Show(confirmation, icon, caption, text);
		}

		public static DialogResult Show(Enum confirmation, string caption, string text)
		{
			return Plugin.ConfirmationForm.Show(confirmation, caption, text);
		}

		public static DialogResult Show(Enum confirmation, string caption, string text, string helpTopic)
		{
			return Plugin.ConfirmationForm.Show(confirmation, caption, text, helpTopic);
		}

		public static DialogResult Show(Enum confirmation, ConfirmationButtons buttons, string caption, string text)
		{
			return Plugin.ConfirmationForm.Show(confirmation, buttons, caption, text);
		}

		public static DialogResult Show(ConfirmationButtons buttons, string caption, string text)
		{
			return Plugin.ConfirmationForm.Show(buttons, caption, text);
		}

		public static DialogResult Show(ConfirmationButtons buttons, string caption, string text, string helpTopic)
		{
			return Plugin.ConfirmationForm.Show(buttons, caption, text, helpTopic);
		}

		public static DialogResult Show(ConfirmationButtons buttons, Icon icon, string caption, string text)
		{
			return Plugin.ConfirmationForm.Show(buttons, icon, caption, text);
		}

		public static DialogResult Show(ConfirmationButtons buttons, Icon icon, string caption, string text, string helpTopic)
		{
			return Plugin.ConfirmationForm.Show(buttons, icon, caption, text, helpTopic);
		}

		public static DialogResult Show(ConfirmationButtons buttons, DialogResult defaultButton, Icon icon, string caption, string text)
		{
			// Passes a null confirmation, so no answer is stored or reused.
			return Plugin.ConfirmationForm.Show(null, buttons, defaultButton, icon, caption, text, null, null);
		}

		public static DialogResult Show(IWin32Window owner, ConfirmationButtons buttons, Icon icon, string caption, string text)
		{
			// An owner that is not a Control is passed on as null, and the dialog then falls back
			// to the main form.
			return Show(text, new ConfButtons(buttons), new ConfIcon(icon), new ConfCaption(caption), new ConfOwner(owner as Control));
		}

		public static DialogResult Show(IWin32Window owner, ConfirmationButtons buttons, DialogResult defaultButton, Icon icon, string caption, string text)
		{
			return Show(text, new ConfButtons(defaultButton, buttons), new ConfIcon(icon), new ConfCaption(caption), new ConfOwner(owner as Control));
		}

		public static DialogResult Show(IWin32Window owner, Enum confirmation, ConfirmationButtons buttons, DialogResult defaultButton, Icon icon, string caption, string text)
		{
			return Show(text, new ConfIdentifier(confirmation), new ConfButtons(defaultButton, buttons), new ConfIcon(icon), new ConfCaption(caption), new ConfOwner(owner as Control));
		}

		public static DialogResult Show(IWin32Window owner, ConfirmationButtons buttons, DialogResult defaultButton, Icon icon, string caption, string text, string helpTopic)
		{
			return Show(text, new ConfButtons(defaultButton, buttons), new ConfIcon(icon), new ConfCaption(caption), new ConfOwner(owner as Control), new ConfHelp(helpTopic));
		}

		public static DialogResult Show(ConfirmationButtons buttons, Icon icon, string caption, string text, string helpTopic, Control extraControl)
		{
			return Plugin.ConfirmationForm.Show(null, buttons, icon, caption, text, helpTopic, extraControl);
		}

		public static DialogResult Show(string caption, string text)
		{
			return Plugin.ConfirmationForm.Show(caption, text);
		}

		public static DialogResult Show(string text)
		{
			return Plugin.ConfirmationForm.Show(text);
		}

		public static DialogResult Show(Icon icon, string text)
		{
			return Plugin.ConfirmationForm.Show(icon, text);
		}

		public static DialogResult Show(Icon icon, string caption, string text)
		{
			// Forwards with an explicit single OK button.
			return Plugin.ConfirmationForm.Show(ConfirmationButtons.Ok, icon, caption, text);
		}

		public static DialogResult Show(string caption, string text, string helpTopic)
		{
			return Plugin.ConfirmationForm.Show(caption, text, helpTopic);
		}

		public static DialogResult Show(ConfButtons buttons, Icon icon, string caption, string text, string helpTopic)
		{
			return Plugin.ConfirmationForm.Show(buttons, icon, caption, text, helpTopic);
		}

		#endregion
	}
}
