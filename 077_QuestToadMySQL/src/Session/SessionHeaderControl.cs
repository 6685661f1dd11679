/*
 * Shows a live summary of a MySQL server's status counters in a header control. Each Update call
 * runs the status statement that Init stores in StatusSql and reads the name/value rows into a
 * case-insensitive table. It then fills labels with three kinds of figures: raw totals, averages
 * since the server started, and per-second rates measured against the previous sample kept in
 * lastValues and lastTime. The rates also feed five history charts, whose tooltips are rewritten
 * on each call to show the chart maximum. Init must run before the first Update, because StatusSql
 * is static and stays null until then.
 */
namespace Quest.Toad.MySQL.Session
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Data;
    using System.Windows.Forms;
    using Quest.Toad.Controls;
    using Quest.Toad.Db;
    using Quest.Toad.Util;

    public sealed class SessionHeaderControl : BaseUserControl
    {
        private ToadLabel versionLabel;
        private ToadLabel upLabel;
        private ToadLabel serverValue;
        private ToadLabel upValue;
        private ToadLabel queriesLabel;
        private ToadLabel queriesValue;
        private ToadLabel qpsValue;
        private ToadLabel qpsLabel;
        private ToadLabel slowValue;
        private ToadLabel slowLabel;
        private ToadLabel slowQpsValue;
        private ToadLabel slowQpsLabel;
        private ToadLabel typeLabel;
        private ToadLabel typeValue;
        private ToadLabel typePsValue;
        private ToadLabel typePsLabel;
        private ToadLabel threadsLabel;
        private ToadLabel threadsValue;
        private ToadLabel activeValue;
        private ToadLabel activeLabel;
        private ToadLabel cachedValue;
        private ToadLabel cachedLabel;
        private ToadLabel nowInOutLabel;
        private ToadLabel inOutValue;
        private ToadLabel inOutLabel;
        private ToadLabel totalQpsLabel;
        private ToadLabel totalQpsValue;
        private ToadLabel keyEfficiencyLabel;
        private ToadLabel keyEfficiencyValue;
        private ToadLabel nowInOutValue;
        private TopChartControl queryHistory;
        private TopChartControl slowHistory;
        private TopChartControl typeHistory;
        private TopChartControl threadsHistory;
        private TopChartControl inOutHistory;
        /// <summary>
        /// Shared by every instance and assigned only in Init; Update dereferences it on each call.
        /// </summary>
        private static Sql StatusSql;
        /// <summary>
        /// Previous sample keyed by status variable name; null before the first Update and after a
        /// connection change.
        /// </summary>
        private Hashtable lastValues;
        private DateTime lastTime;
        /// <summary>
        /// Compared by reference in Update to detect a switch to another server.
        /// </summary>
        private Connection lastConnection;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// A status variable missing from the result arrives as null and counts as 0; any other
        /// value is parsed with the current culture.
        /// </summary>
        private static double ParseDouble(object obj)
        {
            if (obj == null)
                return 0.0;
            else
                return Double.Parse(obj.ToString());
        }

        /// <summary>
        /// Scales by powers of 1024 and appends a T, G, M or K suffix, then formats the result. For
        /// example, 1500 becomes 1.46 and prints "1.5K", while 200000 becomes 195.3 and prints
        /// "195K", because values of 100 or more drop the decimal unless integer is true.
        /// </summary>
        private static string FormatNumber(object valobj, bool integer)
        {
            if (valobj == null)
                return "";
            double val;
            if (valobj is double)
                val = (double)valobj;
            else
                val = Double.Parse(valobj.ToString());

            string prefix;
            // This threshold equals 1024 to the fourth power, matching the divisor below.
            if (val >= 1099511627776)
            {
                val /= 1024.0 * 1024 * 1024 * 1024;
                prefix = "T";
            }
            else if (val >= 1024 * 1024 * 1024)
            {
                val /= 1024.0 * 1024 * 1024;
                prefix = "G";
            }
            else if (val >= 1024 * 1024)
            {
                val /= 1024.0 * 1024;
                prefix = "M";
            }
            else if (val >= 1000)
            {
                val /= 1024.0;
                prefix = "K";
            }
            else
                prefix = "";

            if (val >= 100 && !integer)
                return val.ToString("##0") + prefix;
            else
                return val.ToString("#0.0") + prefix;
        }

        internal void Update(Connection connection, IDbConnection dbConnection)
        {
            // A new connection drops the old sample and all chart history, so deltas are never
            // taken across two servers.
            if (connection != this.lastConnection)
			{
                this.lastValues = null;
				queryHistory.ClearValues();
				slowHistory.ClearValues();
				typeHistory.ClearValues();
				threadsHistory.ClearValues();
				inOutHistory.ClearValues();
			}
			lastConnection = connection;

            // Case-insensitive keys let the lowercase lookups below match the server's names
            // whatever their case.
            Hashtable newValues = new Hashtable(StringComparer.CurrentCultureIgnoreCase);
            IDataReader reader = connection.Query(dbConnection, StatusSql.String(connection));
            DateTime time = DateTime.Now;
            TimeSpan span = time.Subtract(this.lastTime);
            // On the first sample lastValues aliases newValues before it is filled, so every delta
            // below is zero and the first rates are 0 rather than whole counter totals.
            if (this.lastValues == null)
            {
                this.lastValues = newValues;
                this.lastTime = time;
            }
            double sec = span.TotalSeconds;
            while (reader.Read())
            {
                // Column 0 holds the variable name and column 1 its value; a repeated name keeps
                // the last row.
                newValues[reader.GetString(0)] = reader.GetString(1);
            }
            reader.Dispose();
            
            // Server
            serverValue.Text = ((MySQLConnection)connection).VersionString;
            
            // Uptime
            double uptime = ParseDouble(newValues["uptime"]);
            // Splits uptime seconds into parts; for example, 90061 seconds shows as "1d 01:01:01".
            int days = (int)(uptime / 60 / 60 / 24);
            int hours = (int)(uptime / 60 / 60 % 24);
            int mins = (int)(uptime / 60 % 60);
            int secs = (int)(uptime % 60);
            this.upValue.Text = string.Format("{0}d {1,2:00}:{2,2:00}:{3,2:00}", days, hours, mins, secs);

            // Queries
            double queries = ParseDouble(newValues["questions"]);
            this.queriesValue.Text = FormatNumber(queries, false);

            // Queries per second
            double qps = (ParseDouble(newValues["questions"]) - ParseDouble(this.lastValues["questions"])) / sec;
            // The rate is the change in questions divided by the seconds since the last sample;
            // going from 1200 to 1500 in 10 seconds gives 30.
            this.qpsValue.Text = FormatNumber(qps, false);
			this.queryHistory.AddValue(qps);
			// The tooltip is rebuilt after AddValue so that it reports the maximum including this
			// sample.
			this.toolTip.SetToolTip(this.queryHistory, Global.GetString(typeof(SessionHeaderControl), "Black = Slow queries per second\nMaximum value {0}", FormatNumber(queryHistory.MaxValue, false)));
			
            // Slow queries
            double slow = ParseDouble(newValues["slow_queries"]);
            this.slowValue.Text = FormatNumber(slow, false);

            // Slow queries per second
            double slowQps = (ParseDouble(newValues["slow_queries"]) - ParseDouble(this.lastValues["slow_queries"])) / sec;
            this.slowQpsValue.Text = FormatNumber(slowQps, false);
			this.slowHistory.AddValue(slowQps);
			this.toolTip.SetToolTip(this.slowHistory, Global.GetString(typeof(SessionHeaderControl), "Black = Slow queries per second\nMaximum value {0}", FormatNumber(this.slowHistory.MaxValue, false)));
			
            // Total Queries per second
            double totalQps = ParseDouble(newValues["questions"]) / uptime;
            // Average over the whole uptime rather than over the last interval.
            this.totalQpsValue.Text = FormatNumber(totalQps, false);

            // Key efficiency
            double keyEfficiency = (1 - ParseDouble(newValues["key_reads"]) / ParseDouble(newValues["key_read_requests"])) * 100;
            // Percentage of key read requests that did not need a key read; 200 reads out of 10000
            // requests shows "98%".
            this.keyEfficiencyValue.Text = String.Format("{0:0}%", keyEfficiency);

            // Queries per type
            double types = (ParseDouble(newValues["com_select"]) + ParseDouble(newValues["qcache_hits"])) / queries * 100;
            double typei = (ParseDouble(newValues["com_insert"]) + ParseDouble(newValues["com_replace"])) / queries * 100;
            double typeu = ParseDouble(newValues["com_update"]) / queries * 100;
            double typed = ParseDouble(newValues["com_delete"]) / queries * 100;
            // Shares of all questions since start, with query cache hits counted as selects and
            // replaces counted as inserts; the label shows them in select/update/insert/delete
            // order, not in the order they are computed.
            this.typeValue.Text = String.Format("{0:0}/{1:0}/{2:0}/{3:0}", types, typeu, typei, typed);

            double lastQueries = ParseDouble(newValues["questions"]) - ParseDouble(this.lastValues["questions"]);
            // When no questions arrived in the interval, the divisor of 1 makes the shares raw
            // counter deltas times 100 instead of NaN or infinity.
            if (lastQueries == 0)
                lastQueries = 1;
            double types2 = (ParseDouble(newValues["com_select"]) + ParseDouble(newValues["qcache_hits"]) - ParseDouble(this.lastValues["com_select"]) - ParseDouble(lastValues["qcache_hits"])) / lastQueries * 100;
            double typei2 = (ParseDouble(newValues["com_insert"]) + ParseDouble(newValues["com_replace"]) - ParseDouble(this.lastValues["com_insert"]) - ParseDouble(this.lastValues["com_replace"])) / lastQueries * 100;
            double typeu2 = (ParseDouble(newValues["com_update"]) - ParseDouble(this.lastValues["com_update"])) / lastQueries * 100;
            double typed2 = (ParseDouble(newValues["com_delete"]) - ParseDouble(this.lastValues["com_delete"])) / lastQueries * 100;
            this.typePsValue.Text = String.Format("{0:0}/{1:0}/{2:0}/{3:0}", types2, typeu2, typei2, typed2);
			// The four series follow the same select/update/insert/delete order as the label and
			// the tooltip legend.
			this.typeHistory.AddValue(types2, typeu2, typei2, typed2);
			this.toolTip.SetToolTip(this.typeHistory, Global.GetString(typeof(SessionHeaderControl), "Black = Select\nRed = Update\nGreen = Insert\nBlue = Delete\nMaximum value {0}", FormatNumber(this.typeHistory.MaxValue, false)));
			
			// Threads
            double thrConn = ParseDouble(newValues["threads_connected"]);
            // The integer flag keeps one decimal even when the value is 100 or more.
            this.threadsValue.Text = FormatNumber(thrConn, true);

            double thrRun = ParseDouble(newValues["threads_running"]);
            this.activeValue.Text = FormatNumber(thrRun, true);

            double thrCache = ParseDouble(newValues["threads_cached"]);
            this.cachedValue.Text = FormatNumber(thrCache, true);
			
			this.threadsHistory.AddValue(thrConn, thrRun, thrCache);
			this.toolTip.SetToolTip(this.threadsHistory, Global.GetString(typeof(SessionHeaderControl), "Black = Total Threads\nRed = Active Threads\nGreen = Cached Threads\nMaximum value {0}", FormatNumber(this.threadsHistory.MaxValue, false)));
			
			// In/Out
            double bytesIn = ParseDouble(newValues["bytes_received"]) / uptime;
            double bytesOut = ParseDouble(newValues["bytes_sent"]) / uptime;
            // Average bytes per second received and sent over the whole uptime, shown as in/out.
            this.inOutValue.Text = FormatNumber(bytesIn, false) + "/" + FormatNumber(bytesOut, false);

            // Current bytes per second over the last interval; these feed the chart and the "now"
            // label.
            double nowbytesIn = (ParseDouble(newValues["bytes_received"]) - ParseDouble(this.lastValues["bytes_received"])) / sec;
            double nowbytesOut = (ParseDouble(newValues["bytes_sent"]) - ParseDouble(this.lastValues["bytes_sent"])) / sec;
			this.inOutHistory.AddValue(nowbytesIn, nowbytesOut);
			this.toolTip.SetToolTip(this.inOutHistory, Global.GetString(typeof(SessionHeaderControl), "Black = In\nRed = Out\nMaximum value {0}", FormatNumber(this.inOutHistory.MaxValue, false)));
			
            this.nowInOutValue.Text = FormatNumber(nowbytesIn, false) + "/" + FormatNumber(nowbytesOut, false);

            // Saving the sample last makes the next call's deltas cover exactly the time between
            // the two queries.
            this.lastValues = newValues;
            this.lastTime = time;
        }

		public SessionHeaderControl()
		{
			InitializeComponent();
		}

		public static void Init()
		{
            // Called once before any control is updated; every instance shares the statement
            // stored here.
            StatusSql = new Sql(typeof(SessionHeaderControl), "ListStatus", "List status on a server instance", "SHOW STATUS", "MySQL", "3.0");
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer components are disposed only on explicit disposal, not during
			// finalization.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SessionHeaderControl));
            this.versionLabel = new Quest.Toad.Controls.ToadLabel();
            this.upLabel = new Quest.Toad.Controls.ToadLabel();
            this.serverValue = new Quest.Toad.Controls.ToadLabel();
            this.upValue = new Quest.Toad.Controls.ToadLabel();
            this.queriesLabel = new Quest.Toad.Controls.ToadLabel();
            this.queriesValue = new Quest.Toad.Controls.ToadLabel();
            this.qpsValue = new Quest.Toad.Controls.ToadLabel();
            this.qpsLabel = new Quest.Toad.Controls.ToadLabel();
            this.slowValue = new Quest.Toad.Controls.ToadLabel();
            this.slowLabel = new Quest.Toad.Controls.ToadLabel();
            this.slowQpsValue = new Quest.Toad.Controls.ToadLabel();
            this.slowQpsLabel = new Quest.Toad.Controls.ToadLabel();
            this.typeLabel = new Quest.Toad.Controls.ToadLabel();
            this.typeValue = new Quest.Toad.Controls.ToadLabel();
            this.typePsValue = new Quest.Toad.Controls.ToadLabel();
            this.typePsLabel = new Quest.Toad.Controls.ToadLabel();
            this.threadsLabel = new Quest.Toad.Controls.ToadLabel();
            this.threadsValue = new Quest.Toad.Controls.ToadLabel();
            this.activeValue = new Quest.Toad.Controls.ToadLabel();
            this.activeLabel = new Quest.Toad.Controls.ToadLabel();
            this.cachedValue = new Quest.Toad.Controls.ToadLabel();
            this.cachedLabel = new Quest.Toad.Controls.ToadLabel();
            this.nowInOutLabel = new Quest.Toad.Controls.ToadLabel();
            this.nowInOutValue = new Quest.Toad.Controls.ToadLabel();
            this.inOutValue = new Quest.Toad.Controls.ToadLabel();
            this.inOutLabel = new Quest.Toad.Controls.ToadLabel();
            this.totalQpsLabel = new Quest.Toad.Controls.ToadLabel();
            this.totalQpsValue = new Quest.Toad.Controls.ToadLabel();
            this.keyEfficiencyLabel = new Quest.Toad.Controls.ToadLabel();
            this.keyEfficiencyValue = new Quest.Toad.Controls.ToadLabel();
            this.queryHistory = new Quest.Toad.MySQL.Session.TopChartControl();
            this.slowHistory = new Quest.Toad.MySQL.Session.TopChartControl();
            this.typeHistory = new Quest.Toad.MySQL.Session.TopChartControl();
            this.threadsHistory = new Quest.Toad.MySQL.Session.TopChartControl();
            this.inOutHistory = new Quest.Toad.MySQL.Session.TopChartControl();
            this.SuspendLayout();
            // 
            // versionLabel
            // 
            this.helpTopicProvider.SetHelpFile(this.versionLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.versionLabel, "");
            resources.ApplyResources(this.versionLabel, "versionLabel");
            this.versionLabel.Name = "versionLabel";
            this.toolTip.SetToolTip(this.versionLabel, resources.GetString("versionLabel.ToolTip"));
            // 
            // upLabel
            // 
            resources.ApplyResources(this.upLabel, "upLabel");
            this.helpTopicProvider.SetHelpFile(this.upLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.upLabel, "");
            this.upLabel.Name = "upLabel";
            this.toolTip.SetToolTip(this.upLabel, resources.GetString("upLabel.ToolTip"));
            // 
            // serverValue
            // 
            resources.ApplyResources(this.serverValue, "serverValue");
            this.helpTopicProvider.SetHelpFile(this.serverValue, "");
            this.helpTopicProvider.SetHelpTopic(this.serverValue, "");
            this.serverValue.Name = "serverValue";
            this.toolTip.SetToolTip(this.serverValue, resources.GetString("serverValue.ToolTip"));
            // 
            // upValue
            // 
            resources.ApplyResources(this.upValue, "upValue");
            this.helpTopicProvider.SetHelpFile(this.upValue, "");
            this.helpTopicProvider.SetHelpTopic(this.upValue, "");
            this.upValue.Name = "upValue";
            this.toolTip.SetToolTip(this.upValue, resources.GetString("upValue.ToolTip"));
            // 
            // queriesLabel
            // 
            this.helpTopicProvider.SetHelpFile(this.queriesLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.queriesLabel, "");
            resources.ApplyResources(this.queriesLabel, "queriesLabel");
            this.queriesLabel.Name = "queriesLabel";
            this.toolTip.SetToolTip(this.queriesLabel, resources.GetString("queriesLabel.ToolTip"));
            // 
            // queriesValue
            // 
            resources.ApplyResources(this.queriesValue, "queriesValue");
            this.helpTopicProvider.SetHelpFile(this.queriesValue, "");
            this.helpTopicProvider.SetHelpTopic(this.queriesValue, "");
            this.queriesValue.Name = "queriesValue";
            this.toolTip.SetToolTip(this.queriesValue, resources.GetString("queriesValue.ToolTip"));
            // 
            // qpsValue
            // 
            resources.ApplyResources(this.qpsValue, "qpsValue");
            this.helpTopicProvider.SetHelpFile(this.qpsValue, "");
            this.helpTopicProvider.SetHelpTopic(this.qpsValue, "");
            this.qpsValue.Name = "qpsValue";
            this.toolTip.SetToolTip(this.qpsValue, resources.GetString("qpsValue.ToolTip"));
            // 
            // qpsLabel
            // 
            this.helpTopicProvider.SetHelpFile(this.qpsLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.qpsLabel, "");
            resources.ApplyResources(this.qpsLabel, "qpsLabel");
            this.qpsLabel.Name = "qpsLabel";
            this.toolTip.SetToolTip(this.qpsLabel, resources.GetString("qpsLabel.ToolTip"));
            // 
            // slowValue
            // 
            resources.ApplyResources(this.slowValue, "slowValue");
            this.helpTopicProvider.SetHelpFile(this.slowValue, "");
            this.helpTopicProvider.SetHelpTopic(this.slowValue, "");
            this.slowValue.Name = "slowValue";
            this.toolTip.SetToolTip(this.slowValue, resources.GetString("slowValue.ToolTip"));
            // 
            // slowLabel
            // 
            this.helpTopicProvider.SetHelpFile(this.slowLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.slowLabel, "");
            resources.ApplyResources(this.slowLabel, "slowLabel");
            this.slowLabel.Name = "slowLabel";
            this.toolTip.SetToolTip(this.slowLabel, resources.GetString("slowLabel.ToolTip"));
            // 
            // slowQpsValue
            // 
            resources.ApplyResources(this.slowQpsValue, "slowQpsValue");
            this.helpTopicProvider.SetHelpFile(this.slowQpsValue, "");
            this.helpTopicProvider.SetHelpTopic(this.slowQpsValue, "");
            this.slowQpsValue.Name = "slowQpsValue";
            this.toolTip.SetToolTip(this.slowQpsValue, resources.GetString("slowQpsValue.ToolTip"));
            // 
            // slowQpsLabel
            // 
            this.helpTopicProvider.SetHelpFile(this.slowQpsLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.slowQpsLabel, "");
            resources.ApplyResources(this.slowQpsLabel, "slowQpsLabel");
            this.slowQpsLabel.Name = "slowQpsLabel";
            this.toolTip.SetToolTip(this.slowQpsLabel, resources.GetString("slowQpsLabel.ToolTip"));
            // 
            // typeLabel
            // 
            this.helpTopicProvider.SetHelpFile(this.typeLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.typeLabel, "");
            resources.ApplyResources(this.typeLabel, "typeLabel");
            this.typeLabel.Name = "typeLabel";
            this.toolTip.SetToolTip(this.typeLabel, resources.GetString("typeLabel.ToolTip"));
            // 
            // typeValue
            // 
            resources.ApplyResources(this.typeValue, "typeValue");
            this.helpTopicProvider.SetHelpFile(this.typeValue, "");
            this.helpTopicProvider.SetHelpTopic(this.typeValue, "");
            this.typeValue.Name = "typeValue";
            this.toolTip.SetToolTip(this.typeValue, resources.GetString("typeValue.ToolTip"));
            // 
            // typePsValue
            // 
            resources.ApplyResources(this.typePsValue, "typePsValue");
            this.helpTopicProvider.SetHelpFile(this.typePsValue, "");
            this.helpTopicProvider.SetHelpTopic(this.typePsValue, "");
            this.typePsValue.Name = "typePsValue";
            this.toolTip.SetToolTip(this.typePsValue, resources.GetString("typePsValue.ToolTip"));
            // 
            // typePsLabel
            // 
            this.helpTopicProvider.SetHelpFile(this.typePsLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.typePsLabel, "");
            resources.ApplyResources(this.typePsLabel, "typePsLabel");
            this.typePsLabel.Name = "typePsLabel";
            this.toolTip.SetToolTip(this.typePsLabel, resources.GetString("typePsLabel.ToolTip"));
            // 
            // threadsLabel
            // 
            this.helpTopicProvider.SetHelpFile(this.threadsLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.threadsLabel, "");
            resources.ApplyResources(this.threadsLabel, "threadsLabel");
            this.threadsLabel.Name = "threadsLabel";
            this.toolTip.SetToolTip(this.threadsLabel, resources.GetString("threadsLabel.ToolTip"));
            // 
            // threadsValue
            // 
            resources.ApplyResources(this.threadsValue, "threadsValue");
            this.helpTopicProvider.SetHelpFile(this.threadsValue, "");
            this.helpTopicProvider.SetHelpTopic(this.threadsValue, "");
            this.threadsValue.Name = "threadsValue";
            this.toolTip.SetToolTip(this.threadsValue, resources.GetString("threadsValue.ToolTip"));
            // 
            // activeValue
            // 
            resources.ApplyResources(this.activeValue, "activeValue");
            this.helpTopicProvider.SetHelpFile(this.activeValue, "");
            this.helpTopicProvider.SetHelpTopic(this.activeValue, "");
            this.activeValue.Name = "activeValue";
            this.toolTip.SetToolTip(this.activeValue, resources.GetString("activeValue.ToolTip"));
            // 
            // activeLabel
            // 
            this.helpTopicProvider.SetHelpFile(this.activeLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.activeLabel, "");
            resources.ApplyResources(this.activeLabel, "activeLabel");
            this.activeLabel.Name = "activeLabel";
            this.toolTip.SetToolTip(this.activeLabel, resources.GetString("activeLabel.ToolTip"));
            // 
            // cachedValue
            // 
            resources.ApplyResources(this.cachedValue, "cachedValue");
            this.helpTopicProvider.SetHelpFile(this.cachedValue, "");
            this.helpTopicProvider.SetHelpTopic(this.cachedValue, "");
            this.cachedValue.Name = "cachedValue";
            this.toolTip.SetToolTip(this.cachedValue, resources.GetString("cachedValue.ToolTip"));
            // 
            // cachedLabel
            // 
            this.helpTopicProvider.SetHelpFile(this.cachedLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.cachedLabel, "");
            resources.ApplyResources(this.cachedLabel, "cachedLabel");
            this.cachedLabel.Name = "cachedLabel";
            this.toolTip.SetToolTip(this.cachedLabel, resources.GetString("cachedLabel.ToolTip"));
            // 
            // nowInOutLabel
            // 
            this.helpTopicProvider.SetHelpFile(this.nowInOutLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.nowInOutLabel, "");
            resources.ApplyResources(this.nowInOutLabel, "nowInOutLabel");
            this.nowInOutLabel.Name = "nowInOutLabel";
            this.toolTip.SetToolTip(this.nowInOutLabel, resources.GetString("nowInOutLabel.ToolTip"));
            // 
            // nowInOutValue
            // 
            resources.ApplyResources(this.nowInOutValue, "nowInOutValue");
            this.helpTopicProvider.SetHelpFile(this.nowInOutValue, "");
            this.helpTopicProvider.SetHelpTopic(this.nowInOutValue, "");
            this.nowInOutValue.Name = "nowInOutValue";
            this.toolTip.SetToolTip(this.nowInOutValue, resources.GetString("nowInOutValue.ToolTip"));
            // 
            // inOutValue
            // 
            resources.ApplyResources(this.inOutValue, "inOutValue");
            this.helpTopicProvider.SetHelpFile(this.inOutValue, "");
            this.helpTopicProvider.SetHelpTopic(this.inOutValue, "");
            this.inOutValue.Name = "inOutValue";
            this.toolTip.SetToolTip(this.inOutValue, resources.GetString("inOutValue.ToolTip"));
            // 
            // inOutLabel
            // 
            this.helpTopicProvider.SetHelpFile(this.inOutLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.inOutLabel, "");
            resources.ApplyResources(this.inOutLabel, "inOutLabel");
            this.inOutLabel.Name = "inOutLabel";
            this.toolTip.SetToolTip(this.inOutLabel, resources.GetString("inOutLabel.ToolTip"));
            // 
            // totalQpsLabel
            // 
            this.helpTopicProvider.SetHelpFile(this.totalQpsLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.totalQpsLabel, "");
            resources.ApplyResources(this.totalQpsLabel, "totalQpsLabel");
            this.totalQpsLabel.Name = "totalQpsLabel";
            this.toolTip.SetToolTip(this.totalQpsLabel, resources.GetString("totalQpsLabel.ToolTip"));
            // 
            // totalQpsValue
            // 
            resources.ApplyResources(this.totalQpsValue, "totalQpsValue");
            this.helpTopicProvider.SetHelpFile(this.totalQpsValue, "");
            this.helpTopicProvider.SetHelpTopic(this.totalQpsValue, "");
            this.totalQpsValue.Name = "totalQpsValue";
            this.toolTip.SetToolTip(this.totalQpsValue, resources.GetString("totalQpsValue.ToolTip"));
            // 
            // keyEfficiencyLabel
            // 
            this.helpTopicProvider.SetHelpFile(this.keyEfficiencyLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.keyEfficiencyLabel, "");
            resources.ApplyResources(this.keyEfficiencyLabel, "keyEfficiencyLabel");
            this.keyEfficiencyLabel.Name = "keyEfficiencyLabel";
            this.toolTip.SetToolTip(this.keyEfficiencyLabel, resources.GetString("keyEfficiencyLabel.ToolTip"));
            // 
            // keyEfficiencyValue
            // 
            resources.ApplyResources(this.keyEfficiencyValue, "keyEfficiencyValue");
            this.helpTopicProvider.SetHelpFile(this.keyEfficiencyValue, "");
            this.helpTopicProvider.SetHelpTopic(this.keyEfficiencyValue, "");
            this.keyEfficiencyValue.Name = "keyEfficiencyValue";
            this.toolTip.SetToolTip(this.keyEfficiencyValue, resources.GetString("keyEfficiencyValue.ToolTip"));
            // 
            // queryHistory
            // 
            resources.ApplyResources(this.queryHistory, "queryHistory");
            this.helpTopicProvider.SetHelpFile(this.queryHistory, "");
            this.helpTopicProvider.SetHelpTopic(this.queryHistory, "");
            this.queryHistory.Name = "queryHistory";
            this.toolTip.SetToolTip(this.queryHistory, resources.GetString("queryHistory.ToolTip"));
            // 
            // slowHistory
            // 
            resources.ApplyResources(this.slowHistory, "slowHistory");
            this.helpTopicProvider.SetHelpFile(this.slowHistory, "");
            this.helpTopicProvider.SetHelpTopic(this.slowHistory, "");
            this.slowHistory.Name = "slowHistory";
            this.toolTip.SetToolTip(this.slowHistory, resources.GetString("slowHistory.ToolTip"));
            // 
            // typeHistory
            // 
            resources.ApplyResources(this.typeHistory, "typeHistory");
            this.helpTopicProvider.SetHelpFile(this.typeHistory, "");
            this.helpTopicProvider.SetHelpTopic(this.typeHistory, "");
            this.typeHistory.Name = "typeHistory";
            // 
            // threadsHistory
            // 
            resources.ApplyResources(this.threadsHistory, "threadsHistory");
            this.helpTopicProvider.SetHelpFile(this.threadsHistory, "");
            this.helpTopicProvider.SetHelpTopic(this.threadsHistory, "");
            this.threadsHistory.Name = "threadsHistory";
            // 
            // inOutHistory
            // 
            resources.ApplyResources(this.inOutHistory, "inOutHistory");
            this.helpTopicProvider.SetHelpFile(this.inOutHistory, "");
            this.helpTopicProvider.SetHelpTopic(this.inOutHistory, "");
            this.inOutHistory.Name = "inOutHistory";
            // 
            // SessionHeaderControl
            // 
            this.Controls.Add(this.inOutHistory);
            this.Controls.Add(this.threadsHistory);
            this.Controls.Add(this.typeHistory);
            this.Controls.Add(this.slowHistory);
            this.Controls.Add(this.queryHistory);
            this.Controls.Add(this.keyEfficiencyValue);
            this.Controls.Add(this.keyEfficiencyLabel);
            this.Controls.Add(this.totalQpsValue);
            this.Controls.Add(this.totalQpsLabel);
            this.Controls.Add(this.nowInOutLabel);
            this.Controls.Add(this.nowInOutValue);
            this.Controls.Add(this.inOutValue);
            this.Controls.Add(this.inOutLabel);
            this.Controls.Add(this.cachedValue);
            this.Controls.Add(this.cachedLabel);
            this.Controls.Add(this.activeValue);
            this.Controls.Add(this.activeLabel);
            this.Controls.Add(this.threadsValue);
            this.Controls.Add(this.threadsLabel);
            this.Controls.Add(this.typePsLabel);
            this.Controls.Add(this.typePsValue);
            this.Controls.Add(this.typeValue);
            this.Controls.Add(this.typeLabel);
            this.Controls.Add(this.slowQpsValue);
            this.Controls.Add(this.slowQpsLabel);
            this.Controls.Add(this.slowValue);
            this.Controls.Add(this.slowLabel);
            this.Controls.Add(this.qpsValue);
            this.Controls.Add(this.qpsLabel);
            this.Controls.Add(this.queriesValue);
            this.Controls.Add(this.queriesLabel);
            this.Controls.Add(this.upValue);
            this.Controls.Add(this.serverValue);
            this.Controls.Add(this.upLabel);
            this.Controls.Add(this.versionLabel);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "SessionHeaderControl";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }
		#endregion
	}
}
