using System;

using Quest.Toad.Db;
using Quest.Toad.MySQL.Doe.Index;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.MySQL.Trl
{
	/// <summary>
	/// Trl for an Index
	/// </summary>
	public sealed class IndexTrl : ObjectTrl, ITrlDrop
	{
		/// <summary>
		/// typeIndex is the image index chosen by IndexListTrl from the key kind.
		/// </summary>
		public IndexTrl(int typeIndex, string trl, IConnection conn)
			: base(trl, conn)
		{
			ImageIndex = typeIndex;
		}

		#region ObjectTrl Overides

		/// <summary>
		/// Gets or sets the description of this trl
		/// </summary>
		public override string Description
		{
			get
			{
				TrlParser tmpParser = new TrlParser(Location);
                // Extra[0] is the key name taken from the location, so the location must have at
                // least one extra segment or this throws.
                return Global.GetString(typeof(IndexTrl), "Index {0}.{1}.{2}", tmpParser.Schema, tmpParser.DatabaseObject, tmpParser.Extra[0]);
			}
			// The description is always derived from the location; assignments are ignored.
			set
			{
			}
		}

		/// <summary>
		/// Gets or sets the name of this trl
		/// </summary>
		public override string Name
		{
			get
			{
				TrlParser tmpParser = new TrlParser(Location);
                return tmpParser.DatabaseObject + "." + tmpParser.Extra[0];
			}
		}

		/// <summary>
		/// Get all children below this trl.
		/// </summary>
		/// <returns>A collection of children below this trl</returns>
		public override TrlCollection GetTrls()
		{
			// The only child is a columns node located under this index.
			ITrl trl = IndexColumnViewTrl.CreateTrl(Location + "/COLUMNS", Connection, Description);
			return new TrlCollection(trl);
		}

		#endregion

		#region ITrlDrop Members

		/// <summary>
		/// Provide the string used in droping this trl.
		/// </summary>
		/// <param name="options">Some options used when preforming the drop</param>
		/// <returns>The string used to drop the trl</returns>
		public string GetDropSql(object options)
		{
			// The drop statement is built from index properties loaded for this node; options is
			// ignored.
			IndexProperties index = IndexProperties.FromTrl(this);
			return index.GenerateDropString();
		}	

		/// <summary>
		/// Provide a list of additional trls that should be dropped when the system does the drop.
		/// </summary>
		/// <param name="options">Some options used when preforming the drop</param>
		/// <returns></returns>
		public ITrl[] GetDropExtraTrls(object options)
		{
			return null;
		}

		#endregion
	}
}
