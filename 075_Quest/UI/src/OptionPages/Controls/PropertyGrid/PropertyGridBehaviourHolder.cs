namespace Quest.DataCompare.UI.OptionPages.Controls.PropertyGrid
{
    /// <summary>
    /// The layout a page gives its property grid: the height of the panel under the rows (the
    /// restore-defaults button) and the width of the rows' captions.
    /// </summary>
    public class PropertyGridBehaviourHolder
    {
        public virtual int PanelHeigth { get; set; }
        public virtual int RowHeaderWidth { get; set; }
    }
}
