/*
 * Wraps an ITrl so that its text form is the name given at construction.
 */
using System.ComponentModel.Design;
using Quest.Toad.Trl;

namespace Quest.Toad.Trl {
	public class TrlDisplayHolder : TrlHolder {

		private string displayName;

		public TrlDisplayHolder(ITrl trl, string displayName) : base(trl) {
			this.displayName = displayName;
		}
		
		public override string ToString() {
			return displayName;
		}
	}
}
