/*
 * Reference object for a MySQL constraint that holds its location string and the constraint text.
 * Description and Name parse the location on each call and take the constraint name from the
 * second Extra part.
 */
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.MySQL.Trl
{
	/// <summary>
	/// Class to represent constraints.
	/// </summary>
	public sealed class ConstraintTrl : BaseTrl, ITrlImages
	{
		#region Fields
		private string constraint;
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the ConstraintTrl class.
		/// </summary>
		public ConstraintTrl(string trl, string constraint, IConnection conn)
			: base(trl, conn)
		{
			this.constraint = constraint;
		}
		#endregion

		#region Overrides of ITrl
		public override string Description
		{
			get
			{
				TrlParser parser = new TrlParser(Location);
				// The setter ignores any value, so Description is always rebuilt from the
				// location.
				return Global.GetString(typeof(ConstraintTrl), "Constraint {0}.{1}.{2}", parser.Schema, parser.DatabaseObject, parser.Extra[1]);
			}

			set
			{
			}
		}

		public override string Name
		{
			get
			{
				TrlParser parser = new TrlParser(Location);
				// The location must have at least two Extra parts, or this index fails.
				return parser.Extra[1];
			}
		}
		#endregion

		#region Properties
		public string Constraint
		{
			get
			{
				return constraint;
			}
		}
		#endregion

		#region ITrlImages Members

		public int ImageIndex
		{
			get
			{
				return 83;
			}
		}

		public int SelectedImageIndex
		{
			get
			{
				// The selected image is the same as the normal image.
				return ImageIndex;
			}
		}

		public int StateImageIndex
		{
			get
			{
				return -1;
			}
		}

		#endregion
	}
}
