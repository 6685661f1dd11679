/*
 * Reads optional XML attributes into typed settings and falls back to a supplied current value
 * when the attribute is missing. Each method looks up the attribute by name on the node. The
 * boolean and numeric methods convert the text with TryParse.
 */
using System;
using System.Xml;

namespace Quest.Toad.ImportExport
{
    public class ImportExportHelper
    {
        #region Attribute Loading Helper Methods

        /// <summary>
        /// Load a boolean-based attribute
        /// </summary>
        public static bool LoadBoolAttribute(bool originalBool, XmlNode node, string attrName)
        {
            if (node.Attributes.GetNamedItem(attrName) != null)
            {
                bool tmp;
                // If the attribute exists but does not parse, tmp is false and the original value
                // is lost; for example, "yes" returns false.
                Boolean.TryParse(node.Attributes.GetNamedItem(attrName).Value, out tmp);
                
                return tmp;
            }

            return originalBool;
        }

        /// <summary>
        /// Load a string-based attribute
        /// </summary>
        public static string LoadStringAttribute(string originalStr, XmlNode node, string attrName)
        {
            // An attribute that is present but empty still replaces the original string with an
            // empty one.
            if (node.Attributes.GetNamedItem(attrName) != null)
                originalStr = node.Attributes.GetNamedItem(attrName).Value;

            return originalStr;
        }

        /// <summary>
        /// Load a decimal-based attribute
        /// </summary>
        public static decimal LoadDecimalAttribute(decimal originalDec, XmlNode node, string attrName)
        {
            if (node.Attributes.GetNamedItem(attrName) != null)
            {
                decimal tmpDec;
                // A value that fails to parse returns 0, not originalDec; this TryParse overload
                // uses the current culture.
                decimal.TryParse(node.Attributes.GetNamedItem(attrName).Value, out tmpDec);

                return tmpDec;
            }

            return originalDec;
        }

        /// <summary>
        /// Load an integer-based attribute
        /// </summary>
        public static int LoadIntAttribute(int originalInt, XmlNode node, string attrName)
        {
            if (node.Attributes.GetNamedItem(attrName) != null)
            {
                int tmpInt;
                // As with decimals, a value such as "abc", or one outside the int range, returns
                // 0.
                int.TryParse(node.Attributes.GetNamedItem(attrName).Value, out tmpInt);

                return tmpInt;
            }

            return originalInt;
        }

        #endregion
    }
}
