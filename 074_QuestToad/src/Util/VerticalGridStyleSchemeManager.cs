/*
 * Applies named appearance schemes to vertical grid controls. The schemes come from an appearances
 * XML file in the styles directory, which is read on first use and reused afterwards.
 */
using System.IO;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using System.Xml.Serialization;
using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.XtraTreeList.StyleFormatConditions;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Design;
using ActiproSoftware.SyntaxEditor;

namespace Quest.Toad.Util
{
    /// <summary>
    /// Grid scheme manager.
    /// </summary>
    public static class VerticalGridStyleSchemeManager
    {
        private static XAppearances verticalAppearances;
        private static XAppearances VerticalAppearances
        {
            get
            {
                if (verticalAppearances == null)
                {
                    verticalAppearances = new XAppearances(Path.Combine(Global.StylesDirectory, "DevExpress.XtraVerticalGrid.Appearances.xml"));
                }
                return verticalAppearances;
            }
        }

        /// <summary>
        /// Loads the scheme named by style into the control. The first call also reads the XML file
        /// through VerticalAppearances.
        /// </summary>
        public static void ApplyStyle(string style, VGridControl control)
        {
            VerticalAppearances.LoadScheme(style, control);   
        }
    }

}
