/*
 * Builds the catalogue of MySQL column types that a connection offers. Each type node carries its
 * own set of option nodes such as length, unsigned or default. GetTrls creates one shared option
 * node per option under the list's location and attaches the fitting subset to each type. The
 * types follow a fixed order: numeric, temporal, character and binary, BLOB and TEXT, ENUM and
 * SET, then spatial. On servers from 5.0 the list gains BIT and a character-type option on CHAR
 * and VARCHAR. UnknownTypeTrl builds a node for a type name outside this catalogue, with only
 * primary key, quote and default options.
 */
using System;
using System.Collections.Generic;

using Quest.Toad.Db;
using Quest.Toad.Trl;

namespace Quest.Toad.MySQL.Trl {
	public sealed class ColumnTypeListTrl : BaseTrl, ITrlList {

		public ColumnTypeListTrl(string uri, IConnection conn) : base(uri, conn) {
		}

		/// <summary>
		/// The type name is encoded before it is appended, so it can form the last part of a
		/// location under the connection's COLUMNTYPES branch.
		/// </summary>
		public static ColumnTypeTrl UnknownTypeTrl(string type, IConnection connection) {

			string origin = connection.TypeTrl + "COLUMNTYPES/";
			TrlCollection params1 = new TrlCollection(new BaseTrl(origin + "/PRIMARY KEY", connection),
													  new BaseTrl(origin + "/QUOTE", connection),
													  new BaseTrl(origin + "/DEFAULT", connection)
				);

			return new ColumnTypeTrl(params1, origin + TrlParser.Encode(type), connection);
		}

