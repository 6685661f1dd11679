/*
 * Shows a modal dialog of twelve month checkboxes for choosing the months a recurring task runs
 * in. The constructor puts the boxes into an array from January to December and connects every box
 * change to the ValueChanged event. SelectedMonths reads and writes the boxes as Months values,
 * and Banner turns the checked boxes into short text. m_CheckBits holds the last committed
 * selection, with January as bit 0x800 and December as 0x001. The constructor, the SelectedMonths
 * setter and a successful OK store it, and Cancel restores the boxes from it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;

namespace Quest.Windows.UI.Shared.RecurrenceScheduler.Controls
{
    /// <summary>
    /// Summary description for MonthsSelectionForm.
    /// </summary>
    public class MonthsSelectionForm : Form
    {
        /// <summary>
        /// Number of boxes, bits and loop passes used throughout; the bit masks below start at
        /// 0x800, which is bit 11 of these 12 bits.
        /// </summary>
        private const int m_MONTHS_COUNT = 12;
        #region Data members
        private CheckBox m_JanuaryCheckBox;
        private CheckBox m_FebruaryCheckBox;
        private CheckBox m_MarchCheckBox;
        private CheckBox m_AprilCheckBox;
        private CheckBox m_MayCheckBox;
        private CheckBox m_JuneCheckBox;
        private CheckBox m_JulyCheckBox;
        private CheckBox m_AugustCheckBox;
        private CheckBox m_SeptemberCheckBox;
        private CheckBox m_OctoberCheckBox;
        private CheckBox m_NovemberCheckBox;
        private CheckBox m_DecemberCheckBox;
        private Label m_Label;
        private System.Windows.Forms.Button m_CancelBtn;
        private System.Windows.Forms.Button m_OKBtn;
        #endregion

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Box for month value m sits at index m-1, so index order is calendar order.
        /// </summary>
        private CheckBox[] m_CheckBoxArray = null;
        /// <summary>
        /// Last committed selection, one bit per month, January in the highest bit (0x800); Cancel
        /// reads it to undo unsaved clicks.
        /// </summary>
        private int m_CheckBits;
        /// <summary>
        /// Shown by OK when no box is checked; SetMonthsSelectionErrorString replaces it.
        /// </summary>
        private String m_sSelectionError;

        /// <summary>
        /// Raised once for every box whose Checked value changes, including changes made by the
        /// SelectedMonths setter and by Cancel.
        /// </summary>
        public event EventHandler ValueChanged;

        #region CTOR
        /// <summary>
        /// CTOR
        /// </summary>
        public MonthsSelectionForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Default message; callers can replace it after construction.
            m_sSelectionError = "Invalid monthly task." +
                "Ensure one or more months are checked.";
            m_CheckBoxArray = new CheckBox[m_MONTHS_COUNT];
            // Relies on Months.January to Months.December being 1 to 12, which the SelectedMonths
            // getter also assumes when it parses n+1.
            m_CheckBoxArray[(int)Months.January-1] = m_JanuaryCheckBox;
            m_CheckBoxArray[(int)Months.February-1] = m_FebruaryCheckBox;
            m_CheckBoxArray[(int)Months.March-1] = m_MarchCheckBox;
            m_CheckBoxArray[(int)Months.April-1] = m_AprilCheckBox;
            m_CheckBoxArray[(int)Months.May-1] = m_MayCheckBox;
            m_CheckBoxArray[(int)Months.June-1] = m_JuneCheckBox;
            m_CheckBoxArray[(int)Months.July-1] = m_JulyCheckBox;
            m_CheckBoxArray[(int)Months.August-1] = m_AugustCheckBox;
            m_CheckBoxArray[(int)Months.September-1] = m_SeptemberCheckBox;
            m_CheckBoxArray[(int)Months.October-1] = m_OctoberCheckBox;
            m_CheckBoxArray[(int)Months.November-1] = m_NovemberCheckBox;
            m_CheckBoxArray[(int)Months.December-1] = m_DecemberCheckBox;

            // Starts as 0xFFF (all twelve months), matching the designer, which leaves every box
            // checked.
            m_CheckBits = 0;
            for (int i = 0; i < m_MONTHS_COUNT; i++)
            {
                m_CheckBits = m_CheckBits<<1;
                m_CheckBits |= 1;
            }

            m_OKBtn.Click += new System.EventHandler(this.m_OKBtn_Click);
            m_CancelBtn.Click += new System.EventHandler(this.m_CancelBtn_Click);
            for (int i = 0; i < m_CheckBoxArray.Length; i++)
                 m_CheckBoxArray[i].CheckedChanged += new EventHandler(AnyValueChanged);
        }
        #endregion

        #region Public properties

        /// <summary>
        /// List of months in Months enumeration.
        /// </summary>
        public Months[] SelectedMonths
        {
            // Counts checked boxes first so the result array is sized exactly; an empty array
            // means nothing is checked.
            get
            {
                Months[] arrMonths;
                int k = 0;
                int n = 0;
                for (; n < m_CheckBoxArray.Length; n++)
                    if (m_CheckBoxArray[n].Checked)
                        k++;

                arrMonths = new Months[k];
                k = 0;
                n = 0;
                // Enum.Parse of the numeric string n+1 turns index 0 into month 1, and so on;
                // months come out in calendar order.
                for (; n < m_CheckBoxArray.Length; n++)
                    if (m_CheckBoxArray[n].Checked)
                        arrMonths[k++]= (Months)Enum.Parse( typeof(Months),(n+1).ToString() );

                return arrMonths;
            }

            // Walks the months in order beside a cursor k into the sorted input, so values must be
            // distinct months in 1..12; for example {March, January} sorts to {January, March} and
            // leaves m_CheckBits at 0xA00.
            set
            {
                m_CheckBits = 0;
                int k = 0;
                // Sorts the caller's array in place so the cursor k can meet months in calendar
                // order.
                Array.Sort(value);
                for (int i = 0; i < m_MONTHS_COUNT; i++)
                {
                    // Shifting before testing puts month index i at bit 11-i once all twelve
                    // passes are done.
                    m_CheckBits = m_CheckBits<<1;
                    if (k < value.Length && (Convert.ToInt32(value[k]) - 1) == i)
                    {
                        m_CheckBoxArray[i].Checked = true;
                        m_CheckBits |= 1;
                        k++;
                    }
                    else
                    {
                        m_CheckBoxArray[i].Checked = false;
                    }
                }
            }
        }

        /// <summary>
        /// Error string when none of the months are selected.
        /// </summary>
        public string SetMonthsSelectionErrorString
        {
            set
            {
                m_sSelectionError = value;
            }
        }

        /// <summary>
        /// Text to be displayed for the months that are selected.
        /// e.g. "Jan, Feb, Mar"
        /// </summary>
        public string Banner
        {
            // Each checked month adds its first three letters plus ", ", five characters each,
            // with '&' mnemonic markers removed first; the box text must keep at least three
            // characters after that.
            get
            {
                StringBuilder sb = new StringBuilder ();
                for (int i = 0; i < m_CheckBoxArray.Length; i++)
                {
                    if (m_CheckBoxArray[i].Checked)
                    {
                        String sMonth = m_CheckBoxArray[i].Text;
                        sMonth = sMonth.Replace("&",String.Empty);
                        sb.Insert(sb.Length, sMonth.ToCharArray(), 0, 3);
                        sb.Append(", ");
                    }
                }
                // 60 is 12 months times 5 characters, so this is the all-checked case.
                if (60 == sb.Length)
                {
                    return "every month";
                }

                // Cuts the trailing ", ", so January and March give "Jan, Mar"; with nothing
                // checked the result is empty.
                if (sb.Length > 0)
                {
                    sb.Remove(sb.Length-2,2);
                }
                return sb.ToString();
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Clean the objects within the dialog box.
        /// </summary>
        public new  void Dispose()
        {
            // Disposes the children directly, then the base Dispose, which runs the Dispose(bool)
            // override below.
            for (int i = 0; i < m_CheckBoxArray.Length; i++)
                m_CheckBoxArray[i].Dispose();
            m_Label.Dispose();
            m_OKBtn.Dispose();
            m_CancelBtn.Dispose();
            
            base.Dispose();            
        }
        #endregion
        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only a call with disposing true releases the designer container.
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        } 
        #endregion

        #region Control Initializer
        /// <summary>
        /// Built by the designer, which checks every box and gives only Cancel a DialogResult; OK
        /// sets its result in code.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MonthsSelectionForm));
            this.m_JanuaryCheckBox = new System.Windows.Forms.CheckBox();
            this.m_FebruaryCheckBox = new System.Windows.Forms.CheckBox();
            this.m_MarchCheckBox = new System.Windows.Forms.CheckBox();
            this.m_AprilCheckBox = new System.Windows.Forms.CheckBox();
            this.m_MayCheckBox = new System.Windows.Forms.CheckBox();
            this.m_JuneCheckBox = new System.Windows.Forms.CheckBox();
            this.m_JulyCheckBox = new System.Windows.Forms.CheckBox();
            this.m_AugustCheckBox = new System.Windows.Forms.CheckBox();
            this.m_SeptemberCheckBox = new System.Windows.Forms.CheckBox();
            this.m_OctoberCheckBox = new System.Windows.Forms.CheckBox();
            this.m_NovemberCheckBox = new System.Windows.Forms.CheckBox();
            this.m_DecemberCheckBox = new System.Windows.Forms.CheckBox();
            this.m_Label = new System.Windows.Forms.Label();
            this.m_CancelBtn = new System.Windows.Forms.Button();
            this.m_OKBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_JanuaryCheckBox
            // 
            this.m_JanuaryCheckBox.Checked = true;
            this.m_JanuaryCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.m_JanuaryCheckBox, "m_JanuaryCheckBox");
            this.m_JanuaryCheckBox.Name = "m_JanuaryCheckBox";
            // 
            // m_FebruaryCheckBox
            // 
            this.m_FebruaryCheckBox.Checked = true;
            this.m_FebruaryCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.m_FebruaryCheckBox, "m_FebruaryCheckBox");
            this.m_FebruaryCheckBox.Name = "m_FebruaryCheckBox";
            // 
            // m_MarchCheckBox
            // 
            this.m_MarchCheckBox.Checked = true;
            this.m_MarchCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.m_MarchCheckBox, "m_MarchCheckBox");
            this.m_MarchCheckBox.Name = "m_MarchCheckBox";
            // 
            // m_AprilCheckBox
            // 
            this.m_AprilCheckBox.Checked = true;
            this.m_AprilCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.m_AprilCheckBox, "m_AprilCheckBox");
            this.m_AprilCheckBox.Name = "m_AprilCheckBox";
            // 
            // m_MayCheckBox
            // 
            this.m_MayCheckBox.Checked = true;
            this.m_MayCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.m_MayCheckBox, "m_MayCheckBox");
            this.m_MayCheckBox.Name = "m_MayCheckBox";
            // 
            // m_JuneCheckBox
            // 
            this.m_JuneCheckBox.Checked = true;
            this.m_JuneCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.m_JuneCheckBox, "m_JuneCheckBox");
            this.m_JuneCheckBox.Name = "m_JuneCheckBox";
            // 
            // m_JulyCheckBox
            // 
            resources.ApplyResources(this.m_JulyCheckBox, "m_JulyCheckBox");
            this.m_JulyCheckBox.Checked = true;
            this.m_JulyCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_JulyCheckBox.Name = "m_JulyCheckBox";
            // 
            // m_AugustCheckBox
            // 
            resources.ApplyResources(this.m_AugustCheckBox, "m_AugustCheckBox");
            this.m_AugustCheckBox.Checked = true;
            this.m_AugustCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_AugustCheckBox.Name = "m_AugustCheckBox";
            // 
            // m_SeptemberCheckBox
            // 
            resources.ApplyResources(this.m_SeptemberCheckBox, "m_SeptemberCheckBox");
            this.m_SeptemberCheckBox.Checked = true;
            this.m_SeptemberCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_SeptemberCheckBox.Name = "m_SeptemberCheckBox";
            // 
            // m_OctoberCheckBox
            // 
            resources.ApplyResources(this.m_OctoberCheckBox, "m_OctoberCheckBox");
            this.m_OctoberCheckBox.Checked = true;
            this.m_OctoberCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_OctoberCheckBox.Name = "m_OctoberCheckBox";
            // 
            // m_NovemberCheckBox
            // 
            resources.ApplyResources(this.m_NovemberCheckBox, "m_NovemberCheckBox");
            this.m_NovemberCheckBox.Checked = true;
            this.m_NovemberCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_NovemberCheckBox.Name = "m_NovemberCheckBox";
            // 
            // m_DecemberCheckBox
            // 
            resources.ApplyResources(this.m_DecemberCheckBox, "m_DecemberCheckBox");
            this.m_DecemberCheckBox.Checked = true;
            this.m_DecemberCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_DecemberCheckBox.Name = "m_DecemberCheckBox";
            // 
            // m_Label
            // 
            resources.ApplyResources(this.m_Label, "m_Label");
            this.m_Label.Name = "m_Label";
            // 
            // m_CancelBtn
            // 
            resources.ApplyResources(this.m_CancelBtn, "m_CancelBtn");
            this.m_CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_CancelBtn.Name = "m_CancelBtn";
            // 
            // m_OKBtn
            // 
            resources.ApplyResources(this.m_OKBtn, "m_OKBtn");
            this.m_OKBtn.Name = "m_OKBtn";
            // 
            // MonthsSelectionForm
            // 
            this.AcceptButton = this.m_OKBtn;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.m_CancelBtn;
            this.ControlBox = false;
            this.Controls.Add(this.m_OKBtn);
            this.Controls.Add(this.m_CancelBtn);
            this.Controls.Add(this.m_Label);
            this.Controls.Add(this.m_DecemberCheckBox);
            this.Controls.Add(this.m_NovemberCheckBox);
            this.Controls.Add(this.m_OctoberCheckBox);
            this.Controls.Add(this.m_SeptemberCheckBox);
            this.Controls.Add(this.m_AugustCheckBox);
            this.Controls.Add(this.m_JulyCheckBox);
            this.Controls.Add(this.m_JuneCheckBox);
            this.Controls.Add(this.m_MayCheckBox);
            this.Controls.Add(this.m_AprilCheckBox);
            this.Controls.Add(this.m_MarchCheckBox);
            this.Controls.Add(this.m_FebruaryCheckBox);
            this.Controls.Add(this.m_JanuaryCheckBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MonthsSelectionForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.MonthsSelectionForm_Load);
            this.ResumeLayout(false);

        }
        #endregion

        #region Private event handlers

        /// <summary>
        /// Form load event handlers.
        /// </summary>
        private void MonthsSelectionForm_Load(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Update the selection bits and close the dialog box.
        /// </summary>
        private void m_OKBtn_Click(object sender, System.EventArgs e)
        {
            // Bit mask for January; it moves down one bit per month, reaching 0x001 for December.
            short shifter = 0x800;
            // Resets to 0xFFF so that each unchecked month can be cleared by XOR below.
            m_CheckBits = 0;
            for (int i = 0; i < m_MONTHS_COUNT; i++)
            {
                m_CheckBits = m_CheckBits<<1;
                m_CheckBits |= 1;
            }
            int checkBits = m_CheckBits;

            for (int i = 0; i < m_MONTHS_COUNT; i++)
            {
                if (m_CheckBoxArray[i].Checked == true)
                {
                    // Because every bit starts at 1, OR keeps it set and XOR clears it, each bit
                    // being visited once; January and December alone give 0x801.
                    checkBits |= shifter;
                } else {
                    checkBits ^= shifter;
                }
                shifter = (short)(shifter >> 1 );
            }
            bool anyChecked = false;
            foreach (CheckBox chk in m_CheckBoxArray)
            {
                if (chk.Checked)
                {
                    anyChecked = true;
                    break;
                };
            }
            // On this path m_CheckBits stays 0xFFF from the reset above, so a later Cancel checks
            // all twelve boxes.
            if (!anyChecked)
            {
                MessageBox.Show(m_sSelectionError, "Task Scheduler",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                // None keeps the dialog open (the OK button carries no result: under Mono a
                // button's result closes the modal form before its Click handler runs).
                this.DialogResult = System.Windows.Forms.DialogResult.None;
            }
            else
            {
                // The new selection is saved only when at least one month is checked.
                m_CheckBits = checkBits;
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }

        /// <summary>
        /// Restore the initial selection and close the dialog box.
        /// </summary>
        private void m_CancelBtn_Click(object sender, System.EventArgs e)
        {
            // Reads bits in the same January-first order that OK and the setter write them.
            short shifter = 0x800;
            for (int k = 0; k < m_MONTHS_COUNT; k++)
            {
                if ( (m_CheckBits & shifter) != 0)
                {
                    m_CheckBoxArray[k].Checked = true;
                }
                else
                {
                    m_CheckBoxArray[k].Checked = false;
                }
                shifter = (short)(shifter >> 1 );
            }
            // Hides the form instead of setting a result; the designer's Cancel DialogResult also
            // applies to this button.
            this.Visible = false;
        }

        /// <summary>
        /// Passes the form, not the checkbox, as sender and does nothing when no handler is
        /// attached.
        /// </summary>
        private void AnyValueChanged(object sender, EventArgs e)
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, e);
            }
        }
        #endregion
    }
}
