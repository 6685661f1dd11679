// Stand-in for DevExpress: a group of the navigation bar: a caption that expands and collapses a list
// of links or a control container.
using System.Drawing;
using DevExpress.Utils;

namespace DevExpress.XtraNavBar
{
    public class NavBarGroup : System.ComponentModel.Component
    {
        bool expanded, visible = true;
        string caption = "";

        public NavBarGroup() { ItemLinks = new NavLinkCollection(this); }
        public NavBarGroup(string caption) : this() { Caption = caption; }

        public NavLinkCollection ItemLinks { get; }
        public string Name { get; set; }
        public string Caption { get => caption; set { caption = value ?? ""; NavBar?.Relayout(); } }
        public bool Expanded { get => expanded; set { expanded = value; NavBar?.Relayout(); } }
        public bool Visible { get => visible; set { visible = value; NavBar?.Relayout(); } }
        public NavBarGroupStyle GroupStyle { get; set; }
        /// <summary>
        /// Not used in this stub: group captions are painted as text only, with no image.
        /// DevExpress draws the group's image according to this setting.
        /// </summary>
        public NavBarImage GroupCaptionUseImage { get; set; }
        public NavBarGroupControlContainer ControlContainer { get; set; }
        public int GroupClientHeight { get; set; } = 100;
        public Image SmallImage { get; set; }
        public Image LargeImage { get; set; }
        public string Hint { get; set; }
        public object Tag { get; set; }
        public NavBarItemLink SelectedLink { get; set; }
        public int SelectedLinkIndex
        {
            get => SelectedLink == null ? -1 : ItemLinks.IndexOf(SelectedLink);
            set => SelectedLink = value >= 0 && value < ItemLinks.Count ? ItemLinks[value] : null;
        }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public NavBarControl NavBar { get; internal set; }

        public NavBarItemLink AddItem() { var i = NavBar != null ? NavBar.Items.Add() : new NavBarItem(); return ItemLinks.Add(i); }
    }
}
