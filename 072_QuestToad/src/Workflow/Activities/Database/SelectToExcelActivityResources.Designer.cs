using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace Quest.Toad.Workflow.Activities.Database
{
    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    internal class SelectToExcelActivityResources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal SelectToExcelActivityResources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    ResourceManager temp = new ResourceManager("Quest.Toad.Workflow.Activities.Database.SelectToExcel.SelectToExcelActivityResources", typeof(SelectToExcelActivityResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string ExportToExcel
        {
            get { return ResourceManager.GetString("ExportToExcel", resourceCulture); }
        }

        internal static Bitmap RunAutomationScriptActivityImage
        {
            get
            {
                object obj = ResourceManager.GetObject("RunAutomationScriptActivityImage", resourceCulture);
                return (Bitmap)obj;
            }
        }
    }
}
