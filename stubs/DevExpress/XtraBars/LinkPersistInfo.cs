// Stand-in for DevExpress: the stored settings of one link; added to a holder's LinksPersistInfo it
// makes the link.
namespace DevExpress.XtraBars
{
    public class LinkPersistInfo
    {
        BarItemLink link;
        bool beginGroup, visible = true;
        string userCaption;

        public LinkPersistInfo(BarItem item) : this(item, false) { }
        public LinkPersistInfo(BarItem item, bool beginGroup) { Item = item; this.beginGroup = beginGroup; }
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, string caption) : this(userDefine, item, caption, false) { }
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, string caption, bool beginGroup) : this(item, beginGroup)
        {
            UserDefine = userDefine;
            if ((userDefine & BarLinkUserDefines.Caption) != 0) userCaption = caption;
        }
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, BarItemPaintStyle paintStyle) : this(item, false)
        {
            UserDefine = userDefine;
            UserPaintStyle = paintStyle;
        }
        public LinkPersistInfo(BarLinkUserDefines userDefine, bool mostRecentlyUsed, BarItem item, bool beginGroup) : this(item, beginGroup)
        {
            UserDefine = userDefine;
            MostRecentlyUsed = mostRecentlyUsed;
        }
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, string caption, bool beginGroup, bool mostRecentlyUsed, bool visible, int width)
            : this(userDefine, item, caption, beginGroup)
        {
            MostRecentlyUsed = mostRecentlyUsed;
            this.visible = visible;
            if ((userDefine & BarLinkUserDefines.Width) != 0) Width = width;
        }
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, string caption, bool beginGroup, bool mostRecentlyUsed, bool visible, int width, string keyTip, BarItemPaintStyle paintStyle)
            : this(userDefine, item, caption, beginGroup, mostRecentlyUsed, visible, width)
        {
            // The keyTip argument is ignored here, unlike DevExpress, which keeps it as the link's
            // key tip.
            if ((userDefine & BarLinkUserDefines.PaintStyle) != 0) UserPaintStyle = paintStyle;
        }

        public BarItem Item { get; }
        public BarLinkUserDefines UserDefine { get; set; }
        public BarItemPaintStyle UserPaintStyle { get; set; }
        public bool MostRecentlyUsed { get; set; } = true;
        public int Width { get; set; }

        public bool BeginGroup
        {
            get => beginGroup;
            set { beginGroup = value; if (link != null) link.BeginGroup = value; }
        }

        public bool Visible
        {
            get => visible;
            set { visible = value; if (link != null) link.Visible = value; }
        }

        public string UserCaption
        {
            get => userCaption;
            set { userCaption = value; if (link != null) link.Caption = value; }
        }

        /// <summary>Makes the link this info describes and keeps it, so later changes reach it.</summary>
        internal BarItemLink CreateLink(BarItemLinkCollection links)
        {
            link = links.Add(Item);
            link.BeginGroup = beginGroup;
            link.Visible = visible;
            link.MostRecentlyUsed = MostRecentlyUsed;
            if (userCaption != null) link.Caption = userCaption;
            if ((UserDefine & BarLinkUserDefines.PaintStyle) != 0) link.UserPaintStyle = UserPaintStyle;
            if (Width > 0) link.Width = Width;
            return link;
        }

        internal static LinkPersistInfo FromLink(BarItemLink link) => new LinkPersistInfo(link.Item, link.BeginGroup)
        {
            link = link,
            visible = link.Visible,
            MostRecentlyUsed = link.MostRecentlyUsed,
        };
    }
}
