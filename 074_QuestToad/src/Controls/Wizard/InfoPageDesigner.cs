/*
 * A Windows Forms parent-control designer that removes the BackgroundImage property from the
 * property set, after the base designer has filled it.
 */
using System.Collections;
using System.Windows.Forms.Design;

namespace Quest.Toad.Controls.Wizard
{
	internal sealed class InfoPageDesigner: ParentControlDesigner
	{
		protected override void PreFilterProperties(IDictionary properties)
		{
			base.PreFilterProperties(properties);
            if (properties.Contains("BackgroundImage"))
            {
                properties.Remove("BackgroundImage");
            }
		}
	}
}
