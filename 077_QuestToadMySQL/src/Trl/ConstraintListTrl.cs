/*
 * Lists a table's foreign keys by parsing the SQL source of another node rather than by querying
 * the server. GetTrls takes sourceTrl's script, splits it into statements with the connection's
 * parser, and turns every foreign-key constraint under CREATE TABLE in the parse tree into a child
 * ConstraintTrl. That child is described by a rebuilt FOREIGN KEY clause. Processing state, the
 * Updated event and cache invalidation are forwarded to sourceTrl when it supports them.
 */
using System;
using System.Text;
using System.Xml;
using Quest.Toad.Trl;
using Quest.Toad.MySQL.Dov;
using Quest.Toad.Util;
using Quest.Toad.Db;
using Quest.Toad.Dov;
using Quest.Toad.ActionManagement;
using Quest.Toad.Parser;

namespace Quest.Toad.MySQL.Trl
{
	/// <summary>
	/// Summary description for ConstraintListTrl.
	/// </summary>
	public sealed class ConstraintListTrl : BaseTrl, ITrlUpdate, ITrlImages, ITrlList, ITrlShowExtended
	{
		private ITrl sourceTrl;
		/// <summary>
		/// Null when sourceTrl is not an ITrlUpdate. The update members below then report false,
		/// and they ignore assignments and event subscriptions.
		/// </summary>
		private ITrlUpdate UpdateTrl { get { return sourceTrl as ITrlUpdate; } }

		/// <summary>
		/// Joins the value attributes of the elements with ", ". Columns a and b give "a, b", and
		/// an empty list gives an empty string.
		/// </summary>
		private static string FindColumns(XmlNodeList list)
		{
			StringBuilder sb = new StringBuilder();
			bool first = true;
			foreach (XmlElement col in list)
			{
				if (first)
				{
					first = false;
				}
				else
				{
					sb.Append(", ");
				}
				sb.Append(col.GetAttribute("value"));
			}
			return sb.ToString();
		}

		public ConstraintListTrl(ITrl sourceTrl, string location, IConnection connection, string description)
			: base(location, connection)
		{
			this.sourceTrl = sourceTrl;
			Description = description;
		}

		public override string Name
		{
			get
			{
				return Global.GetString(typeof(ConstraintListTrl), "Constraints");
			}
            // The name is fixed, so any assigned value is discarded.
            set
            {
            }
		}


		#region ITrlUpdate Members

		public bool Processing
		{
			get { return UpdateTrl != null && UpdateTrl.Processing; }
		}

		public bool BackgroundProcessing
		{
			get
			{
				return UpdateTrl != null && UpdateTrl.BackgroundProcessing;
			}
			set
			{
				if (UpdateTrl != null)
					UpdateTrl.BackgroundProcessing = value;
			}
		}

		public event EventHandler Updated
		{
			add
			{
				if (UpdateTrl != null)
					UpdateTrl.Updated += value;
			}
			remove
			{
				if (UpdateTrl != null)
					UpdateTrl.Updated -= value;
			}
		}


		#endregion

		#region ITrlImages Members

		public int ImageIndex
		{
			get { return 83; }
		}

		public int SelectedImageIndex
		{
			get { return ImageIndex; }
		}

		public int StateImageIndex
		{
			get { return -1; }
		}

		#endregion

		#region ITrlList Members

		public TrlCollection GetTrls()
		{
			TrlCollection list=new TrlCollection();
			string source = ScriptViewControl.Source(sourceTrl);
			// A null or empty source yields an empty list.
			if (source != null && source.Length > 0)
			{
				foreach (IParserChunk stmt in ((Connection)Connection).Parser.Chunks(source))
				{
					XmlDocument xml = stmt.ParseInfo();
					foreach (XmlElement constraint in xml.SelectNodes("/PARSEINFO/CHUNK/CREATE/TABLE/CONSTRAINT[@type='foreign_key']"))
					{
						// Both column lists come from QNAME elements: the local columns, and the
						// referenced columns under REFERENCES.
						string columns = FindColumns(constraint.SelectNodes("COLUMN_LIST/COLUMN/QNAME"));
						string refcolumns = FindColumns(constraint.SelectNodes("REFERENCES/COLUMN_LIST/COLUMN/QNAME"));
						string reference = ((XmlElement)constraint.SelectSingleNode("REFERENCES/QNAME")).GetAttribute("value");
						string cname = ((XmlElement)constraint.SelectSingleNode("QNAME")).GetAttribute("value");
						StringBuilder sb = new StringBuilder();
						// ON UPDATE and ON DELETE are appended only when their element has a
						// non-empty mode, which is upper-cased. A mode of "cascade" gives " ON
						// UPDATE CASCADE".
						XmlElement xc = constraint.SelectSingleNode("REFERENCES/ON_UPDATE") as XmlElement;
						if (xc != null)
						{
							string opt = xc.GetAttribute("mode");
							if (opt != null && opt.Length > 0)
								sb.Append(" ON UPDATE " + opt.ToUpper());
						}
						xc = constraint.SelectSingleNode("REFERENCES/ON_DELETE") as XmlElement;
						if (xc != null)
						{
							string opt = xc.GetAttribute("mode");
							if (opt != null && opt.Length > 0)
								sb.Append(" ON DELETE " + opt.ToUpper());
						}

						// For example, columns "a", reference "t2", referenced columns "id" and an
						// ON DELETE mode of cascade give "FOREIGN KEY (a) REFERENCES t2(id) ON
						// DELETE CASCADE". The child's location is this location plus "/" and the
						// encoded constraint name.
						list.Add(new ConstraintTrl(Location + "/" + TrlParser.Encode(cname), string.Format(
							 "FOREIGN KEY ({0}) REFERENCES {1}({2}){3}",
							 columns, reference, refcolumns, sb.ToString()), Connection));
					}
					// Each parsed statement is disposed once its constraints have been read.
					stmt.Dispose();
				}
			}
			return list;
		}

		public System.Windows.Forms.Control Show(System.Windows.Forms.Control control)
		{
			ConstraintViewControl cv = control as ConstraintViewControl;
			if (cv == null)
				cv = new ConstraintViewControl();
			cv.Trl = this;
			// A ConstraintViewControl that was passed in is reused. Only a newly created one is
			// wrapped with SimpleExtensible.
			if (cv != control)
			{
				new SimpleExtensible(cv, Connection);
			}
			return cv;
		}

		#endregion

		#region ITrlShow Members

		public System.Windows.Forms.Control Show()
		{
			return Show(null);
		}

		#endregion

		#region ITrlCache Members

		public bool OnlyMemory
		{
			get
			{
				// This node keeps nothing itself; its children are rebuilt from the source on each
				// GetTrls call.
				return true;
			}
		}

		public void InvalidateCache()
		{
			// Invalidation is passed on to the source node, and only if that node implements
			// ITrlCache.
			if (sourceTrl is ITrlCache)
			{
				((ITrlCache)sourceTrl).InvalidateCache();
			}
		}

		#endregion

		#region ITrlHelpTopic Members

		public string HelpTopic
		{
			get
			{
				return @"Tables\Tables.htm";
			}
		}

		public string HelpFile
		{
			get
			{
				return "TS10.chm";
			}
		}

		#endregion
	}
}
