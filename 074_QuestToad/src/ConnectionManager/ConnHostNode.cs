using System;

namespace Quest.Toad.ConnectionManager
{
	/// <summary>
	/// A stored connection of the connection tree.
	/// </summary>
	public class ConnHostNode : ConnListNode {
		private readonly ConnectMediator connectOptions;

		public ConnHostNode(ConnectMediator connectOptions) {
			this.connectOptions = connectOptions;
		}

		/// <summary>
		/// A name of its own for the connection; null goes back to the name built from its
		/// details.
		/// </summary>
		public override string Name {
			get { return connectOptions.Name; }
			set {
				connectOptions.UseCustomName = value != null;
				connectOptions.Name = value;
			}
		}

		public override bool IsGroup {
			get { return false; }
		}

		public override ConnectMediator ConnectOptions {
			get { return connectOptions; }
		}

		public override string GroupPath {
			get { return Parent == null ? connectOptions.GroupPath : base.GroupPath; }
		}
	}
}
