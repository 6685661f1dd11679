using System.Collections.Generic;

using Quest.Toad.Plugin;

namespace Quest.Toad.ActionManagement
{
	/// <summary>
	/// Collects what one module registers: actions, invocation points and submenus, together with
	/// its assembly paths.
	/// </summary>
	public sealed class ActionModule
	{
		private string moduleName;
		private List<PluginAssembly> assemblyPaths;
		private List<ActionEntry> actions;
		private List<ActionInvocationPoint> invPoints;
		private List<ActionMenu> subMenues;

		/// <summary>
		/// Initializes a new instance of the <see cref="ActionModule"/> class.
		/// </summary>
		/// <param name="moduleName">Name of the module.</param>
		/// <param name="assemblyPaths">The assembly paths.</param>
		public ActionModule(string moduleName, List<PluginAssembly> assemblyPaths)
		{
			this.moduleName = moduleName;
			// The list is kept by reference, so changes the caller makes later show through
			// AssemblyPaths.
			this.assemblyPaths = assemblyPaths;
			actions = new List<ActionEntry>();
			invPoints = new List<ActionInvocationPoint>();
		}

		public string Name
		{
			get { return moduleName; }
		}

		public List<PluginAssembly> AssemblyPaths
		{
			get { return assemblyPaths; }
		}

		/// <summary>
		/// Gets the actions.
		/// </summary>
		/// <returns></returns>
		public List<ActionEntry> GetActions()
		{
			// Returns the live list, so changes to it affect this module directly.
			return actions;
		}

        /// <summary>
        /// Gets the invocation points.
        /// </summary>
        /// <returns></returns>
		public List<ActionInvocationPoint> GetInvocationPoints()
		{
			return invPoints;
		}

		/// <summary>
		/// Gets the sub menues.
		/// </summary>
		/// <returns></returns>
		public List<ActionMenu> GetSubMenues()
		{
			// Created on first use so that this never returns null.
			if (subMenues == null)
				subMenues = new List<ActionMenu>();
			return subMenues;
		}

		/// <summary>
		/// Adds the action.
		/// </summary>
		/// <param name="action">The action.</param>
		public void AddAction(ActionEntry action)
		{
			actions.Add(action);
		}

		/// <summary>
		/// Adds the invocation point.
		/// </summary>
		/// <param name="ip">The ip.</param>
		public void AddInvocationPoint(ActionInvocationPoint ip)
		{
			// Each invocation point is linked back to this module before it is stored. If a point
			// is added to two modules, the module that added it last is the one it refers to.
			ip.ExtendedModule = this;
			invPoints.Add(ip);
		}

		/// <summary>
		/// Adds the sub menu.
		/// </summary>
		/// <param name="menu">The menu.</param>
		public void AddSubMenu(ActionMenu menu)
		{
            // This is the same lazy creation as in GetSubMenues; subMenues stays null until one of
            // them runs.
            if (subMenues == null)
				subMenues = new List<ActionMenu>();
			subMenues.Add(menu);
		}
	}
}
