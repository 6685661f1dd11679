// Stand-in for DevExpress: a tab control (a WinForms TabControl) over XtraTabPages: pages can be hidden,
// changing the page raises SelectedPageChanging/Changed, and tabs can show close buttons.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTab.Buttons;

namespace DevExpress.XtraTab
{
    /// <summary>
    /// DevExpress's XtraTabControl is not a WinForms TabControl, but this stub is one. So a page
    /// hidden with PageVisible is taken out of base.TabPages, while TabPages still holds it.
    /// </summary>
    public class XtraTabControl : TabControl, ISupportLookAndFeel, ISupportInitialize, IXtraTab
    {
        XtraTabPage lastPage;
        TabHeaderLocation headerLocation;
        DefaultBoolean showTabHeader = DefaultBoolean.Default;
        ClosePageButtonShowMode closeMode;
        bool updating;

        public XtraTabControl()
        {
            TabPages = new XtraTabPageCollection(this);
            LookAndFeel = new UserLookAndFeel(this);
            DrawItem += OnDrawTab;
        }

        public new XtraTabPageCollection TabPages { get; }
        public UserLookAndFeel LookAndFeel { get; }
        public bool IgnoreChildren => false;
        public PageAppearance AppearancePage { get; } = new PageAppearance();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        /// <summary>
        /// BorderStyle, BorderStylePage and HeaderOrientation are only stored in this stub and
        /// change nothing on screen, whereas DevExpress's control draws its border and header by
        /// them.
        /// </summary>
        public BorderStyles BorderStyle { get; set; }
        public BorderStyles BorderStylePage { get; set; }
        public TabOrientation HeaderOrientation { get; set; }
        public TabMiddleClickFiringMode TabMiddleClickFiringMode { get; set; }
        public CustomHeaderButtonCollection CustomHeaderButtons { get; } = new CustomHeaderButtonCollection();
        public object Images { get => ImageList; set => ImageList = value as ImageList ?? (value as ImageCollection)?.ImageList; }
        public int TabPageWidth { get; set; }
        public new DefaultBoolean MultiLine { get => base.Multiline ? DefaultBoolean.True : DefaultBoolean.False; set => base.Multiline = value == DefaultBoolean.True; }

        public TabHeaderLocation HeaderLocation
        {
            get => headerLocation;
            set { headerLocation = value; Alignment = value == TabHeaderLocation.Bottom ? TabAlignment.Bottom : value == TabHeaderLocation.Left ? TabAlignment.Left : value == TabHeaderLocation.Right ? TabAlignment.Right : TabAlignment.Top; }
        }

        public DefaultBoolean ShowTabHeader
        {
            get => showTabHeader;
            set
            {
                showTabHeader = value;
                bool hide = value == DefaultBoolean.False;
                base.Appearance = hide ? TabAppearance.FlatButtons : TabAppearance.Normal;
                // The stub hides the header by drawing its tabs as flat fixed buttons 0 by 1
                // pixels, whereas DevExpress leaves the header out.
                ItemSize = hide ? new Size(0, 1) : Size.Empty;
                SizeMode = hide ? TabSizeMode.Fixed : TabSizeMode.Normal;
            }
        }

        public ClosePageButtonShowMode ClosePageButtonShowMode
        {
            get => closeMode;
            set { closeMode = value; DrawMode = value == ClosePageButtonShowMode.Default ? TabDrawMode.Normal : TabDrawMode.OwnerDrawFixed; if (value != ClosePageButtonShowMode.Default) Padding = new Point(Padding.X + 8, Padding.Y); }
        }

        public XtraTabPage SelectedTabPage
        {
            get => SelectedTab as XtraTabPage;
            set { if (value != null && value.PageVisible) SelectedTab = value; }
        }

        public int SelectedTabPageIndex
        {
            get => SelectedTabPage == null ? -1 : TabPages.IndexOf(SelectedTabPage);
            set { if (value >= 0 && value < TabPages.Count) SelectedTabPage = TabPages[value]; }
        }

        /// <summary>Where the header and pages lie.</summary>
        protected internal ViewInfo.BaseTabControlViewInfo ViewInfo => new ViewInfo.BaseTabControlViewInfo(this);
        int IXtraTab.PageCount => TabPages.Count;
        XtraTabPage IXtraTab.GetTabPage(int index) => TabPages[index];

        public event TabPageChangedEventHandler SelectedPageChanged;
        public event TabPageChangingEventHandler SelectedPageChanging;
        public event EventHandler CloseButtonClick;
        public event PageEventHandler TabMiddleClick;
        public new event TabPageCancelEventHandler Selecting;
        public new event TabPageCancelEventHandler Deselecting;

