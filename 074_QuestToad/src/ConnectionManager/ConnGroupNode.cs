using System;

using Quest.Toad.Db;
using Quest.Toad.Grouping;

namespace Quest.Toad.ConnectionManager
{
	/// <summary>
	/// A folder of the connection tree. The root's folders are one a provider; folders under them
	/// share their provider's options type.
	/// </summary>
	public class ConnGroupNode : ConnListNode {
		private string name;
		private readonly ConnectMediator connectOptions;

		public ConnGroupNode(string name) : this(name, null, null) {
		}

		private ConnGroupNode(string name, string description, ConnectMediator connectOptions) {
			this.name = name;
			this.Description = description;
			this.connectOptions = connectOptions;
		}

		/// <summary>
		/// Renaming a folder moves the group path of everything in it.
		/// </summary>
		public override string Name {
			get { return name; }
			set {
				name = value;
				UpdateGroupPath();
			}
		}

		public string Description { get; set; }

		public override bool IsGroup {
			get { return true; }
		}

		public override ConnectMediator ConnectOptions {
			get { return connectOptions; }
		}

		public int IndexOf(Node node) {
			for (int i = 0; i < ChildCount; ++i)
				if (Child(i) == node)
					return i;
			return -1;
		}

		/// <summary>
		/// Adds the folder of a provider, named after it.
		/// </summary>
		public ConnGroupNode AddGroup(Provider provider) {
			ConnGroupNode group = new ConnGroupNode(provider.DisplayName, null, ConnectMediator.CreateInstance(provider.ConnectMediatorType));
			Add(group);
			return group;
		}

		public ConnGroupNode AddGroup(string name, string description) {
			return AddGroup(this, name, description);
		}

		/// <summary>
		/// Adds a folder to a folder or connection, with the options type of its provider.
		/// </summary>
		public static ConnGroupNode AddGroup(ConnListNode connList, string name, string description) {
			ConnGroupNode group = new ConnGroupNode(name, description, ConnectMediator.CreateInstance(connList.ConnectOptions.GetType()));
			connList.Add(group);
			return group;
		}
	}
}
