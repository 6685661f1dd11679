using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Quest.Compare.General.UI.Base {
	/// <summary>
	/// Summary description for UCBaseDC.
	/// </summary>
	public class UCBaseDC : UserControlStyled, IGUIDHelper {
		#region Private Members
        private void MyInitializeComponents() {
            SetStyleForButtons(this);
        }

        /// <summary>
        /// Depth-first walk. A button's own child controls are not visited. FlatStyle.System hands
        /// button drawing to the operating system.
        /// </summary>
        private void SetStyleForButtons(Control container) {
            if (container is ButtonBase) {
                (container as ButtonBase).FlatStyle = FlatStyle.System;
            } else {
                foreach (Control c in container.Controls) {
                    SetStyleForButtons(c);
                }
            }
        }
		
		#endregion
		#region Constructors
		public UCBaseDC() {
			InitializeComponent();
			// Runs inside the base constructor, before any subclass's InitializeComponent. Buttons
			// that a subclass adds later keep their own FlatStyle.
			MyInitializeComponents();
		}
		#endregion
		#region IDisposable Members
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
		}
		#endregion
		#region IGUIDHelper Properties
		private System.ComponentModel.IContainer components;
		private string m_GUID;
		public string GUID {
			get { return m_GUID; }
			set {
				if(m_GUID!=value)
					m_GUID=value;
			}
		}
		#endregion
	}
}
