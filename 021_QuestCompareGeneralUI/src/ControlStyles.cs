/*
 * Applies a fixed visual style to a whole control tree. A lazily created singleton records once
 * whether an XP theme is active, and PrepareControls walks the tree from the given container. For
 * each control the style helpers are tried in turn; the first one that recognises the type styles
 * it and the walk stops there, while controls that no helper claims have their children visited
 * recursively. DevExpress controls get Office2003 under an XP theme and Style3D otherwise.
 */
using System.Windows.Forms;
using System.Resources;

using DevExpress.XtraGrid;
using DevExpress.XtraEditors;

namespace Quest.Compare.General.UI
{
	public partial class ControlStyles
	{
		#region Singleton Definition

		private static ControlStyles m_Instance;

		private ControlStyles() {}

		public static ControlStyles Instance 
		{
			get 
			{
				if ( m_Instance == null )
				{
					// The singleton is created on first access, and the XP-theme check runs only
					// here, so a theme change after that point is not reflected in IsXP.
					m_Instance = new ControlStyles();
					m_Instance.m_IsXP = LookAndFeelEx.IsXPTheme();
				}

				return m_Instance;
			}
		}

		#endregion
		
		public void PrepareControls(Control container)
		{
			SetControlStyles( container );
	
		}


		/// <summary>
		/// Each helper returns true when it has styled the control, which ends the chain and skips
		/// that control's children. A styled grid also returns without visiting children, so only
		/// unclaimed controls, such as panels or forms, are descended into.
		/// </summary>
		private void SetControlStyles(Control container)
		{

            if (!this.SetStyleForButtons(container))
                if (!this.SetStyleForDevButtons(container))
                  if (!this.SetStyleForDevButtons(container))
                     if (!this.SetStyleForDevCheck(container))
                            if (!this.SetStyleForDevCombo(container))
                                if (!this.SetStyleForDevSpinEdit(container))
                                    if (!this.SetStyleForDevColorEdit(container))
                                    {
                                        if (SetStyleForDevGrid(container))
                                            return;

                                        foreach (Control child in container.Controls)
                                        {
                                            this.SetControlStyles(child);
                                        }
                                    }
                                  
		}

        private bool SetStyleForButtons(Control container)
        {

            // Standard buttons, check boxes and radio buttons all derive from ButtonBase and get
            // FlatStyle.System, so the operating system draws them.
            if (container is ButtonBase)
            {
                (container as ButtonBase).FlatStyle = FlatStyle.System;

                return true;// to escape from the recursion
            }

            
                return false;
        }

        private bool SetStyleForDevButtons(Control container)
        {

            if (container is SimpleButton)
            {
                if (IsXP)
                {
                    (container as SimpleButton).LookAndFeel.UseDefaultLookAndFeel = false;
                    (container as SimpleButton).LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
                }
                else
                {
                    (container as SimpleButton).LookAndFeel.UseDefaultLookAndFeel = false;
                    (container as SimpleButton).LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Style3D;
                }
                

                return true;// to escape from the recursion
            }


            return false;
        }


        private bool SetStyleForDevGrid(Control container)
        {
            if (container is GridControl)
            {
                if (IsXP)
                {
                    (container as GridControl).LookAndFeel.UseDefaultLookAndFeel = false;
                    (container as GridControl).LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
                }
                else
                {
                    (container as GridControl).LookAndFeel.UseDefaultLookAndFeel = false;
                    (container as GridControl).LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Style3D;
                }
                // Returning true keeps SetControlStyles from walking into the grid's own child
                // controls.
                return true;
            }
            return false;
        }

        private bool SetStyleForDevCombo(Control container)
        {
            if (container is ComboBoxEdit)
            {
                if (IsXP)
                {
                    (container as ComboBoxEdit).LookAndFeel.UseDefaultLookAndFeel = false;
                    (container as ComboBoxEdit).LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
                }
                else
                {
                    (container as ComboBoxEdit).LookAndFeel.UseDefaultLookAndFeel = false;
                    (container as ComboBoxEdit).LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Style3D;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Set only by Instance when the singleton is created.
        /// </summary>
        private bool m_IsXP;
        public bool IsXP
        {
            get { return m_IsXP; }
        }
	}
}
