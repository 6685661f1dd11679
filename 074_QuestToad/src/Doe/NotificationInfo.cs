/*
 * Holds what one notification about an object activity carries: the activity, a Trl, optional XML
 * data, an optional create statement fixed at construction, and statement text built up through
 * Append. The statement builder and the extra Trl list are created only on first access through
 * their properties, and the read-only views (AlterStatement, CommandStatement, ExtraTrlCount)
 * report null or zero while they are still unset.
 */
using Quest.Toad.Util;
using Quest.Toad.Db;
using Quest.Toad.Parser;
using System.Text;
using System.Xml;
using Quest.Toad.Notification;
using System.Collections.Generic;
using Quest.Toad.Trl;

namespace Quest.Toad.Doe {
	public sealed class NotificationInfo {
		private StringBuilder statement;
		private string createStatement;
		private List<ITrl> extraTrls;

		public readonly ITrl Trl;
		public readonly XmlElement Data;
		public StringBuilder Statement {
			get {
				if (statement == null)
					statement = new StringBuilder();
				return statement;
			}
		}
		
		/// <summary>
		/// Reading this property creates the list even when nothing is added; ExtraTrlCount reports
		/// the count without creating it.
		/// </summary>
		public List<ITrl> ExtraTrls {
			get {
				if (extraTrls == null) {
					extraTrls = new List<ITrl>();	
				}
				return extraTrls;
			}
		}
		
		public int ExtraTrlCount {
			get { 
				if (extraTrls == null)
					return 0; 
				else 
					return extraTrls.Count;
			}
		}
		
		/// <summary>
		/// Returns null rather than an empty string until Statement or Append has been used;
		/// CommandStatement returns the same text.
		/// </summary>
		public string AlterStatement {
			get {
				if (statement != null)
					return statement.ToString();
				else
					return null;
			}
		}
		
		public string CreateStatement {
			get {
				return createStatement;
			}
		}

		public string CommandStatement {
			get {
				if (statement != null)
					return statement.ToString();
				else
					return null;
			}
		}

		public readonly ObjectActivity Activity;

		public NotificationInfo(ObjectActivity activity, ITrl trl) {
			this.Activity = activity;
			this.Trl = trl;
		}

		/// <summary>
		/// Each longer constructor chains to a shorter one, so Activity and Trl are set first in
		/// every case.
		/// </summary>
		public NotificationInfo(ObjectActivity activity, XmlElement data, ITrl trl)
			: this(activity, trl) {
			Data = data;
		}

		public NotificationInfo(ObjectActivity activity, ITrl trl, string createStatement)
			: this(activity, trl) {
			this.createStatement = createStatement;
		}

		public NotificationInfo(ObjectActivity activity, XmlElement data, ITrl trl, string createStatement)
			: this(activity, trl, createStatement) {
			Data = data;
		}

		public void Append(string statement) {
			this.Statement.Append(statement);
		}
	}
}
