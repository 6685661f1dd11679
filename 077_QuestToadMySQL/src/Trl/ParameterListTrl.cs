/*
 * Presents a code object's parameters as a Name/Datatype/Direction grid, built by parsing the
 * parent CodeTrl's source text on every read of Data. GetTrls turns those rows into DeclarationTrl
 * children. The loading state and the Updated event are forwarded to the parent, so the list
 * follows its loading.
 */
using System;
using System.Data;
using System.Xml;

using Quest.Toad.Db;
using Quest.Toad.Parser;
using Quest.Toad.Trl;
using Quest.Toad.Util;

using Quest.FastData;
using Quest.QP5;

namespace Quest.Toad.MySQL.Trl
{
	/// <summary>
	/// List of the parameters of a code object.
	/// </summary>
	public sealed class ParameterListTrl : DataTrl, ITrlList, ITrlShowExtended, ITrlShow, ITrlUpdate, ITrlHelpTopic
	{
        private CodeTrl parent;

		public ParameterListTrl(CodeTrl parent, string trl, IConnection conn)
			: base(trl, conn)
		{
			this.parent = parent;
			Name = Global.GetString(typeof(ParameterListTrl), "Parameters");
		}


		/// <summary>
		/// Get the data of this node.
		/// </summary>
		public override object Data
		{
			get
			{
				FastTable table = new FastTable();
				table.Columns.Add("Name");
				table.Columns.Add("Datatype");
				table.Columns.Add("Direction");
                // A disposed parent yields the empty three-column table, and its source is never
                // read.
                if (parent.Disposed)
                    return table;

                string source = parent.Source;
				if (source != null)
				{
                    // Each parsed chunk's statement parse info is an XML document, and every
                    // PARAM_SPEC under a PARAM_SPEC_LIST anywhere in it becomes one row.
                    foreach (IParserChunk chunk in ((Connection)parent.Connection).Parser.Chunks(source))
					{
						XmlDocument parseInfo = chunk.ParseInfo(ParseInfoFlag.STATEMENT);
						foreach (XmlNode group in parseInfo.SelectNodes("//PARAM_SPEC_LIST/PARAM_SPEC"))
						{
							XmlElement param = group as XmlElement;
							if (param != null)
							{
								// Direction defaults to IN. out="true" alone gives OUT, and
								// out="true" together with in="true" gives INOUT.
								string direction = "IN";
								if (param.GetAttribute("out") == "true")
								{
                                    if (param.GetAttribute("in") == "true")
                                    {
                                        direction = "INOUT";
                                    }
                                    else
                                    {
                                        // Not technically true since back-referencing OUT params doesn't actually yield the right args
                                        direction = "OUT";
                                    }
                                }

								XmlElement name = param.SelectSingleNode("QNAME") as XmlElement;
								string paramname = null;
								if (name != null)
									paramname = name.GetAttribute("value");
								// A parameter without a QNAME element is skipped entirely.
								if (paramname != null)
								{
									XmlElement type = param.SelectSingleNode("TYPE") as XmlElement;
									string typename = null;
									if (type != null)
									{
										// GetAttribute returns an empty string when cat is absent,
										// so ToUpper does not fail. With no TYPE element at all,
										// typename stays null in the row.
										typename = type.GetAttribute("cat").ToUpper();
										if (string.IsNullOrEmpty(typename))
										{
											// Named-type path: the QNAME value plus an optional
											// size and scale. For example, QNAME decimal with SIZE
											// 10 and SCALE 2 gives decimal(10,2).
											name = type.SelectSingleNode("QNAME") as XmlElement;
											if (name != null)
												typename = name.GetAttribute("value");
											name = type.SelectSingleNode("SIZE") as XmlElement;
											if (name != null)
											{
												typename += "(";
												typename += name.GetAttribute("value");
												name = type.SelectSingleNode("SCALE") as XmlElement;
												if (name != null)
												{
													typename += ",";
													typename += name.GetAttribute("value");
												}
												typename += ")";
											}
										}
										else
										{
											// Category path: the uppercased category followed by
											// every LITERAL value, comma-separated. For example,
											// cat enum with literals a and b gives ENUM(a,b).
											typename += "(";
											bool first = true;
											foreach (XmlElement literal in type.SelectNodes("LITERAL"))
											{
												if (first)
													first = false;
												else
													typename += ",";
												typename += literal.GetAttribute("value");
											}
											typename += ")";
										}
									}
									table.Rows.Add(new object[] { paramname, typename, direction });
								}
							}
						}
					}
				}

				return table;
			}
			set { } // Benign, ignore
		}

		#region ITrlList Members

		/// <summary>
		/// Retrieves a list of TRLs from the Trl.
		/// </summary>
		/// <returns>A collection of trls</returns>
		public TrlCollection GetTrls()
		{
			TrlCollection trls = new TrlCollection();
			// Reading Data reparses the parent source, so each call builds fresh children.
			foreach (FastRow row in ((FastTable)Data).Rows)
			{
				// The child's location is this location plus the encoded name. The direction
				// passed here is overwritten by the switch below, which falls back to Input for
				// any other text.
				DeclarationTrl trl = new DeclarationTrl(Location + "/" + TrlParser.Encode(row["Name"]), Connection, (string)row["Datatype"], this.Description, ParameterDirection.Input);
				switch ((string)row["Direction"])
				{
					case "IN": trl.Direction = ParameterDirection.Input; break;
					case "OUT": trl.Direction = ParameterDirection.Output; break;
					case "INOUT": trl.Direction = ParameterDirection.InputOutput; break;
					default: trl.Direction = ParameterDirection.Input; break;
				}
				trls.Add(trl);
			}
			return trls;
		}

		#endregion

		#region IBackgroundTrl Members

	    /// <summary>
	    /// Loading state, background mode and Updated subscriptions all belong to the parent code
	    /// object; this list keeps none of its own.
	    /// </summary>
	    public bool Processing
	    {
	        get { return parent.Processing; }
	    }

	    public bool BackgroundProcessing
	    {
	        get { return parent.BackgroundProcessing; }
	        set { parent.BackgroundProcessing = value; }
	    }

	    #endregion

		#region ISqlExecuterProgress Members

		public event EventHandler Updated
		{
			add { parent.Updated += value; }
			remove	{ parent.Updated -= value; }
		}

		#endregion

		#region ITrlHelpTopic Members

		public string HelpTopic
		{
			get { return @"Code\Code.htm"; }
		}

		public string HelpFile
		{
			get { return "TS10.chm"; }
		}

		#endregion

        #region ITrlShow Members

	    public System.Windows.Forms.Control Show(System.Windows.Forms.Control previous)
        {
            // Passes the previous control to CheckControl and binds whatever it returns to this
            // trl.
            Quest.Toad.Dov.BaseGridViewControl dov = Quest.Toad.Dov.BaseGridViewControl.CheckControl(this, previous, null);
            dov.Trl = this;
            return dov;
        }

        public System.Windows.Forms.Control Show()
        {
            return Show(null);
        }

        #endregion
    }
}
