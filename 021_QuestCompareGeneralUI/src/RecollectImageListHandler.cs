using DevExpress.XtraBars;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;

using Quest.Compare.General.UI.PanelBrowser;
using Quest.Compare.General.Sys;



namespace Quest.Compare.General.UI
{
	//RecollaectImage Hndls
	public delegate void RecollectImageListHandler( object sender, ReCollectTreeEventArgs args );
}
