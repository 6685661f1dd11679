/*
 * Compare editor panel whose constructor, disposal and both initialization methods add nothing of
 * their own, so all of its behaviour comes from CompareEditorPanel.
 */
using System.Windows.Forms;
using Quest.Compare.General.UI;

namespace Quest.Compare.Schema.MySQL.UI
{
	public class MCompareEditorPanel : CompareEditorPanel
	{
		public MCompareEditorPanel()
		{
			InitializeComponent();
            MyInitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

        #region Component Designer generated code

        private void InitializeComponent()
        {
        }

		#endregion

        private void MyInitializeComponent()
        {
        }
    }
}
