/*
 * Lists the host entries of a server's mysql.host table as a TRL node and creates one HostTrl
 * child for each distinct host name. Init must set the shared ListHostSql before an instance is
 * built, because the constructor copies it into Sql. GetHostDatabaseLocations returns one access
 * TRL for every row of a given host, using the host and the second column as path parts. The
 * remaining members supply the tree image, the view control and the help topic.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.FastData;
using System.Windows.Forms;

namespace Quest.Toad.MySQL.Trl
{
  public sealed class HostListTrl : SqlTrl, ITrlImages, ITrlType, ITrlShowExtended, ITrlShow, ITrlHelpTopic
  {
    static Db.Sql ListHostSql;

    public HostListTrl(string trl, IConnection conn)
      : base(trl, conn)
    {
      // Copies the static query, so it is null for any instance built before Init runs.
      Sql = ListHostSql;

      Description = Global.GetString(typeof(HostListTrl), "Hosts");
      Name = Description;
    }

    protected override ITrl CreateTrl(Quest.FastData.FastRow row)
    {
      // The host name in column 0 is encoded before it is appended, so it forms one path segment
      // under this list.
      return new HostTrl(Location + "/" + TrlParser.Encode(row[0]), this);
    }

    protected override object EncapsulateData(object data)
    {
      return new Toad.Cache.DBObjectLiveCache(this, data);
    }

    public override TrlCollection GetTrls()
    {
      Quest.FastData.FastTable t = FastTable;
      Quest.Toad.Trl.TrlCollection trls = new TrlCollection();

      // Only the first row for each host name becomes a child. For example, rows (h1, db1), (h1,
      // db2) and (h2, db1) give two children, h1 and h2.
      System.Collections.Hashtable seenNames = new System.Collections.Hashtable();

      foreach (Quest.FastData.FastRow row in t.Rows)
      {
        if (!seenNames.Contains(row[0].ToString()))
        {
          seenNames.Add(row[0].ToString(), null);

          ITrl trlObject = CreateTrl(row);
          // A null TRL from CreateTrl is skipped, not added.
          if (trlObject != null)
          {
            trls.Add(trlObject);
          }
        }
      }
      return trls;
    }

    public static void Init()
    {
      ListHostSql = new Toad.Db.Sql(typeof(HostListTrl), "ListHosts",
        "List host entries on a server instance",
"select {{Count(Start)}} * {{Count(End)}} from mysql.host ",
      "MySQL", "3.0");
    }

    #region ITrlImages Members

    public int ImageIndex
    {
      get { return 196; }
    }

    public int SelectedImageIndex
    {
      get { return ImageIndex; }
    }

    public int StateImageIndex
    {
      get { return -1; }
    }

    public bool InSchema
    {
      get { return false; }
    }

    public string ParentDescription
    {
      get { return null; }
    }

    public string SubFolder
    {
      get { return null; }
    }



    #endregion

    #region ITrlShow Members

    /// <summary>
    /// The interface form has no previous control and passes null.
    /// </summary>
    System.Windows.Forms.Control ITrlShow.Show()
    {
      return Dov.HostListViewControl.CreateControl(this, null);
    }

    public System.Windows.Forms.Control Show(System.Windows.Forms.Control previous)
    {
      return Dov.HostListViewControl.CreateControl(this, previous);
    }

    #endregion

    public TrlCollection GetHostDatabaseLocations(string hostName)
    {
      FastTable t = FastTable;

      TrlCollection trls = new TrlCollection();
      foreach (FastRow row in t.Rows)
      {
        // Host names are matched by exact, case-sensitive string comparison. Each matching row
        // adds its own TRL, with the host and the encoded column 1 value as path parts.
        if (row[0].ToString() == hostName)
        {
          trls.Add(new Toad.MySQL.Dov.HostViewControl.HostAccessTrl(Location + "/" + TrlParser.Encode(row[0]) + "/" + TrlParser.Encode(row[1]), this));
        }
      }
      return trls;
    }


    #region ITrlHelpTopic Members

    public string HelpTopic
    {
      get { return "Hosts\\Hosts.htm"; }
    }

    public string HelpFile
    {
      get { return "TS10.chm"; }
    }

    #endregion
  }
}
