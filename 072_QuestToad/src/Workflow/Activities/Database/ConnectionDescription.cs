using System;
using System.Collections.Generic;
using Quest.Toad.Grouping;
using Quest.Toad.ConnectionManager;

namespace Quest.Toad.Workflow.Activities.Database
{
    /// <summary>
    /// Connection Description
    /// </summary>
    [Serializable]
    public sealed class ConnectionDescription
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionDescription"/> class.
        /// </summary>
        public ConnectionDescription()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionDescription"/> class.
        /// </summary>
        /// <param name="nodePath">The node path.</param>
        /// <param name="description">The description.</param>
        /// <param name="connTrl">The conn TRL.</param>
        public ConnectionDescription(string nodePath, string description, string connTrl)
        {
            this.nodePath = nodePath;
            this.description = description;
            this.trl = connTrl;
        }

        /// <summary>
        /// Gets the node.
        /// </summary>
        /// <param name="connDesc">The conn desc.</param>
        /// <returns></returns>
        internal Node GetNode(ConnectionDescription connDesc)
        {
            // Searches the stored connections in four passes: full group path, long description,
            // host plus user taken from the description, then host alone. Within each pass the
            // first match wins. The search uses connDesc, not this instance.
            Node connNode = null;

            //first try full path
            Node[] nodes = getConectionNodes(ConnectionHierarchy.Instance.Root);
            foreach (Node n in nodes)
            {
                // The path comparison ignores letter case, as do all the later comparisons.
                if (string.Compare(n.GroupPathFull, connDesc.NodePath, true) == 0)
                {
                    connNode = n;
                    break;
                }
            }

            //then try description
            if (connNode == null)
            {
                foreach (Node n in nodes)
                {
                    if (string.Compare(n.ConnectOptions.DescriptionLong, connDesc.Description, true) == 0)
                    {
                        connNode = n;
                        break;
                    }
                }
            }

            //try to find without credentials
            if(connNode == null)
            {
                // The description is read as "host (user)", so "srv01 (scott)" gives host "srv01"
                // and user "scott".
                int hostNameIndex = connDesc.Description.IndexOf('(');

                string hostName = connDesc.Description;
                string userName = string.Empty;

                // With no '(' or with '(' at the start, the whole description is used as the host
                // name.
                if(hostNameIndex > 0)
                {
                    hostName = connDesc.Description.Substring(0, hostNameIndex).Trim();                    
                }

                int userNameIndex = connDesc.Description.IndexOf(')');
                if (userNameIndex > 0)
                {
                    userName = connDesc.Description.Substring(hostNameIndex + 1, userNameIndex - hostNameIndex - 1).Trim();
                }

                foreach (Node n in nodes)
                {
                    if (string.Compare(n.ConnectOptions.HostName, hostName, true) == 0 &&
                        string.Compare(n.ConnectOptions.UserName, userName, true) == 0)
                    {
                        connNode = n;
                        break;
                    }
                }

                // As a last resort, the user is ignored and the first connection on the same host
                // is taken.
                if(connNode == null)
                {
                    foreach (Node n in nodes)
                    {
                        if (string.Compare(n.ConnectOptions.HostName, hostName, true) == 0)
                        {
                            connNode = n;
                            break;
                        }
                    }                    
                }
            }
            // Returns null when no pass finds a match.
            return connNode;
        }

        /// <summary>
        /// Collects the non-group nodes depth-first in group order. This order decides which node
        /// wins when several match.
        /// </summary>
        private  Node[] getConectionNodes(Node root)
        {
            List<Node> connnode = new List<Node>();

            if (!root.IsGroup)
            {
                connnode.Add(root);
            }
            else
            {
                foreach (Node n in root as ConnGroupNode)
                {
                    Node[] nextConNode = getConectionNodes(n);
                    connnode.AddRange(nextConNode);
                }
            }

            return connnode.ToArray();
        }

        #region properties
        bool isNullPassword = false;
        /// <summary>
        /// Hash Code
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Starts from Int32.MaxValue and XORs in each part. The node path is lowercased first,
            // and a null node path or trl is skipped.
            int hashcode = System.Int32.MaxValue;
            hashcode ^= description.GetHashCode();
            if (nodePath != null)
            {
                hashcode ^= nodePath.ToLowerInvariant().GetHashCode();
            }
            hashcode ^= isNullPassword.GetHashCode();
            if (trl != null)
            {
                hashcode ^= trl.GetHashCode();
            }
            return hashcode;
        }

        //equality operator 
        public override bool Equals(object obj)
        {
            ConnectionDescription cdObj = obj as ConnectionDescription;
            if (cdObj == null)
            {
                return false;
            }
            // Description must match exactly, including letter case.
            if (!Description.Equals(cdObj.Description))
            {
                return false;
            }
            // Node path and trl are compared only when this instance has them set, so an empty
            // value here matches any value on the other side.
            if (!string.IsNullOrEmpty(NodePath) && !NodePath.Equals(cdObj.NodePath))
            {
                return false;
            }
            if (!IsNullPassword.Equals(cdObj.IsNullPassword))
            {
                
                return false;
            }

            if (!string.IsNullOrEmpty(Trl) && !Trl.Equals(cdObj.Trl))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// All strings start empty rather than null.
        /// </summary>
        string nodePath = string.Empty;
        string description = string.Empty;
        string trl = string.Empty;

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// Gets or sets the node path.
        /// </summary>
        /// <value>The node path.</value>
        public string NodePath
        {
            get { return nodePath; }
            set { nodePath = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is null password.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is null password; otherwise, <c>false</c>.
        /// </value>
        public bool IsNullPassword
        {
            get { return isNullPassword; }
            set { isNullPassword = value; }
        }

        /// <summary>
        /// Gets or sets the conection URL.
        /// </summary>
        /// <value>The trl.</value>
        public string Trl
        {
            get { return trl; }
            set { trl = value; }
        }
        #endregion

        #region overrides
        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // The description alone is used as the display text.
            return this.description;
        }
        #endregion
    }
}
