using System.ComponentModel;
using System.Windows.Forms;
using Quest.Compare.General.UI;

namespace Quest.Compare.Schema.MySQL.UI
{
    /// <summary>
    /// Base class for option pages control
    /// </summary>
    public class BaseOptionPage : UCBaseDC
    {
        #region >> Variables <<
        private System.ComponentModel.IContainer components;
        private Parameters m_LinkParameters;
        private OptionsEventArgs m_OptionArgs;
        #endregion

        #region >> Base <<
        /// <summary>
        /// Create the Base Option Page
        /// </summary>
        public BaseOptionPage()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Dispose Elements
        /// </summary>
        /// <param name="disposing">Delete</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialiec Componentes
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// Load Options
        /// </summary>
        public virtual void OptionsLoad()
        {
        }

        /// <summary>
        /// Save Options
        /// </summary>
        public virtual void OptionsSave()
        {
        }
        #endregion

        #region >> Properties <<
        /// <summary>
        /// Information if the user changed any settings
        /// </summary>
        public virtual bool Changed
        {
            // The base page always reports no changes; pages that track edits must override this.
            get
            { return false; }
        }

        /// <summary>
        /// Life of the set of parameters
        /// </summary>
        public Parameters LinkParameters
        {
            get
            {
                return this.m_LinkParameters;
            }

            set
            {
                // Assignment happens only when the reference differs; an equal but distinct object
                // still replaces the old one because the comparison is by reference.
                if ((object)this.m_LinkParameters != (object)value)
                {
                    this.m_LinkParameters = value;
                }
            }
        }

        /// <summary>
        /// Means to communicate with IDE to make possible load/save options using a external ini or whatever
        /// </summary>
        public OptionsEventArgs OptionArgs
        {
            get
            {
                return this.m_OptionArgs;
            }

            set
            {
                // Compared by reference, like LinkParameters; setting the same instance again does
                // nothing.
                if ((object)this.m_OptionArgs != (object)value)
                {
                    this.m_OptionArgs = value;
                }
            }
        }

        /// <summary>
        /// Knows if the Option pages is load by Toad as embebed document or by child form
        /// </summary>
        public bool IsInToad
        {
            get
            {
                // OptionArgs must be set before this is read, because a null value throws here.
                // The result is true only when UsedBy is WhoUseIt.TOAD; every other value counts
                // as not hosted.
                return this.OptionArgs.UsedBy == WhoUseIt.TOAD;
            }
        }
        #endregion
    }
}
