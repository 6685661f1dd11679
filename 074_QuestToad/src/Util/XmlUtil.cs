/*
 * Reads and writes XML attributes and child element text. The Try methods select a node by XPath
 * and report success as a bool, leaving the ref result untouched on failure. GetElement and
 * GetAttribute wrap them and throw a BaseException when nothing is found. Boolean reads go through
 * StringToBoolean, where YES or TRUE in any case is true and any other non-empty text is false.
 * The Set methods add, update or remove, with a null value meaning remove.
 */
using System;
using System.Xml;

namespace Quest.Toad.Util
{
    /// <summary>
    /// Class to hold several static methods for accessing attribtes of xml documents and elements.
    /// </summary>
    public sealed class XmlUtil
    {
        #region Constructors...

        //make default constructor private since there're only static methods.
        private XmlUtil()
        {
        }

        #endregion

        /// <summary>
        /// The XPath must select an element that carries the attribute; selecting a text or
        /// attribute node yields false. An attribute that exists but is empty yields true with an
        /// empty result.
        /// </summary>
        public static bool TryGetAttribute(XmlDocument document, string xpath, string attributeName, ref string result)
        {
            if (document != null)
            {
                XmlNode node = document.SelectSingleNode(xpath);

                if (node != null)
                {
                    XmlElement element = node as XmlElement;

                    if (element != null && element.HasAttribute(attributeName))
                    {
                        result = element.GetAttribute(attributeName);

                        return true;
                    }
                }
            }

            return false;
        }

        //sometimes we want to get a value out of an element, but elements do not exist
        //in an attribute list, they're child nodes.  this method tries to get a specific
        //element of an xml node (not a document).
        public static bool TryGetElement(XmlNode parentNode, string xpath, ref string result)
        {
            if (parentNode != null)
            {
                XmlNode childNode = parentNode.SelectSingleNode(xpath);

                if (childNode != null)
                {
                    // InnerText joins all descendant text, so an element with nested children
                    // returns their combined text.
                    result = childNode.InnerText;

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns null both when the attribute is absent and when the node isn't an element. An
        /// empty attribute returns an empty string.
        /// </summary>
        public static string GetElementAttribute(XmlNode node, string attribute)
        {
            if (node != null)
            {
                XmlElement element = node as XmlElement;

                if (element != null && element.HasAttribute(attribute))
                {
                    return element.GetAttribute(attribute);
                }
            }

            return null;
        }

        /// <summary>
        /// Returns false without touching result when the attribute is absent or empty; otherwise
        /// the text is parsed by StringToBoolean.
        /// </summary>
        public static bool GetElementAttribute(XmlNode node, string attributeName, ref bool result)
        {
            string value = GetElementAttribute(node, attributeName);

            return StringToBoolean(value, ref result);
        }

        public static void SetAttribute(XmlElement node, string attribute, string value)
        {
            if (node != null)
            {
                // A null value removes the attribute instead of writing an empty one.
                if (value != null)
                {
                    node.SetAttribute(attribute, value);
                }
                else if (node.HasAttribute(attribute))
                {
                    node.RemoveAttribute(attribute);
                }
            }
        }

        //xml configuration.  deals with looking up a particular child element in
        //the xml configuration.
        public static string GetElementValue(XmlElement parentNode, string elementName)
        {
            if (parentNode != null)
            {
                // GetElementsByTagName searches all descendants, not only direct children, so the
                // first match in document order is returned even if it is nested deeper.
                XmlNodeList vnodeElements = parentNode.GetElementsByTagName(elementName);

                if (vnodeElements.Count > 0)
                {
                    return vnodeElements.Item(0).InnerText;
                }
            }

            return null;
        }

        public static void SetElement(XmlElement parentNode, string elementName, string value)
        {
            if (parentNode != null)
            {
                // As in GetElementValue, the first descendant with this tag is the one updated or
                // removed.
                XmlNodeList nodeElements = parentNode.GetElementsByTagName(elementName);

                if (nodeElements.Count > 0)
                {
                    if (value != null)
                    {
                        nodeElements.Item(0).InnerText = value;
                    }
                    else
                    {
                        parentNode.RemoveChild(nodeElements.Item(0));
                    }
                }
                else if (value != null)
                {
                    // When no element exists and the value is non-null, a new element is created
                    // through the owner document and appended as the last child.
                    XmlElement elNode = parentNode.OwnerDocument.CreateElement(elementName);
                    elNode.InnerText = value;
                    parentNode.AppendChild(elNode);
                }
            }
        }

        public static bool StringToBoolean(string value, ref bool result)
        {
            if (value == null || value.Length == 0)
            {
                return false;
            }
            else
            {
                // Text is trimmed first, so " yes " counts as true, while text such as "1" or "on"
                // sets false yet still returns true as parsed.
                value = value.Trim();

                result =
                    string.Compare(value, "YES", true, System.Globalization.CultureInfo.InvariantCulture) == 0 ||
                    string.Compare(value, "TRUE", true, System.Globalization.CultureInfo.InvariantCulture) == 0;

                return true;
            }
        }

        public static bool TryGetElement(XmlNode parentNode, string xpath, ref bool result)
        {
            if (parentNode != null)
            {
                XmlNode node = parentNode.SelectSingleNode(xpath);

                if (node != null)
                {
                    return StringToBoolean(node.InnerText, ref result);
                }
            }

            return false;
        }

        public static string GetElement(XmlDocument document, string xpath)
        {
            string result = null;

            // XmlDocument is an XmlNode, so the string TryGetElement overload runs with the
            // document as the root of the XPath.
            bool retrieved = TryGetElement(document, xpath, ref result);

            if (!retrieved)
            {
                throw new Quest.Toad.Exceptions.BaseException("Error Reading XML:  Unable to find element " + xpath);
            }

            return result;
        }

        public static string GetAttribute(XmlDocument document, string xpath, string attributeName)
        {
            string result = null;

            bool retrieved = TryGetAttribute(document, xpath, attributeName, ref result);

            if (!retrieved)
            {
                throw new Quest.Toad.Exceptions.BaseException("Error Reading XML:  Unable to find attribute " + xpath + " [" + attributeName + "]");
            }

            return result;
        }
    }
}
