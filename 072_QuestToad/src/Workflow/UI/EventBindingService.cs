using System;
using System.Collections;
using System.ComponentModel;

namespace Quest.Toad.Workflow.UI
{
	/// <summary>
	/// Event binding of the script designer. Automation scripts carry no code beside their markup,
	/// so no method can be bound or shown; names are still made unique for the designer.
	/// </summary>
	internal sealed class EventBindingService : System.ComponentModel.Design.EventBindingService
	{
		private readonly WorkflowLoader loader;

		public EventBindingService(IServiceProvider serviceProvider, WorkflowLoader loader)
			: base(serviceProvider)
		{
			this.loader = loader;
		}

		protected override string CreateUniqueMethodName(IComponent component, EventDescriptor e)
		{
			string name = component.Site != null ? component.Site.Name : component.GetType().Name;
			return name + "_" + e.Name;
		}

		protected override ICollection GetCompatibleMethods(EventDescriptor e)
		{
			return new string[0];
		}

		protected override bool ShowCode()
		{
			return false;
		}

		protected override bool ShowCode(int lineNumber)
		{
			return false;
		}

		protected override bool ShowCode(IComponent component, EventDescriptor e, string methodName)
		{
			return false;
		}
	}
}