		public TrlCollection GetTrls() {
			// Each option object is created once per call and shared by every type that lists it,
			// so a caller that changes one option node changes it for all those types.
			BaseTrl unsigned = new BaseTrl(Location + "/UNSIGNED", Connection);
			BaseTrl autoincr = new BaseTrl(Location + "/AUTO_INCREMENT", Connection);
			BaseTrl zerofill = new BaseTrl(Location + "/ZEROFILL", Connection);
			BaseTrl chartype = new BaseTrl(Location + "/CHARTYPE", Connection);
			BaseTrl binary = new BaseTrl(Location + "/BINARY", Connection);
			BaseTrl pkey = new BaseTrl(Location + "/PRIMARY KEY", Connection);
			BaseTrl characterType = new BaseTrl(Location + "/CHARACTERTYPE", Connection);
			BaseTrl ts = new BaseTrl(Location + "/TIMESTAMP", Connection);
			BaseTrl lngt = new BaseTrl(Location + "/LENGTH", Connection);
			BaseTrl dec = new BaseTrl(Location + "/DECIMALS", Connection);
			BaseTrl quote = new BaseTrl(Location + "/QUOTE", Connection);
			BaseTrl vals = new BaseTrl(Location + "/VALUES", Connection);
			BaseTrl def = new BaseTrl(Location + "/DEFAULT", Connection);
			IConnection conn = base.Connection;

			// The integer types are the only ones offered AUTO_INCREMENT. DOUBLE and FLOAT take
			// neither length nor decimals, while REAL, DECIMAL and NUMERIC take both.
			TrlCollection res = new TrlCollection(
				new ColumnTypeTrl(new TrlCollection(pkey, def, lngt, unsigned, zerofill, autoincr), Location + "/TINYINT", conn),
				new ColumnTypeTrl(new TrlCollection(pkey, def, lngt, unsigned, zerofill, autoincr), Location + "/SMALLINT", conn),
				new ColumnTypeTrl(new TrlCollection(pkey, def, lngt, unsigned, zerofill, autoincr), Location + "/MEDIUMINT", conn),
				new ColumnTypeTrl(new TrlCollection(pkey, def, lngt, unsigned, zerofill, autoincr), Location + "/INT", conn),
				new ColumnTypeTrl(new TrlCollection(pkey, def, lngt, unsigned, zerofill, autoincr), Location + "/BIGINT", conn),
				new ColumnTypeTrl(new TrlCollection(pkey, def, lngt, dec, unsigned, zerofill), Location + "/REAL", conn),
				new ColumnTypeTrl(new TrlCollection(pkey, def, unsigned, zerofill), Location + "/DOUBLE", conn),
				new ColumnTypeTrl(new TrlCollection(pkey, def, unsigned, zerofill), Location + "/FLOAT", conn),
				new ColumnTypeTrl(new TrlCollection(pkey, def, lngt, dec, unsigned, zerofill), Location + "/DECIMAL", conn),
				new ColumnTypeTrl(new TrlCollection(pkey, def, lngt, dec, unsigned, zerofill), Location + "/NUMERIC", conn),

				new ColumnTypeTrl(new TrlCollection(pkey, def), Location + "/DATE", conn),

				new ColumnTypeTrl(new TrlCollection(pkey, def), Location + "/YEAR", conn),

				new ColumnTypeTrl(new TrlCollection(pkey, def), Location + "/TIME", conn),
				new ColumnTypeTrl(new TrlCollection(pkey, def, ts), Location + "/TIMESTAMP", conn),
				new ColumnTypeTrl(new TrlCollection(pkey, def), Location + "/DATETIME", conn)
				);

			// For example, a 4.1 server gets CHAR with {pkey, def, lngt, chartype, quote} and no
			// BIT entry. A 5.0 server adds BIT and appends characterType to CHAR and VARCHAR.
			if (Connection.Version >= new DatabaseVersion(5, 0)) {
				res.Add(new ColumnTypeTrl(new TrlCollection(pkey, def, zerofill), Location + "/BIT", conn));
				res.Add(new ColumnTypeTrl(new TrlCollection(pkey, def, lngt, chartype, quote, characterType), Location + "/CHAR", conn));
				// VARCHAR takes the BINARY option where CHAR takes CHARTYPE.
				res.Add(new ColumnTypeTrl(new TrlCollection(pkey, def, lngt, binary, quote, characterType), Location + "/VARCHAR", conn));
			} else {
				res.Add(new ColumnTypeTrl(new TrlCollection(pkey, def, lngt, chartype, quote), Location + "/CHAR", conn));
				res.Add(new ColumnTypeTrl(new TrlCollection(pkey, def, lngt, binary, quote), Location + "/VARCHAR", conn));
			}

			res.Add(new ColumnTypeTrl(new TrlCollection(pkey, def, lngt, quote), Location + "/BINARY", conn));

			res.Add(new ColumnTypeTrl(new TrlCollection(pkey, def, lngt, quote), Location + "/VARBINARY", conn));

			// BLOB types take no options at all. TEXT types take only the character options, ENUM
			// and SET need a value list, and spatial types offer only primary key.
			res.AddRange(new ITrl[] {
				new ColumnTypeTrl(new TrlCollection(), Location + "/TINYBLOB", conn),
				new ColumnTypeTrl(new TrlCollection(), Location + "/BLOB", conn),
				new ColumnTypeTrl(new TrlCollection(), Location + "/MEDIUMBLOB", conn),
				new ColumnTypeTrl(new TrlCollection(), Location + "/LONGBLOB", conn),

				new ColumnTypeTrl(new TrlCollection(chartype, characterType), Location + "/TINYTEXT", conn),
				new ColumnTypeTrl(new TrlCollection(chartype, characterType), Location + "/TEXT", conn),
				new ColumnTypeTrl(new TrlCollection(chartype, characterType), Location + "/MEDIUMTEXT", conn),
				new ColumnTypeTrl(new TrlCollection(chartype, characterType), Location + "/LONGTEXT", conn),

				new ColumnTypeTrl(new TrlCollection(vals, def), Location + "/ENUM", conn),
				new ColumnTypeTrl(new TrlCollection(vals, def), Location + "/SET", conn),

				new ColumnTypeTrl(new TrlCollection(pkey), Location + "/GEOMETRY", conn),
				new ColumnTypeTrl(new TrlCollection(pkey), Location + "/POINT", conn),
				new ColumnTypeTrl(new TrlCollection(pkey), Location + "/LINESTRING", conn),
				new ColumnTypeTrl(new TrlCollection(pkey), Location + "/POLYGON", conn),
				new ColumnTypeTrl(new TrlCollection(pkey), Location + "/MULTIPOINT", conn),
				new ColumnTypeTrl(new TrlCollection(pkey), Location + "/MULTILINESTRING", conn),
				new ColumnTypeTrl(new TrlCollection(pkey), Location + "/MULTIPOLYGON", conn),
				new ColumnTypeTrl(new TrlCollection(pkey), Location + "/GEOMETRYCOLLECTION", conn)
				});

			return res;
		}
	}
}
