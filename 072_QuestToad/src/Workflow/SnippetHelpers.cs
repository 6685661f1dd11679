/*
 * Defines the attribute that links an activity type to its snippet type, plus two toolbox item
 * types that add nothing to ActivityToolboxItem.
 */
using System;
using Quest.Toad.Workflow.Activities.Database;
using System.ComponentModel.Design;
using System.Workflow.ComponentModel.Design;

namespace Quest.Toad.Workflow
{
	#region Snippet attribute
	/// <summary>
	/// BaseParallelActivityDesigner offers Save As Template only when an activity's own type
	/// carries this attribute.
	/// </summary>
	public sealed class SnippetAttribute : Attribute
	{
		Type snippetType;
		public SnippetAttribute( Type snippetType )
		{
			this.snippetType = snippetType;
		}

		public Type SnippetType
		{
			get
			{
				return snippetType;
			}
		}
	}
	#endregion
	#region Custom Toolbox items
	/// <summary>
	/// Toolbox item for file activities
	/// </summary>
	public sealed class FileToolBoxItem : ActivityToolboxItem
	{
		public FileToolBoxItem()
		{
		}
	}
	/// <summary>
	/// Toolbox item for database activities
	/// </summary>
	public sealed class DatabaseToolBoxItem : ActivityToolboxItem
	{
		public DatabaseToolBoxItem()
		{
		}
	}
	#endregion
}
