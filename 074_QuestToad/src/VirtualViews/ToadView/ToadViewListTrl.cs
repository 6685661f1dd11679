/*
 * Represents a TRL node that lists Toad views and shows a fixed composite icon. GetTrls takes the
 * views from VirtualViewsContents.ToadViews. When this node's parser has a schema, only views with
 * the same schema are returned; otherwise all views are returned.
 */
namespace Quest.Toad.VirtualViews.ToadView
{
    internal class ToadViewListTrl : Quest.Toad.Trl.BaseTrl, Quest.Toad.Trl.ITrlList, Quest.Toad.Trl.ITrlImages
    {
        public ToadViewListTrl(string trl, Quest.Toad.Db.IConnection conn)
            : base(trl, conn)
        {
        }

        public ToadViewListTrl(Quest.Toad.Trl.ITrlParser parser, Quest.Toad.Db.IConnection conn)
            : base(parser, conn)
        {
        }

        public int ImageIndex
        {
            get
            {
                // The same two-image composite is used for ImageIndex and SelectedImageIndex, so
                // the icon does not change on selection.
                return Quest.Toad.Controls.CompositeImageManager.CompositeImageIndex(new int[2] { 38, 115 });
            }
        }

        public int SelectedImageIndex
        {
            get
            {
                return Quest.Toad.Controls.CompositeImageManager.CompositeImageIndex(new int[2] { 38, 115 });
            }
        }

        public int StateImageIndex
        {
            get
            {
                // Returns -1 for every instance.
                return -1;
            }
        }

        public Quest.Toad.Trl.TrlCollection GetTrls()
        {
            ToadViewTrl[] toadViews = VirtualViewsContents.ToadViews;
            if (this.Parser.Schema != null)
            {
                Quest.Toad.Trl.TrlCollection trlCollection = new Quest.Toad.Trl.TrlCollection();
                foreach (ToadViewTrl toadViewTrl in toadViews)
                {
                    if (this.Parser.Schema == toadViewTrl.Parser.Schema)
                        trlCollection.Add((Quest.Toad.Trl.ITrl)toadViewTrl);
                }
                return trlCollection;
            }
            else
                return new Quest.Toad.Trl.TrlCollection((Quest.Toad.Trl.ITrl[])toadViews);
        }
    }
}
