/*
 * Shows a data compare control that fills this panel and compares two in-memory tables.
 * CompareTable builds a project whose two sides both use the FastData server type, each side fed
 * one table. It then pairs and auto-maps the first object pair, lets the user pick columns, and
 * refreshes the hosted control's data. The constructor must run first because it initializes the
 * hosted control that LinkParameters reads.
 */
using Quest.Toad.Controls;
using Quest.Toad.Plugin;

using Quest.DataCompare.UI;

using System.Windows.Forms;
using Quest.FastData;
using Quest.DataCompare.PL;
using GeneralUI = Quest.DataCompare.UI.GeneralUI;

namespace Quest.Toad.DataCompareAndSync.Plugin {
   /// <summary>Provides user interface to display Data Compare as a part of the contained panels.</summary>
   public partial class DiffViewer : BaseUserControl {
      private DataCompareMain m_dcMain;

      /// <summary>Initializes a new instance of the <see cref="DiffViewer"/> class.</summary>
      public DiffViewer() {
         InitializeComponent();
         Options.SetUserFolderByApp( Quest.Toad.Plugin.Plugin.ApplicationDataDirectory );
         m_dcMain = new DataCompareMain();
         m_dcMain.Init( GeneralUI.UsedBy.Single );
         m_dcMain.Dock = DockStyle.Fill;
         Controls.Add( m_dcMain );
      }

      public void CompareTable( FastTable tableA, string descA, FastTable tableB, string descB ) {
         // A null description keeps the table's current name, which then becomes the alias given
         // to that side's connection.
         tableA.TableName = descA ?? tableA.TableName;
         tableB.TableName = descB ?? tableB.TableName;

         DataCompareProject project = new DataCompareProject( DataCompare.PL.Enumerators.ServerType.FastData, DataCompare.PL.Enumerators.ServerType.FastData );

         ConnectParams csvServer1Params = new ConnectParams();
         csvServer1Params.ServerType = DataCompare.PL.Enumerators.ServerType.FastData;
         csvServer1Params.DBAlias = tableA.TableName;
         csvServer1Params.CurrentDB = " ";
         ConnectParams csvServer2Params = new ConnectParams();
         csvServer2Params.ServerType = DataCompare.PL.Enumerators.ServerType.FastData;
         csvServer2Params.DBAlias = tableB.TableName;
         csvServer2Params.CurrentDB = " ";

         project.SourceServer.Connection.SetConnectionOptions( csvServer1Params );
         project.TargetServer.Connection.SetConnectionOptions( csvServer2Params );

         // The table objects themselves reach each side through extra parameters, separate from
         // the connection options.
         project.SourceServer.ExtraParameters = new object[] { tableA };
         project.TargetServer.ExtraParameters = new object[] { tableB };

         project.PLFasade.RefreshServers( new DataCompare.PL.Progress.CommandProgress(), null );
         project.PLFasade.CreateObjectPairs();

         // Only the first object pair is mapped and shown to the user.
         var pair = project.PLFasade.ObjectPairsList[0];
         project.PLFasade.AutoMapObject( pair );

         // The project is stored on the hosted control's parameters before the column dialog,
         // which receives those same parameters.
         LinkParameters.Project = project;
         var formChooseColumns = new DataCompare.UI.ComparisonWizard.FormChooseColumns( pair, LinkParameters, project );

         // Cancelling the dialog leaves the hosted control's data unrefreshed.
         if ( formChooseColumns.ShowDialog() != DialogResult.OK ) {
            return;
         }

         m_dcMain.DataCompareIntf.DoRefreshData( false );
      }

      private Parameters LinkParameters => m_dcMain.DataCompareIntf.LinkParameters;
   }
}
