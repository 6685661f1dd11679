/*
 * A wizard page for choosing the direction of the synchronization script, showing the source and
 * target database names from the shared parameters and a picture for the chosen direction.
 */
using System;
using System.Windows.Forms;

namespace Quest.Compare.Schema.MySQL.UI.WizardPages
{
    public partial class SyncDirectionPage : WizardBaseDC
    {
        public static readonly string My_UI_SyncDirectionPage_Synchronize = ResourceLoader.GetResString("My_UI_SyncDirectionPage_Synchronize");

        #region Constructors
        public SyncDirectionPage(Parameters link)
            : base(link)
        {
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// Base initialization runs first; the picture is set after the labels so it matches the
        /// current choice.
        /// </summary>
        public override void Init()
        {
            base.Init();
            lDB1.Text = SchemaCompareMain.GetFullDBName(LinkParameters.SourceServer);
            lDB2.Text = SchemaCompareMain.GetFullDBName(LinkParameters.TargetServer);
            SetImage();
        }

        public bool IsSourceToTarget
        {
            get { return ceSync2.Checked; ; }
        }

        private void ceSync2_CheckedChanged(object sender, EventArgs e)
        {
            SetImage();
        }

        /// <summary>
        /// Both check boxes share one radio group and this handler. The first selects image 1, the
        /// second image 0, and if neither is checked the picture is left as it was.
        /// </summary>
        private void SetImage()
        {
            if (ceSync1.Checked)
                pbSync.Image = ilSync.Images[1];
            else if (ceSync2.Checked)
                pbSync.Image = ilSync.Images[0];
        }
    }
}
