/*
 * Describes the buttons of a confirmation dialog as parallel arrays, plus a default index. The
 * arrays are the captions, an optional DialogResult for each button, and an optional flag saying
 * whether that button may be the default. Constructors fill them from raw captions, a
 * ConfirmationButtons preset, two presets, or ConfirmationButton objects. When dialogResults is
 * null, each result is derived from the button's position; when allowDefault is null, every button
 * may be the default. GetIndex inverts GetDialogResult by linear search, and the constructor that
 * takes a DialogResult default relies on it.
 */
using System;
using System.Windows.Forms;

namespace Quest.Toad.Gui.Confirmations {
	/// <summary>
	/// Buttons to be displayed in the confirmation dialog.
	/// </summary>
	public class ConfButtons : ConfParam {
		// button names
        private readonly string[] buttons;
        /// <summary>
        /// Null when results come from position; otherwise it must be as long as buttons, which
        /// only the three-array constructor checks.
        /// </summary>
        private readonly DialogResult[] dialogResults;
        /// <summary>
        /// Null means every button may be the default; the "Only" presets set just the first entry
        /// to true.
        /// </summary>
        private readonly bool[] allowDefault;
        /// <summary>
        /// Index into buttons; it stays 0 unless a constructor sets it, and it becomes -1 when set
        /// through GetIndex with a result that no button has.
        /// </summary>
        private readonly int defaultButton;

        public string[] Buttons
        {
            get { return buttons; }
        }

        public int DefaultButton
        {
            get { return defaultButton; }
        }

	    /// <summary>
	    /// A negative index always returns false. When allowDefault is set, buttonIndex must also
	    /// be below its length.
	    /// </summary>
	    public bool GetAllowedDefault(int buttonIndex) {
	        if (buttonIndex < 0)
	            return false;

	        if (allowDefault == null)
	            return true; // all buttons are default

	        return allowDefault[buttonIndex];
	    }

		/// <summary>
		/// Without explicit results, index n maps to the WinForms DialogResult with value n + 1.
		/// For example, index 0 gives OK (1), index 1 gives Cancel (2) and index 2 gives Abort (3).
		/// </summary>
		public DialogResult GetDialogResult(int buttonIndex) {
		    if (buttonIndex < 0)
		        return DialogResult.None;

		    if (dialogResults != null)
		        return dialogResults[buttonIndex];

		    return (DialogResult) (buttonIndex + 1);
		}

	    /// <summary>
	    /// Returns the first matching position, or -1 if none matches. With position-derived
	    /// results, DialogResult.Cancel maps to 1.
	    /// </summary>
	    public int GetIndex(DialogResult res) {
			for (int i = 0; i < buttons.Length; i++) {
				if (res == GetDialogResult(i))
					return i;
			}

	        return -1;
	    }


	    /// <summary>
	    /// DialogResults are derived from index
	    /// </summary>
	    public ConfButtons(params string[] buttons) {
			// Only the captions are stored. dialogResults and allowDefault stay null, so results
			// follow position and any button may be the default.
			this.buttons = buttons;
		}

        /// <summary>
        /// DialogResults are derived from index
        /// </summary>
        public ConfButtons(string[] buttons, bool[] allowDefault)
        {
            this.buttons = buttons;
            this.allowDefault = allowDefault;

            // The lengths are compared after both fields are assigned; a mismatch aborts
            // construction with an exception.
            if (buttons.Length != allowDefault.Length)
                throw new Exception("Buttons and allowable default arrays must match in length");
        }

        public ConfButtons(string[] buttons, bool[] allowDefault, DialogResult[] dialogResults)
            : this(buttons, allowDefault)
        {
            this.dialogResults = dialogResults;

            // The chained constructor has already checked allowDefault, so this only checks that
            // each caption has one result.
            if (buttons.Length != dialogResults.Length)
                throw new Exception("Buttons and dialog result arrays must match in length");
        }


        /// <summary>
        /// DialogResults are derived from index
        /// </summary>
        public ConfButtons(int defaultButton, params string[] buttons): this(buttons) {
			// defaultButton is stored as given, without checking it against the number of buttons.
			this.defaultButton = defaultButton;
		}

        /// <summary>
        /// DialogResults are derived from index
        /// </summary>
        public ConfButtons(int defaultButton, string[] buttons, bool[] allowDefault) : this(buttons, allowDefault)
        {
            this.defaultButton = defaultButton;
        }

        public ConfButtons(int defaultButton, string[] buttons, bool[] allowDefault, DialogResult[] dialogResults) : this(buttons, allowDefault, dialogResults)
        {
            this.defaultButton = defaultButton;
        }

