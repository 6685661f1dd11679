/*
 * Tracks one setup operation for a list of nodes, starting in NotStarted. Setting State to a final
 * value raises Finished, maps the state to the matching Result and then raises OperationEnded
 * through the base class. Node picks one entry of Nodes on first read and caches it.
 */
using System;
using System.Collections.Generic;

using Quest.Toad.ConnectionManager;
using Quest.Toad.Grouping;

namespace Quest.Toad.ProjectLucy
{
	/// <summary>
	/// This class contains information about the Lucy Upload/Download operation
	/// </summary>
	public class SetUpOperationInfo : OperationInfo
	{
		private object m_nodeSyncRoot = new object();

		private bool m_nodeInitialized;

		private OperationState m_state;

		public SetUpOperationInfo(Node node, SetUpAction uploadAction, ProjectLucyServerSettings settings, ProjectLucyConfiguration newConfiguration)
		{
			this.Nodes = new List<Node>();
			this.Nodes.Add( node );
			this.UploadAction = uploadAction;
			this.Settings = settings;
			this.NewConfiguration = newConfiguration;

			this.m_state = OperationState.NotStarted;
		}

		public List<Node> Nodes
		{
			get;
			set;
		}

		public override Node Node
		{
			get
			{
				// Double-checked lock: the first reader runs SelectNode once under the lock; later
				// reads return the cached node even if Nodes changes afterwards.
				if (!this.m_nodeInitialized)
				{
					lock (this.m_nodeSyncRoot)
					{
						if (!this.m_nodeInitialized)
						{
							this.Node = this.SelectNode();
							this.m_nodeInitialized = true;
						}
					}
				}

				return base.Node;
			}
			protected set
			{
				base.Node = value;
			}
		}

		private Node SelectNode()
		{
            // Three passes in priority order: a node with a connection in ConnectionHierarchy that
            // uses Windows authentication or a saved password, then any node with Windows
            // authentication, then any with a saved password; otherwise the first node. Nodes must
            // not be empty or the final indexing throws.
            foreach (var temp in this.Nodes)
            {
                if (ConnectionHierarchy.FindConnection(temp) != null)
                {
                    if (temp.ConnectOptions.WindowsAuthentication || temp.ConnectOptions.SavePassword)
                    {
                        return temp;
                    }
                }
            }

            foreach (var temp in this.Nodes)
            {
                if (temp.ConnectOptions.WindowsAuthentication)
                {
                    return temp;
                }
            }

            foreach (var temp in this.Nodes)
            {
                if (temp.ConnectOptions.SavePassword)
                {
                    return temp;
                }
            }

			return this.Nodes[0];
		}

		public SetUpAction UploadAction
		{
			get;
			set;
		}

		public ProjectLucyConfiguration NewConfiguration
		{
			get;
			set;
		}

		public string ErrorText
		{
			get;
			set;
		}

		public OperationState State
		{
			get
			{
				return this.m_state;
			}
			set
			{
				this.m_state = value;

				// Finished is raised before Result is set, so its handlers still see the previous
				// Result; OperationEnded follows with the new one.
				if (IsFinalOperationState(value))
				{
					if (this.Finished != null)
					{
						this.Finished( this );
					}

					this.CheckOperationEnded( value );
				}
			}
		}

		/// <summary>
		/// Writes the field directly, bypassing the State setter, so neither Finished nor
		/// OperationEnded is raised and Result keeps its value.
		/// </summary>
		public override void SetCancelled()
		{
			this.m_state = OperationState.Cancelled;
		}

		public event Action<SetUpOperationInfo> Finished;

		private void CheckOperationEnded(OperationState state)
		{
			if (state == OperationState.Error)
			{
				this.Result = OperationResult.Error;
			}
			else if (state == OperationState.Cancelled)
			{
				this.Result = OperationResult.Cancelled;
			}
			else if (state == OperationState.Warning)
			{
				this.Result = OperationResult.Warning;
			}
			else if (state == OperationState.Succeeded)
			{
				this.Result = OperationResult.Succeeded;
			}

			this.OnOperationEnded();
		}
	}
}
