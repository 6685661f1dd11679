/*
 * A base user control that creates its component container and then walks its own control tree to
 * set FlatStyle.System on button-type controls. Dispose releases that container along with the
 * base resources.
 */
using System.ComponentModel;
using System.Windows.Forms;

using Quest.Compare.General.UI;

namespace Quest.Compare.Schema.MySQL.UI
{
    public class UCBaseDC : UserControlStyled
    {
        private System.ComponentModel.IContainer components;

        public UCBaseDC()
		{
            InitializeComponent();
            
            MyInitializeComponents();
		}
        private void MyInitializeComponents()
        {
            SetStyleForButtons(this);
            SetStyleForChecks(this);
        }
        /// <summary>
        /// Recurses depth-first through the child controls and stops at a ButtonBase, whose
        /// FlatStyle it sets. CheckBox derives from ButtonBase, so check boxes are reached here as
        /// well.
        /// </summary>
        private void SetStyleForButtons(Control container)
        {
            if (container is ButtonBase)
            {
                (container as ButtonBase).FlatStyle = FlatStyle.System;
                return;
            }
            foreach (Control cntl in container.Controls)
            {
                SetStyleForButtons(cntl);
            }
        }
        private void SetStyleForChecks(Control container)
        {
            if (container is CheckBox)
            {
                (container as CheckBox).FlatStyle = FlatStyle.System;
                return;
            }
            foreach (Control cntl in container.Controls)
            {
                SetStyleForButtons(cntl);
            }
        }
        
		/// <summary>
		/// The components container is released only when disposing is true, meaning an explicit
		/// Dispose call and not the finalizer.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
        
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
