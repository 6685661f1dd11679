/*
 * Resolves "view" trl strings to views stored in VirtualViewsContents and creates new view trls,
 * while quoting and name checks defer to the connection's own scheme. ImplementTrl returns a list
 * trl for type VIEW with no object, and the stored view for a named view with no extra part,
 * copied onto the given connection when one is passed. Any other trl becomes a BaseTrl.
 */
using System;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.VirtualViews.ToadView
{
	public class ToadViewScheme:TrlScheme
	{
		public override bool NeedConnection
		{
			get { return false; }
		}
        
		public override ITrl ImplementTrl(string trl,IConnection conn)
		{
			TrlReadOnlyParser res=new TrlReadOnlyParser(trl);
			if(res.Type=="VIEW")
			{
				if(res.DatabaseObject==null) 
				{
					return new ToadViewListTrl(res, conn);
				} 
				else if (res.Extra == null || res.Extra.Length == 0)
				{
					ToadViewTrl view=FindView(res.DatabaseObject,res.Schema);
					if (view!=null && conn!=null)
					{
						return new ToadViewTrl(view.Parser,view.Statement,view.DefaultSchema,view.OriginalConnectionName,conn);
					}
					if (view!=null)
						return view;
				}
			}
			return new BaseTrl(trl,conn);
		}
		
		public override string Quote(IConnection conn,string name,bool objectName)
		{
			return conn.Scheme.Quote(conn,name,objectName);
		}

		public override string Unquote(IConnection conn,string name,bool objectName)
		{
			return conn.Scheme.Unquote(conn,name,objectName);
		}

		public override bool NeedsQuoteInSql(IConnection conn,string name)
		{
			return conn.Scheme.NeedsQuoteInSql(conn,name);
		}
        
		/// <summary>
		/// Casts to ToadViewTrl, so any other trl type makes it throw InvalidCastException.
		/// </summary>
		public override string GetObjectName(ITrl trl,ITrlScheme quotingScheme)
		{
			return ((ToadViewTrl)trl).QuotedName;
		}

		public override string GetObjectNameUnquoted(ITrl trl)
		{
			return trl.Name;
		}

		public override string ResolveDisplayName(IConnection conn,string type)
		{
			return Global.GetString(typeof(ToadViewScheme),"View");
		}

		public override string ResolveTrlName(IConnection conn,ToadObjectType type)
		{
			return "VIEW";
		}

		#region Static creators

		/// <summary>
		/// The schema part holds the connection name, or is empty when that is null. A single
		/// trailing ";" is dropped, so "select 1;" is stored as "select 1".
		/// </summary>
		internal static ToadViewTrl CreateView(string label,string sqlText,string defaultSchema,string conn)
		{
			TrlParser parser=new TrlParser("view:///VIEW");
			parser.Schema=conn==null?string.Empty:conn;
			parser.DatabaseObject=label;
			if (sqlText.EndsWith(";"))
				sqlText=sqlText.Substring(0,sqlText.Length-1);
			return new ToadViewTrl(parser,sqlText,defaultSchema,conn,null);
		}

		/// <summary>
		/// Unlike the internal overload, this one stores the connection's TypeTrlPath as the
		/// schema.
		/// </summary>
		public static ToadViewTrl CreateView(string label, string sqlText, string defaultSchema, string originalConnectionName, IConnection conn)
		{
			TrlParser parser = new TrlParser("view:///VIEW");
			parser.Schema = conn != null ? conn.TypeTrlPath : "";
			parser.DatabaseObject = label;
			if (sqlText.EndsWith(";"))
				sqlText = sqlText.Substring(0, sqlText.Length - 1);
			return new ToadViewTrl(parser, sqlText, defaultSchema, originalConnectionName, conn);
		}

		#endregion

		#region Static finders

		/// <summary>
		/// Returns the found view only when no connection name is given or the name equals the
		/// view's stored schema.
		/// </summary>
		private static ToadViewTrl FindView(string label,string conn)
		{
			ToadViewTrl view = VirtualViewsContents.FindToadView(label);
			if (view == null || conn == null || conn == view.Parser.Schema)
				return view;
			return null;
		}

		/// <summary>
		/// Looks up the view by label alone, then returns a copy bound to conn when one is given.
		/// </summary>
		public static ToadViewTrl FindView(string label,IConnection conn)
		{
			ToadViewTrl view=FindView(label,(string)null);
			if (view!=null) 
			{
				if (conn!=null) 
				{
					return new ToadViewTrl(view.Parser,view.Statement,view.DefaultSchema,view.OriginalConnectionName,conn);
				}
				return view;
			}
			return null;
		}
		#endregion
	}
}
