/*
 * Gives DevExpress editors, grids and tree lists, and ActiPro syntax editors set up for SQL, one
 * shared look. Three style controllers are created lazily and kept in static fields, so every
 * control assigned a controller shares the same instance. The grid and tree list methods switch
 * colours between a greyed disabled palette and the normal window palette. The grid-level Disable
 * and Enable also set the grid's Enabled flag and apply the per-view overloads to each view the
 * grid holds. A custom draw handler replaces the tree list's expand and collapse button when the
 * 3D look-and-feel style is active.
 */
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.LookAndFeel;
using DevExpress.Utils;

using Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.ActiPro;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils 
{
    public class StyleFormatter : object 
    {
        #region Style Controllers

        /// <summary>
        /// The controller is created on the first read and the same instance is returned
        /// afterwards. Every editor given it shares it, so a property changed on it restyles all
        /// those editors at once.
        /// </summary>
        public static StyleController EditorStyleController 
        {
            get 
            {
                if (m_sc == null) 
                {
                    m_sc = new StyleController();
                }
                return m_sc;
            }
        }
        private static StyleController m_sc;

        /// <summary>
        /// This uses the same lazy, shared pattern as EditorStyleController, but holds a separate
        /// instance for buttons.
        /// </summary>
        public static StyleController ButtonStyleController 
        {
            get 
            {
                if (m_bsc == null) 
                {
                    m_bsc = new StyleController();
                }
                return m_bsc;
            }
        }
        private static StyleController m_bsc;

        /// <summary>
        /// On creation this controller also removes the border and sets disabled text to
        /// ControlDarkDark. Those settings apply to every check box that uses it.
        /// </summary>
        public static StyleController CheckStyleController 
        {
            get 
            {
                if (m_chsc == null) 
                {
                    m_chsc = new StyleController();
                    m_chsc.BorderStyle = BorderStyles.NoBorder;
                    m_chsc.AppearanceDisabled.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
                }
                return m_chsc;
            }
        }
        private static StyleController m_chsc;

        public static void SyntaxEditorMakeFirstLinesGrey(ActiproSoftware.SyntaxEditor.SyntaxEditor editor, int LinesCount)
        {
            for(int i = 0; i < LinesCount; i++)
            {
                editor.Document.Lines[i].BackColor = System.Drawing.Color.LightGray;
            }
        }

        /// <summary>
        /// Sets up the editor for SQL: bracket highlighting, line numbers, drag and drop, automatic
        /// outlining, Unicode and no split panes. The language comes from
        /// SyntaxEditorLanguages.SQLLanguage.
        /// </summary>
        public static void FormatSyntaxEditor(ActiproSoftware.SyntaxEditor.SyntaxEditor editor)
        {
            editor.BracketHighlightingVisible = true;
            editor.LineNumberMarginVisible = true;
            editor.AcceptsTab = false;
            editor.AllowDrop = true;
            editor.Document.Language = SyntaxEditorLanguages.SQLLanguage;
            editor.Document.Outlining.Mode = ActiproSoftware.SyntaxEditor.OutliningMode.Automatic;
            editor.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
            editor.UnicodeEnabled = true;
        }

        #endregion

        #region XtraGrid Format

        /// <summary>
        /// The grid's MainView must be a GridView, because the cast throws InvalidCastException for
        /// any other view type. The shared view options are applied first. Then the
        /// hidden-selection row keeps the Highlight colour, so the selected row still stands out
        /// when the grid loses focus.
        /// </summary>
        public static void FormatXtraGrig(ref GridControl grid)
        {
            GridView view =  (GridView)grid.MainView;

            FormatXtraGrigView(view);
            

            //XtraGrid SelectionHide Style
            view.Appearance.HideSelectionRow.BackColor = System.Drawing.SystemColors.Highlight;
            // Enable(GridView) sets this same gradient colour, so a grid keeps the same
            // focused-row look after being disabled and re-enabled.
            view.Appearance.FocusedRow.BackColor2 = System.Drawing.SystemColors.Highlight;
        }

        /// <summary>
        /// Turns off filtering, grouping, row resizing, the row indicator, the footer, column and
        /// group panel menus, Tab key navigation and master-detail mode. In-cell editor buttons
        /// appear only while a cell is being edited.
        /// </summary>
        public static void FormatXtraGrigView(GridView view)
        {
            view.OptionsCustomization.AllowFilter = false;
            view.OptionsCustomization.AllowGroup = false;
            view.OptionsCustomization.AllowRowSizing = false;
            view.OptionsView.ShowGroupPanel = false;
            view.OptionsView.ShowIndicator = false;
            view.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
            view.OptionsMenu.EnableFooterMenu = false;
            view.OptionsMenu.EnableColumnMenu = false;
            view.OptionsMenu.EnableGroupPanelMenu = false;
            view.OptionsNavigation.UseTabKey = false;
            view.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowOnlyInEditor;
            view.OptionsDetail.EnableMasterViewMode = false;
        }
        #endregion

        #region XtraTreeList Fromat
        /// <summary>
        /// Only the column header menu is turned off. The tree reference passed by ref is not
        /// reassigned.
        /// </summary>
        public static void FormatTreeList(ref TreeList tree)
        {
            tree.OptionsMenu.EnableColumnMenu = false;
        }
        #endregion

        #region Disable/Enable Grid Format

        /// <summary>
        /// A null grid is ignored. Otherwise the grid is disabled and every view in ViewCollection
        /// is greyed. The foreach casts each view to GridView, so a view of any other type throws
        /// InvalidCastException.
        /// </summary>
        public static void Disable(DevExpress.XtraGrid.GridControl grid)
        {
            if ((grid != null))
            {

                grid.Enabled = false;
                //Disable each its gridview
                foreach (GridView view in grid.ViewCollection)
                {
                    Disable(view);

                }


            }

        }

        /// <summary>
        /// This changes colours only. Blocking input is left to the grid-level overload, which sets
        /// Enabled to false. Empty space, rows, the focused cell and hidden selection all get
        /// InactiveBorder, with dark grey text.
        /// </summary>
        public static void Disable(DevExpress.XtraGrid.Views.Grid.GridView view) 
        {
        
            if (view != null )
            {
                if (view.Appearance != null)
                {
                    //Disable the first cell of grid that contains empty data
                    view.Appearance.Empty.BackColor = System.Drawing.SystemColors.InactiveBorder;
                    view.Appearance.FocusedCell.BackColor = System.Drawing.SystemColors.InactiveBorder;
                    view.Appearance.Row.BackColor = System.Drawing.SystemColors.InactiveBorder;
                    view.Appearance.HideSelectionRow.BackColor = System.Drawing.SystemColors.InactiveBorder;
                    view.Appearance.HideSelectionRow.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
                    view.Appearance.Row.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
                    view.Appearance.HeaderPanel.ForeColor = System.Drawing.SystemColors.ControlDark;
                    view.Appearance.HeaderPanel.BackColor = System.Drawing.SystemColors.Control;
                }
                
                
            }

        }

        /// <summary>
        /// grid must not be null. The grid is enabled first, and then each view is restored through
        /// the GridView overload, under the same GridView cast rule as Disable.
        /// </summary>
        public static void Enable(DevExpress.XtraGrid.GridControl grid)
        {
      
            grid.Enabled = true;
            //Enable each its gridview
            foreach (GridView view in grid.ViewCollection)
            {
                Enable(view);
            }
        }


        /// <summary>
        /// This reverses the per-view Disable colours, and view must not be null. Hidden selection
        /// copies the SelectedRow colours, so a grid without focus shows its selection the same way
        /// as a focused grid.
        /// </summary>
        public static void Enable(DevExpress.XtraGrid.Views.Grid.GridView view)
        {
         
            view.Appearance.Empty.BackColor = System.Drawing.SystemColors.Window;
            view.Appearance.Row.BackColor = System.Drawing.SystemColors.Window;
            view.Appearance.Row.ForeColor = System.Drawing.SystemColors.WindowText;
            view.Appearance.HideSelectionRow.BackColor = view.Appearance.SelectedRow.BackColor;
            view.Appearance.HideSelectionRow.ForeColor = view.Appearance.SelectedRow.ForeColor;
            view.Appearance.HeaderPanel.ForeColor = System.Drawing.SystemColors.ControlText;
            view.Appearance.HeaderPanel.BackColor = System.Drawing.SystemColors.Control;
            view.Appearance.FocusedRow.BackColor2 = System.Drawing.SystemColors.Highlight;
            view.Appearance.FocusedCell.BackColor = System.Drawing.SystemColors.Window;
                 
        }

        #endregion

         #region Control Formatting

        public static void SetStyleControllers(Control Container)
        {
        }

        private static void m_SetStyleControllers(Control Container)
        {
            foreach (Control c in Container.Controls)
            {
                if (c is BaseEdit)
                {
                    ((BaseEdit)c).StyleController = EditorStyleController;
                }
                if (c is BaseButton)
                {
                    ((BaseButton)c).StyleController = ButtonStyleController;
                }
                if (c is CheckEdit)
                {
                    ((CheckEdit)c).StyleController = CheckStyleController;
                }
                if (c is TabControl)
                {
                    ((TabControl)c).BackColor = SystemColors.InactiveBorder;
                }
                // Recursing into any control that has children reaches editors nested inside
                // panels or group boxes at any depth.
                if (c.Controls.Count > 0)
                {
                    m_SetStyleControllers(c);
                }
            }
        }


        /// <summary>
        /// Switching to read-only sets an InactiveBorder background and turns UseBackColor on, so
        /// that colour is actually drawn. Switching back sets Window and turns UseBackColor off, so
        /// the editor's default appearance applies again.
        /// </summary>
        public static void ReadOnly(BaseEdit EditControl, bool ReadOnly)
        {
            EditControl.Properties.ReadOnly = ReadOnly;

            if (ReadOnly)
            {
                EditControl.Properties.ReadOnly = true;
                EditControl.BackColor = System.Drawing.SystemColors.InactiveBorder;
                EditControl.Properties.Appearance.Options.UseBackColor = true;
            }
            else
            {
                EditControl.Properties.ReadOnly = false;
                EditControl.BackColor = System.Drawing.SystemColors.Window;
                EditControl.Properties.Appearance.Options.UseBackColor = false;
            }
        }

        /// <summary>
        /// Applies the same read-only switch and colour rules as ReadOnly, but to a memo editor.
        /// </summary>
        public static void MemoReadonly(MemoEdit MemoControl, bool ReadOnly)
        {
            if (ReadOnly)
            {
                MemoControl.Properties.ReadOnly = true;
                MemoControl.BackColor = System.Drawing.SystemColors.InactiveBorder;
                MemoControl.Properties.Appearance.Options.UseBackColor = true;
            }
            else
            {
                MemoControl.Properties.ReadOnly = false;
                MemoControl.BackColor = System.Drawing.SystemColors.Window;
                MemoControl.Properties.Appearance.Options.UseBackColor = false;
            }
        }

        /// <summary>
        /// Uses the same two palettes as the per-view grid Disable and Enable, but leaves the
        /// focused row and focused cell colours alone. The tree's Enabled flag is not changed, so
        /// it still accepts input when shown as disabled.
        /// </summary>
        public static void TreeEnable(TreeList CurrentTree, bool Enabled)
        {
            if (!Enabled)
            {
                CurrentTree.Appearance.Empty.BackColor = System.Drawing.SystemColors.InactiveBorder;
                CurrentTree.Appearance.Row.BackColor = System.Drawing.SystemColors.InactiveBorder;
                CurrentTree.Appearance.HideSelectionRow.BackColor = System.Drawing.SystemColors.InactiveBorder;
                CurrentTree.Appearance.HideSelectionRow.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
                CurrentTree.Appearance.Row.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
                CurrentTree.Appearance.HeaderPanel.ForeColor = System.Drawing.SystemColors.ControlDark;
                CurrentTree.Appearance.HeaderPanel.BackColor = System.Drawing.SystemColors.Control;
            }
            else
            {
                CurrentTree.Appearance.Empty.BackColor = System.Drawing.SystemColors.Window;
                CurrentTree.Appearance.Row.BackColor = System.Drawing.SystemColors.Window;
                CurrentTree.Appearance.Row.ForeColor = System.Drawing.SystemColors.WindowText;
                CurrentTree.Appearance.HideSelectionRow.BackColor = CurrentTree.Appearance.SelectedRow.BackColor;
                CurrentTree.Appearance.HideSelectionRow.ForeColor = CurrentTree.Appearance.SelectedRow.ForeColor;
                CurrentTree.Appearance.HeaderPanel.ForeColor = System.Drawing.SystemColors.ControlText;
                CurrentTree.Appearance.HeaderPanel.BackColor = System.Drawing.SystemColors.Control;
            }
        }

        /// <summary>
        /// ComboEditor.Properties must be a RepositoryItemButtonEdit. Existing buttons are cleared
        /// before one DropDown button is added, so repeated calls still leave exactly one button.
        /// </summary>
        public static void AddButtonsToComboBox(ComboBoxEdit ComboEditor)
        {
            ((RepositoryItemButtonEdit)ComboEditor.Properties).Buttons.Clear();
            ((RepositoryItemButtonEdit)ComboEditor.Properties).Buttons.Add(new EditorButton(ButtonPredefines.DropDown));
        }

        #endregion
        /// <summary>
        /// It's draws a TreeList's button to expand or collapse node
        /// </summary>
        
        public static void CustomDrawTreeListButtons(TreeList tree) {
            // The handler acts only while the tree uses the Style3D look. In other styles the tree
            // draws its own buttons.
            tree.CustomDrawNodeButton += new CustomDrawNodeButtonEventHandler(tree_CustomDrawNodeButton);
        }

        /// <summary>
        /// Example with 9 by 9 bounds at (0,0) and borderDistance 1: the fill covers (1,1) at 7 by
        /// 7. The outline is drawn at width and height 6, because DrawRectangle covers one pixel
        /// beyond its size. The minus line runs from x 3 to x 5 at y 4, since 9 / 2 is 4 in integer
        /// division.
        /// </summary>
        static void tree_CustomDrawNodeButton(object sender, CustomDrawNodeButtonEventArgs e) {
            TreeList tree = e.Node.TreeList;
            if(tree.LookAndFeel.ActiveStyle == ActiveLookAndFeelStyle.Style3D){
                int borderDistance = 1;
                e.Graphics.FillRectangle(System.Drawing.SystemBrushes.Window, e.Bounds.Left + borderDistance, e.Bounds.Top + borderDistance, e.Bounds.Width - borderDistance * 2, e.Bounds.Height - borderDistance*2);
                e.Graphics.DrawRectangle(Pens.Black, e.Bounds.Left + borderDistance, e.Bounds.Top + borderDistance, e.Bounds.Width - borderDistance * 2 - 1, e.Bounds.Height - borderDistance*2 - 1);
                e.Graphics.DrawLine(Pens.Black, e.Bounds.Left + borderDistance + 2, e.Bounds.Top + e.Bounds.Height / 2, e.Bounds.Right - borderDistance - 3, e.Bounds.Top + e.Bounds.Height / 2);

                // The vertical stroke, from y 3 to y 5 at x 4 in the example, is added only for a
                // collapsed node, turning the minus into a plus.
                if(!e.Expanded) {
                    e.Graphics.DrawLine(Pens.Black, e.Bounds.Left + e.Bounds.Width / 2, e.Bounds.Top + borderDistance + 2, e.Bounds.Left + e.Bounds.Width / 2, e.Bounds.Bottom - borderDistance - 3);
                }

                // Marking the event handled stops the tree list from drawing its default button
                // over this one.
                e.Handled = true;
            }
        }
    }

}
