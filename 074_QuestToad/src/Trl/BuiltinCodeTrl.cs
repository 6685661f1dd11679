/*
 * Exposes a parameter collection as one child node at this node's Location plus "/PARAMS". The
 * collection passed to the constructor becomes that child's own list of children.
 */
using AppObjects = Quest.Toad.Util.Global;
using System.Windows.Forms;

namespace Quest.Toad.Trl
{
	#region Built Code

	public class BuiltinCodeTrl : BaseTrl, ITrlList
	{
		private readonly TrlCollection pars;

		#region Constructors

		public BuiltinCodeTrl(string trl, Quest.Toad.Db.IConnection conn, TrlCollection pars)
			: base(trl, conn)
		{
			this.pars = pars;
		}
		#endregion

		#region Methods

		public TrlCollection GetTrls()
		{
			// Builds a new one-element collection on every call. So a node at "X" always shows one
			// child "X/PARAMS" wrapping the same pars collection.
			return new TrlCollection(new ITrl[] { new ParameterList(Location + "/PARAMS", Connection, pars) });
		}
		#endregion

		#region Code

		class ParameterList : BaseTrl, ITrlList
		{
			private readonly TrlCollection trls;

			public ParameterList(string trl, Quest.Toad.Db.IConnection conn, TrlCollection trls)
				:
				base(trl, conn)
			{
				this.trls = trls;
			}

			public TrlCollection GetTrls()
			{
				return trls;
			}
		}
		#endregion Code
	}
	#endregion
}
