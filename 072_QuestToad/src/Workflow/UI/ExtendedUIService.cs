/*
 * A designer UI service that implements IExtendedUIService mostly as no-ops. Most members do
 * nothing or return null, and AddWebReference returns DialogResult.None. Only NavigateToProperty
 * does real work. It treats the stored service provider as a Designer and searches that designer's
 * DevExpress property grid for a row whose caption equals the property name. If a row is found, it
 * is focused.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;
using System.Reflection;

using Quest.Toad;

using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;


namespace Quest.Toad.Workflow.UI
{
	public sealed class ExtendedUIService : IExtendedUIService
	{
		/// <summary>
		/// Set once by the constructor; NavigateToProperty relies on it being a Designer.
		/// </summary>
		private IServiceProvider serviceProvider = null;

		public ExtendedUIService(IServiceProvider serviceProvider)
		{
            this.serviceProvider = serviceProvider;
		}

		#region IExtendedUIService Members

        /// <summary>
        /// Searches only the child rows of top-level rows that have children, so top-level rows
        /// without children are never matched.
        /// </summary>
        private static BaseRow findPropertyGridItem(PropertyGridControl propertyGrid, string propertyName)
        {
            BaseRow propertyItem = null;
            foreach (BaseRow baseRow in propertyGrid.Rows)
            {
                if (baseRow.HasChildren)
                {
                    foreach (BaseRow categoryItem in baseRow.ChildRows)
                    {
                        // Matches on the exact displayed caption; the break leaves only the inner
                        // loop, so a later category with the same caption overwrites the earlier
                        // match.
                        if (categoryItem.Properties.Caption == propertyName)
                        {
                            propertyItem = categoryItem;
                            break;
                        }
                    }
                }
            }
            return propertyItem;
        }

		#region IExtendedUIService.AddAssemblyReference(AssemblyName assemblyName) Method

		public void AddAssemblyReference(AssemblyName assemblyName)
		{
			//do nothing
		}

		#endregion

		#region IExtendedUIService.AddDesignerActions(DesignerAction[] actions) Method

		public void AddDesignerActions(DesignerAction[] actions)
		{
			//do nothing
		}

		#endregion

		#region IExtendedUIService.AddWebReference(out Uri url, out Type proxyClass) Method

		public DialogResult AddWebReference(out Uri url, out Type proxyClass)
		{
			// Both out values are null, and None tells the caller that no reference was added.
			url = null;
			proxyClass = null;

			return DialogResult.None;
		}

		#endregion

		#region IExtendedUIService.GetProxyClassforUrl(Uri url) Method

		public Type GetProxyClassForUrl(Uri url)
		{
			return null;
		}

		#endregion

		#region IExtendedUIService.GetSelectedPropertyContext() Method

		public ITypeDescriptorContext GetSelectedPropertyContext()
		{
			return null;
		}

		#endregion

		#region IExtendedUIService.GetUrlForProxyClass(Type proxyClass) Method

		public Uri GetUrlForProxyClass(Type proxyClass)
		{
			return null;
		}

		#endregion

		#region IExtendedUIService.GetXsdProjectItemsInfo() Method

		public Dictionary<string, Type> GetXsdProjectItemsInfo()
		{
			return null;
		}

		#endregion

		#region IExtendedUIService.NavigateToProperty(string propName) Method

		public bool NavigateToProperty(string propName)
		{
			bool bSuccess = false;
			// The provider passed to the constructor must be a Designer for the property grid
			// lookup to work.
			Designer designer = serviceProvider as Designer;
            BaseRow propertyGridItem = findPropertyGridItem(designer.PropertyGrid, propName);
			if (propertyGridItem != null)
			{
                // Focusing the row and then the grid moves the user to that property; false is
                // returned when no caption matched.
                designer.PropertyGrid.FocusedRow = propertyGridItem;
				designer.PropertyGrid.Focus();
				bSuccess = true;
			}
			return bSuccess;
		}

		#endregion

		#region IExtendedUIService.RemoveDesignerActions() Method

		public void RemoveDesignerActions()
		{
			//do nothing
		}

		#endregion

		#region IExtendedUIService.ShowToolsOptions() Method

		public void ShowToolsOptions()
		{
			//do nothing
		}

		#endregion

		#endregion
	}
}