        /// <summary>
        /// Creates the buttons
        /// </summary>
        /// <param name="buttonEnum">Buttons to be displayed in the confirmation dialog</param>
        public ConfButtons(ConfirmationButtons buttonEnum) {
			// Each preset pairs localized captions with explicit results, so results no longer
			// depend on position. A value that matches no case leaves both arrays null.
			switch (buttonEnum) {
				case ConfirmationButtons.Cancel:
					buttons = new string[] { ConfirmationResources.Cancel };
                    dialogResults = new DialogResult[] { DialogResult.Cancel };
					break;
				case ConfirmationButtons.Ok:
					buttons = new string[] { ConfirmationResources.OK };
                    dialogResults = new DialogResult[] { DialogResult.OK };
					break;
				case ConfirmationButtons.OkCancel:
				case ConfirmationButtons.OnlyOkCancel:
					buttons = new string[] { ConfirmationResources.OK, ConfirmationResources.Cancel };
                    dialogResults = new DialogResult[] { DialogResult.OK, DialogResult.Cancel };
					break;
				case ConfirmationButtons.YesNo:
				case ConfirmationButtons.OnlyYesNo:
					buttons = new string[] { ConfirmationResources.Yes, ConfirmationResources.No };
                    dialogResults = new DialogResult[] { DialogResult.Yes, DialogResult.No };
					break;
				case ConfirmationButtons.YesNoCancel:
				case ConfirmationButtons.OnlyYesNoCancel:
					buttons = new string[] { ConfirmationResources.Yes, ConfirmationResources.No, ConfirmationResources.Cancel };
                    dialogResults = new DialogResult[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
					break;
				case ConfirmationButtons.Yes:
					buttons = new string[] { ConfirmationResources.Yes };
					dialogResults = new DialogResult[] { DialogResult.Yes };
					break;
				case ConfirmationButtons.No:
					buttons = new string[] { ConfirmationResources.No };
					dialogResults = new DialogResult[] { DialogResult.No };
					break;
				case ConfirmationButtons.None:
					buttons = new string[] { ConfirmationResources.OK };
					dialogResults = new DialogResult[] { DialogResult.OK };
					break;
				// These variants all get the same two buttons in No, Yes order. No is therefore at
				// index 0 and is the default unless changed.
				case ConfirmationButtons.NoYes:
				case ConfirmationButtons.NoYesRemember:
				case ConfirmationButtons.NoDontAskYes:
				case ConfirmationButtons.NoWithYes:
					buttons = new string[] { ConfirmationResources.No, ConfirmationResources.Yes };
					dialogResults = new DialogResult[] { DialogResult.No, DialogResult.Yes };
					break;
				case ConfirmationButtons.CancelOk:
					buttons = new string[] { ConfirmationResources.Cancel, ConfirmationResources.OK };
					dialogResults = new DialogResult[] { DialogResult.Cancel, DialogResult.OK };
					break;
				case ConfirmationButtons.YesNo_Question:
					buttons = new string[] { ConfirmationResources.Yes, ConfirmationResources.No };
					dialogResults = new DialogResult[] { DialogResult.Yes, DialogResult.No };
					break;
				// The only preset here that picks a default other than index 0: No, at index 1.
				case ConfirmationButtons.YesNoButtonsDefaultNo:
					buttons = new string[] { ConfirmationResources.Yes, ConfirmationResources.No };
					dialogResults = new DialogResult[] { DialogResult.Yes, DialogResult.No };
					defaultButton = 1;
					break;
				case ConfirmationButtons.RetryAbort:
					buttons = new string[] { ConfirmationResources.Retry, ConfirmationResources.Abort };
                    dialogResults = new DialogResult[] { DialogResult.Retry, DialogResult.Abort };
					break;
			}

            // This second pass needs buttons.Length, so it runs after the first switch. For the
            // "Only" variants it marks just the first button as allowed to be the default, so
            // GetAllowedDefault returns false for the rest.
            switch ( buttonEnum )
            {
                case ConfirmationButtons.OnlyOkCancel:
                case ConfirmationButtons.OnlyYesNo:
                case ConfirmationButtons.OnlyYesNoCancel:
                    allowDefault = new bool[buttons.Length];
                    allowDefault[0] = true;
                    break;
            }
		}

        /// <summary>
        /// Creates the buttons
        /// </summary>
        /// <param name="defaultButton"> Sets the default button. </param>
        /// <param name="buttonEnum">Buttons to be displayed in the confirmation dialog</param>
        /// <summary>
        /// The buttons of several single-button values, in order (Yes, No...).
        /// </summary>
        public ConfButtons(ConfirmationButtons first, ConfirmationButtons second)
        {
            // Takes the first caption and result of each preset; for example, Yes and No yield
            // captions Yes, No with matching results. A multi-button preset contributes only its
            // first button. allowDefault stays null and the default stays 0.
            ConfButtons a = new ConfButtons(first), b = new ConfButtons(second);
            buttons = new string[] { a.buttons[0], b.buttons[0] };
            dialogResults = new DialogResult[] { a.dialogResults[0], b.dialogResults[0] };
        }

        public ConfButtons(DialogResult defaultButton, ConfirmationButtons buttonEnum) : this(buttonEnum)
        {
            // The default is looked up by result after the preset is built. For example, No with
            // YesNo gives 1, while a result absent from the preset gives -1.
            this.defaultButton = GetIndex(defaultButton);
        }

        /// <summary>
        /// Values are copied from each button. If several buttons are flagged IsDefault,
        /// allowDefault marks all of them but defaultButton ends at the last one. If none is
        /// flagged, defaultButton stays 0 while allowDefault[0] is false.
        /// </summary>
        public ConfButtons(ConfirmationButton[] buttonCollection)
        {
            buttons = new string[buttonCollection.Length];
            dialogResults = new DialogResult[buttonCollection.Length];
            allowDefault = new bool[buttons.Length];

            for (int i = 0; i < buttonCollection.Length; i++)
            {
                buttons[i] = buttonCollection[i].Text;
                dialogResults[i] = buttonCollection[i].Result;

                if (buttonCollection[i].IsDefault)
                {
                    allowDefault[i] = true;
                    defaultButton = i;
                }
                else
                {
                    allowDefault[i] = false;
                }
            }
        }
    }

    /// <summary>
    /// Mutable input for the array constructor. Its fields are copied there, so changing an
    /// instance afterwards does not alter the ConfButtons built from it.
    /// </summary>
    public class ConfirmationButton
    {
        public string Text;
        public DialogResult Result;
        public bool IsDefault;

        public ConfirmationButton(string buttonText, DialogResult buttonResult, bool buttonDefault)
        {
            Text = buttonText;
            Result = buttonResult;
            IsDefault = buttonDefault;
        }
    }
}
