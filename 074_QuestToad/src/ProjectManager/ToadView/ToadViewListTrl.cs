/*
 * Lists the project's ToadView nodes under one tree node. When this node's parser names a schema,
 * only views in that schema are listed.
 */
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Controls;

namespace Quest.Toad.ProjectManager.ToadView
{
    class ToadViewListTrl : BaseTrl, ITrlList, ITrlImages
    {
        public ToadViewListTrl(string trl, IConnection conn) : base(trl, conn) { }
        public ToadViewListTrl(ITrlParser parser, IConnection conn) : base(parser, conn) { }

        #region ITrlList Members

        public Quest.Toad.Trl.TrlCollection GetTrls()
        {
            ToadViewTrl[] views = ProjectContents.ToadViews;
            // With a schema set, only views whose parser schema compares equal with == are
            // returned. With no schema, every view in ProjectContents.ToadViews is returned in its
            // original order.
            if (this.Parser.Schema != null)
            {
                TrlCollection trls = new TrlCollection();
                foreach (ToadViewTrl view in views)
                {
                    if (this.Parser.Schema == view.Parser.Schema)
                    {
                        trls.Add(view);
                    }
                }
                return trls;
            }
            else
            {
                return new TrlCollection(views);
            }
        }

        #endregion

        #region ITrlImages Members

        public int ImageIndex
        {
            // Both list images use the same composite of two image indices, and there is no state
            // image (-1).
            get { return CompositeImageManager.CompositeImageIndex(new int[] { 38, 115 }); } 
        }

        public int SelectedImageIndex
        {
            get { return CompositeImageManager.CompositeImageIndex(new int[] { 38, 115 }); } 
 }

        public int StateImageIndex
        {
            get { return -1; }
        }

        #endregion
    }
}