        /// <summary>Puts the visible pages, in order, into the WinForms tab strip.</summary>
        internal void UpdateVisiblePages()
        {
            if (updating) return;
            updating = true;
            var selected = SelectedTab;
            SuspendLayout();
            int pos = 0;
            foreach (var p in TabPages)
            {
                if (!p.PageVisible) { if (base.TabPages.Contains(p)) base.TabPages.Remove(p); continue; }
                int at = base.TabPages.IndexOf(p);
                if (at != pos)
                {
                    if (at >= 0) base.TabPages.Remove(p);
                    base.TabPages.Insert(pos, p);
                }
                pos++;
            }
            for (int i = base.TabPages.Count - 1; i >= 0; i--)
                if (!(base.TabPages[i] is XtraTabPage xp) || !TabPages.Contains(xp)) base.TabPages.RemoveAt(i);
            if (selected != null && base.TabPages.Contains(selected)) SelectedTab = selected;
            // Mono leaves the selected page hidden when a page before it or in its place was removed
            // (TabPage.Visible sets nothing: the control's own does).
            if (SelectedTab != null) ((Control)SelectedTab).Visible = true;
            ResumeLayout();
            updating = false;
            if (SelectedTabPage != lastPage) OnSelected(new TabControlEventArgs(SelectedTab, SelectedIndex, TabControlAction.Selected));
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (!updating && e.Control is XtraTabPage p && !TabPages.Contains(p)) TabPages.Add(p);
        }

        protected override void OnSelecting(TabControlCancelEventArgs e)
        {
            base.OnSelecting(e);
            if (updating || e.Cancel) return;
            var page = e.TabPage as XtraTabPage;
            if (page != null && !page.PageEnabled) { e.Cancel = true; return; }
            var c = new TabPageCancelEventArgs(page, false) { Action = TabPageChangeAction.Selecting };
            Selecting?.Invoke(this, c);
            if (c.Cancel) { e.Cancel = true; return; }
            var a = new TabPageChangingEventArgs(lastPage, page);
            SelectedPageChanging?.Invoke(this, a);
            e.Cancel = a.Cancel;
        }

        protected override void OnDeselecting(TabControlCancelEventArgs e)
        {
            base.OnDeselecting(e);
            if (updating || e.Cancel || Deselecting == null) return;
            var c = new TabPageCancelEventArgs(e.TabPage as XtraTabPage, false) { Action = TabPageChangeAction.Deselecting };
            Deselecting(this, c);
            e.Cancel = c.Cancel;
        }

        protected override void OnSelected(TabControlEventArgs e)
        {
            base.OnSelected(e);
            var page = SelectedTabPage;
            if (page == lastPage) return;
            var prev = lastPage;
            lastPage = page;
            SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(prev, page));
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (lastPage == null && SelectedTabPage != null) OnSelected(new TabControlEventArgs(SelectedTab, SelectedIndex, TabControlAction.Selected));
        }

        Rectangle CloseBox(int index)
        {
            var r = GetTabRect(index);
            return new Rectangle(r.Right - 16, r.Top + (r.Height - 12) / 2, 12, 12);
        }

        /// <summary>
        /// With InTabControlHeader this stub draws no close button at all and never raises
        /// CloseButtonClick, whereas DevExpress shows one close button in the control's header.
        /// </summary>
        bool ShowsClose(XtraTabPage p) =>
            p.ShowCloseButton != DefaultBoolean.False && closeMode != ClosePageButtonShowMode.Default && closeMode != ClosePageButtonShowMode.InTabControlHeader
            && (closeMode == ClosePageButtonShowMode.InAllTabPageHeaders || closeMode == ClosePageButtonShowMode.InAllTabPagesAndTabControlHeader || p == SelectedTabPage);

        void OnDrawTab(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0 || e.Index >= base.TabPages.Count) return;
            var page = base.TabPages[e.Index] as XtraTabPage;
            var r = e.Bounds;
            var img = page?.Image ?? (ImageList != null && page != null && page.ImageIndex >= 0 && page.ImageIndex < ImageList.Images.Count ? ImageList.Images[page.ImageIndex] : null);
            if (img != null) { e.Graphics.DrawImage(img, r.X + 3, r.Y + (r.Height - img.Height) / 2, img.Width, img.Height); r.X += img.Width + 3; r.Width -= img.Width + 3; }
            TextRenderer.DrawText(e.Graphics, base.TabPages[e.Index].Text, Font, r, page != null && !page.PageEnabled ? SystemColors.GrayText : SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
            if (page != null && ShowsClose(page)) TextRenderer.DrawText(e.Graphics, "×", Font, CloseBox(e.Index), SystemColors.ControlText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            for (int i = 0; i < base.TabPages.Count; i++)
            {
                if (!GetTabRect(i).Contains(e.Location) || !(base.TabPages[i] is XtraTabPage page)) continue;
                if (e.Button == MouseButtons.Middle && TabMiddleClickFiringMode != TabMiddleClickFiringMode.None) TabMiddleClick?.Invoke(this, new PageEventArgs(page));
                else if (e.Button == MouseButtons.Left && ShowsClose(page) && CloseBox(i).Contains(e.Location)) CloseButtonClick?.Invoke(this, new ClosePageButtonEventArgs(page, page));
                return;
            }
        }

        /// <summary>
        /// Both do nothing in this stub, so changes made between them take effect at once, whereas
        /// DevExpress's control holds back its layout updates until EndInit.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
    }
}
