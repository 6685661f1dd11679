/*
 * Keeps a serializable copy of a TrlRelation as plain strings: its name and the location of each
 * referred-to and referred-from item. Relation rebuilds a TrlRelation by turning each location
 * back into an ITrl. Given a connection, it parses locations against that connection's schema
 * base. Without one, it uses TrlScheme.
 */
using Quest.Toad.Db;
using Quest.Toad.Trl;
using System;

namespace Quest.Toad.Diagramming {
	[Serializable]
	sealed internal class SerializableTrlRelation {
		string name;
		string referedToTrl;
		string[] referedToTrls;
		string referedFromTrl;
		string[] referedFromTrls;
		/// <summary>
		/// The connection is excluded from serialization, so after deserializing it is null and
		/// CreateTrl falls back to TrlScheme until Relation(connection) is called.
		/// </summary>
		[NonSerialized]
		private IConnection connection;

		public SerializableTrlRelation(TrlRelation relation) {
			name = relation.Name;
			referedToTrl = relation.ReferedTo.Location;
			referedFromTrl = relation.ReferedFrom.Location;
			referedToTrls = new string[relation.ReferedToItems.Length];
			int count = 0;
			foreach(ITrl trl in relation.ReferedToItems) {
				referedToTrls[count++] = trl.Location;
			}
			referedFromTrls = new string[relation.ReferedFromItems.Length];
			count = 0;
			foreach(ITrl trl in relation.ReferedFromItems) {
				referedFromTrls[count++] = trl.Location;
			}
		}

		public TrlRelation Relation() {
			return new TrlRelation(this.Name, this.ReferedTo, this.ReferedToItems, this.ReferedFrom, this.ReferedFromItems);
		}

		public TrlRelation Relation(IConnection connection) {
			// The connection stays stored, so later calls to Relation() and the ITrl properties
			// also resolve through it.
			this.connection = connection;
			return Relation();
		}

		private ITrl CreateTrl(string trl) {
			if (connection == null) {
				return TrlScheme.CreateTrl(trl);
			}
			return LocalCreateTrl(trl, connection);
		}

		private static ITrl LocalCreateTrl(string location, IConnection connection) {
			TrlParser parser = new TrlParser(location);
			// Before creating the ITrl, the parser is given the BaseTrl of the connection's schema
			// TRL.
			parser.BaseTrl = connection.SchemaTrl.Parser.BaseTrl;
			return parser.CreateTrl(connection);
		}

		public string Name {
			get {
				return name;
			}
		}

		public ITrl ReferedTo {
			get {
				return CreateTrl(referedToTrl);
			}
		}

		/// <summary>
		/// Each read builds new ITrl objects from the stored strings, and nothing is cached.
		/// </summary>
		public ITrl[] ReferedToItems {
			get {
				int idx = 0;
				ITrl[] arrayItem = new ITrl[referedToTrls.Length];
				foreach (string item in referedToTrls) {
					arrayItem[idx++] = CreateTrl(item);
				}
				return arrayItem;
			}
		}

		public ITrl ReferedFrom {
			get {
				return CreateTrl(referedFromTrl);
			}
		}

		public ITrl[] ReferedFromItems {
			get {
				int idx = 0;
				ITrl[] arrayItem = new ITrl[referedFromTrls.Length];
				foreach (string item in referedFromTrls) {
					arrayItem[idx++] = CreateTrl(item);
				}
				return arrayItem;
			}
		}

	}
}
