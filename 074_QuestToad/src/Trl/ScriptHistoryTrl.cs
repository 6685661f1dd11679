/*
 * Presents the change history of another Trl, held in scriptTrl. Show builds a HistoryViewer over
 * it, or retargets a viewer passed in. Source, cache and help members forward to scriptTrl when it
 * implements the matching interface, and otherwise give an empty string, false, null or nothing.
 */
using System;
using System.Windows.Forms;

using Quest.Toad.Db;

namespace Quest.Toad.Trl
{
	/// <summary>
	/// Trl that shows the change history of a script.
	/// </summary>
	public sealed class ScriptHistoryTrl : BaseTrl, ITrlShowExtended, ITrlShow, ICloneable, ITrlSource, ITrlCache, ITrlHelpTopic
	{
        private ITrl scriptTrl;
        /// <summary>
        /// A null scriptTrl is accepted; the forwarding members then fall back to their defaults.
        /// </summary>
        public ScriptHistoryTrl(string location, IConnection connection, ITrl scriptTrl) : base(location, connection)
		{
            this.scriptTrl = scriptTrl;
		}

        public ITrl ScriptTrl
        {
            get { return scriptTrl; }
            set { scriptTrl = value; }
        }
		/// <summary>
		/// The setter writes the base name, but the getter shows it only while scriptTrl is null.
		/// </summary>
		public override string Name
		{
			get
			{
                if (scriptTrl == null)
                    return base.Name;
                return scriptTrl.Name;
			}
			set
			{
                base.Name = value;
			}
		}

		public System.Windows.Forms.Control Show()
		{
            return new ChangeHistory.HistoryViewer(scriptTrl);
		}
		/// <summary>
		/// Only a previous HistoryViewer is reused: LeftTrl is pointed at the script and RightTrl
		/// cleared. Any other control, or null, gets a new viewer.
		/// </summary>
		public System.Windows.Forms.Control Show(System.Windows.Forms.Control previous)
		{
            ChangeHistory.HistoryViewer v = previous as ChangeHistory.HistoryViewer;
			if (v == null)
                return new ChangeHistory.HistoryViewer(scriptTrl);
			v.LeftTrl = scriptTrl;
			v.RightTrl = null;
			return v;
		}

		/// <summary>
		/// The clone shares the same scriptTrl reference rather than a copy of it.
		/// </summary>
		public object Clone()
		{
            return new ScriptHistoryTrl(Location, Connection, scriptTrl);
		}

        public string Source
        {
            get { return scriptTrl is ITrlSource ? ((ITrlSource)scriptTrl).Source : string.Empty; }
        }

        public string RecreateSource
        {
            get { return scriptTrl is ITrlSource ? (string)(((ITrlSource)scriptTrl).RecreateSource) : string.Empty; }
        }

        public bool OnlyMemory
        {
            get { return (scriptTrl as ITrlCache) != null && (scriptTrl as ITrlCache).OnlyMemory; }
        }

        public void InvalidateCache()
        {
            if (scriptTrl as ITrlCache != null)
                (scriptTrl as ITrlCache).InvalidateCache();
        }

        public string HelpTopic
        {
            get { return (scriptTrl as ITrlHelpTopic) == null ? null : (scriptTrl as ITrlHelpTopic).HelpTopic; }
        }

        public string HelpFile
        {
            get { return (scriptTrl as ITrlHelpTopic) == null ? null : (scriptTrl as ITrlHelpTopic).HelpFile; }
        }
	}
}
