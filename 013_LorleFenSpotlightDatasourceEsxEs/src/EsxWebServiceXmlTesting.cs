using System;
using System.Collections.Generic;
using System.Linq;
using Vim25Api;
using System.Reflection;
using System.Xml;

namespace LorleFen.Spotlight.DatasourceEsx.EsxWebService
{
    /// <summary>
    /// This class is used for XML Testing only.
    /// </summary>
    internal class EsxWebServiceXmlTesting : EsxWebServiceXmlBase
    {
        #region Private Variables
        /// <summary>
        /// Assemblies collects one entry per assembly used by a serialized type, and Items holds
        /// the serialized objects; every lookup in this class uses the /Esx/Assemblies and
        /// /Esx/Items paths.
        /// </summary>
        private const string xmlTemplate =
           "<Esx XmlVersion=\"1\"> <Assemblies> </Assemblies> <Items> </Items></Esx>";
        #endregion

        #region Internal Methods
        internal override string GetXmlTemplate()
        {
            // Return the XML template that provides the basic required structure
            return xmlTemplate;
        }

        // This method adds two attributes containing information about a type to the XML
        // node that is supplied by the caller.  If the type is a primitive it will not
        // add the information.  If the type's assembly information is not in the Assemblies 
        // node that is held in the XML document we add it to the Assemblies node.

        #endregion

        #region Private Methods
        private void AddTypeInformationToXmlNode(XmlNode xmlNode, Type type)
        {
            // DateTime and String are excluded with the primitives because they are written as
            // plain text and read back by property type, so their nodes carry no Type or
            // AssemblyName attributes.
            if ((type.IsPrimitive == false) &&
                (type != typeof(DateTime)) &&
                (type != typeof(System.String))) // We only serialize the type info for non-primitive types
            {
                // Get the Assemblies Node
                XmlNode assembliesNode = doc.DocumentElement.SelectSingleNode("/Esx/Assemblies");

                // Each assembly is recorded once, keyed by its full name, so types from the same
                // assembly share a single Assembly node.
                string assemblyFullName = type.Assembly.FullName;
                string assemblyShortName = type.Assembly.GetName().Name;

                // Get the Assembly XML node which contains this assembly
                XmlNode assemblyNode = assembliesNode.SelectSingleNode(string.Format("Assembly[@FullName=\"{0}\"]",
                      assemblyFullName));
                // Each node stores only the short assembly name, and reading looks up the full
                // name by that short name, so two loaded versions of one assembly would resolve to
                // whichever Assembly node comes first.
                if (assemblyNode == null)
                {
                    // Assembly node not found - add it
                    assemblyNode = doc.CreateElement("Assembly");
                    AddAttributeToNode(assemblyNode, "Name", assemblyShortName);
                    AddAttributeToNode(assemblyNode, "FullName", assemblyFullName);
                    assembliesNode.AppendChild(assemblyNode);
                }

                // Store the full class name in an attribute value
                AddAttributeToNode(xmlNode, "Type", type.FullName);
                // Store the short assembly name in an attribute value
                AddAttributeToNode(xmlNode, "AssemblyName", assemblyShortName);
            }
        }

        // This method returns the runtime type information that is stored in the passed XML node
        // or throws an exception if it cannot return it.
        private Type GetTypeInformationFromXmlNode(XmlNode xmlNode)
        {
            // Get the Assemblies Node
            XmlNode assembliesNode = doc.DocumentElement.SelectSingleNode("/Esx/Assemblies");

            // Get the assembly information via the assembly friendly name attribute              
            string assemblyName = xmlNode.Attributes.GetNamedItem("AssemblyName").InnerText;
            // If the node has no AssemblyName or Type attribute, GetNamedItem returns null and
            // this throws NullReferenceException before any of the explicit errors below.
            string typeName = xmlNode.Attributes.GetNamedItem("Type").InnerText;

            XmlNode assemblyNode = assembliesNode.SelectSingleNode(string.Format("Assembly[@Name=\"{0}\"]",
                   assemblyName));
            string fullAssemblyName = assemblyNode.Attributes.GetNamedItem("FullName").InnerText;

            // Assembly.Load throws rather than returning null when the assembly cannot be found.
            Assembly assembly = Assembly.Load(fullAssemblyName);
            if (assembly == null)
            {
                throw new ApplicationException(string.Format("Unable to load the assembly \"{0}\".", fullAssemblyName));
            }

            // With throwOnError set to true a missing type throws TypeLoadException, so the null
            // check below is a second guard.
            Type type = assembly.GetType(typeName, true, false); // Throw an exception if not found
            if (type == null)
            {
                throw new ApplicationException(string.Format(
                    "Unable to load the type \"{0}\" from assembly \"{1}\".", typeName, fullAssemblyName));
            }

            return type;
        }

        #endregion

        #region Private Methods regarding Performance XML

        // This method converts the array of PerfCounterInfo objects into an XML string
        internal string PerfCounterInfoArrayToXml(PerfCounterInfo[] pcis)
        {
            // Items are appended to the current document, so calls that share one document build
            // up items from earlier calls, and the returned XML holds all of them.
            XmlNode itemsNode = doc.DocumentElement.SelectSingleNode("/Esx/Items");

            // Iterate through the array and add each object to the XML Items Node
            foreach (PerfCounterInfo pci in pcis)
            {
                XmlNode pciNode = doc.CreateElement("PerfInfoCounter");
                AddTypeInformationToXmlNode(pciNode, pci.GetType());
                itemsNode.AppendChild(pciNode);
                // The item node gets its type attributes and is attached first; its property
                // children are filled in afterwards.
                ObjectPropertiesToXml(pciNode, pci);
            }

            return this.doc.OuterXml; // Return the XML string
        }

        // This method converts a performance counter info XML string into an array of  
        // PerfCounterInfo objects
        internal PerfCounterInfo[] XmlToPerfCounterInfoArray(string xml)
        {
            List<PerfCounterInfo> pcis = new List<PerfCounterInfo>();
            // Loading replaces the shared document, so any items built up before this call are
            // lost.
            doc = new XmlDocument();
            doc.LoadXml(xml);
            XmlNodeList items = doc.DocumentElement.SelectNodes("/Esx/Items/PerfInfoCounter");
            foreach (XmlNode xmlNode in items)
            {
                // If the stored type is not a PerfCounterInfo, the cast gives null and a null
                // entry is added to the result.
                PerfCounterInfo tpci = XmlToObjectProperties(xmlNode) as PerfCounterInfo;
                pcis.Add(tpci);
            }
            // An Items element with no matching children gives an empty array, not null.
            return pcis.ToArray(); ;
        }

        // This method converts an array of PerfMetricIds objects into an XML string
        internal String PerfMetricIdsArrayToXml(PerfMetricId[] perfMetricIds)
        {
            XmlNode itemsNode = doc.DocumentElement.SelectSingleNode("/Esx/Items");

            // Iterate through the array and add each object to the XML Items Node
            foreach (PerfMetricId perfMetricId in perfMetricIds)
            {
                XmlNode pmidNode = doc.CreateElement("PerfMetricId");
                AddTypeInformationToXmlNode(pmidNode, perfMetricId.GetType());
                itemsNode.AppendChild(pmidNode);
                ObjectPropertiesToXml(pmidNode, perfMetricId);
            }

            return this.doc.OuterXml; // Return the XML string
        }

        // This method converts a performance metrics id XML string into an array of  
        // PerfMetricId objects
        internal PerfMetricId[] XmlToPerfMetricIdArray(string xml)
        {
            List<PerfMetricId> perfMetricIds = new List<PerfMetricId>();
            doc = new XmlDocument();
            doc.LoadXml(xml);
            XmlNodeList items = doc.DocumentElement.SelectNodes("/Esx/Items/PerfMetricId");
            foreach (XmlNode xmlNode in items)
            {
                PerfMetricId tpmid = XmlToObjectProperties(xmlNode) as PerfMetricId;
                perfMetricIds.Add(tpmid);
            }
            return perfMetricIds.ToArray(); ;
        }

        // This method converts an array of PerfEntityMetric objects into an XML string
        internal String PerfEntityMetricArrayToXml(PerfEntityMetricBase[] perfEntityMetrics)
        {
            XmlNode itemsNode = doc.DocumentElement.SelectSingleNode("/Esx/Items");

            // Iterate through the array and add each object to the XML Items Node
            foreach (PerfEntityMetricBase perfEntityMetric in perfEntityMetrics)
            {
                XmlNode pemNode = doc.CreateElement("PerfEntityMetric");
                AddTypeInformationToXmlNode(pemNode, perfEntityMetric.GetType()); 
                itemsNode.AppendChild(pemNode);
                ObjectPropertiesToXml(pemNode, perfEntityMetric);
            }

            return this.doc.OuterXml; // Return the XML string
        }

        // This method converts a performance metrics XML string into an array of  
        // PerfEntityMetric objects
        internal PerfEntityMetricBase[] XmlToPerfEntityMetricArray(string xml)
        {
            List<PerfEntityMetricBase> perfEntityMetrics = new List<PerfEntityMetricBase>();
            doc = new XmlDocument();
            doc.LoadXml(xml);
            XmlNodeList items = doc.DocumentElement.SelectNodes("/Esx/Items/PerfEntityMetric");
            foreach (XmlNode xmlNode in items)
            {
                // Concrete subclasses come back as their real types, because the runtime type is
                // read from each node's attributes.
                PerfEntityMetricBase tpmid = XmlToObjectProperties(xmlNode) as PerfEntityMetricBase;
                perfEntityMetrics.Add(tpmid);
            }
            return perfEntityMetrics.ToArray(); ;
        }

        // Use reflection to get all of the properties of the passed object and
        // create XML nodes for those properties and their values.
        private void ObjectPropertiesToXml(XmlNode xmlNodeObj, object obj)
        {
            // Get all of the object properties
            PropertyInfo[] pis = obj.GetType().GetProperties(System.Reflection.BindingFlags.Instance | BindingFlags.Public);

            // Properties that can only be read are skipped, so output holds only what
            // XmlToObjectProperties can set again.
            foreach (PropertyInfo objPropInfo in pis)
            {
                // Only bother if the property is Read-Write
                if (objPropInfo.CanRead && objPropInfo.CanWrite)
                {
                    string propertyName = objPropInfo.Name;
                    // The property name is used as the element name, and XmlToObjectProperties
                    // relies on this to find the node again by name.
                    XmlNode node = doc.CreateElement(propertyName);

                    // Get the value of the current object property
                    object objValue = objPropInfo.GetValue(obj, null);

                    AddTypeInformationToXmlNode(node, objValue != null ? objValue.GetType() : objPropInfo.PropertyType);

                    xmlNodeObj.AppendChild(node);
                    // Now, add this property value to the XML document
                    if (objValue == null)
                    {
                        // The "[null]" marker tells a null value apart from an empty string, which
                        // leaves the node with no text.
                        node.InnerText = "[null]";
                    }
                    else
                    {
                        if (objValue is System.ValueType || objValue is System.String)
                        {
                            // Convert the value of the property to a string.
                            if (objValue is DateTime)
                          {
                                // DateTime is stored as an OLE Automation date so FromOADate can
                                // read it back. ToString uses the current culture, so writing and
                                // reading must use the same culture.
                                node.InnerText = ((DateTime)objValue).ToOADate().ToString();
                            }
                            else
                            {
                                // Enums and other value types are written through ToString, so an
                                // enum is stored by its member name, which Enum.Parse can read.
                                node.InnerText = objValue.ToString();
                            }

                        }
                        else if (objPropInfo.PropertyType.IsArray) // Handle Array Properties
                        {
                            AddAttributeToNode(node, "IsArray", "true");

                            Type elementType = objPropInfo.PropertyType.GetElementType();
                            bool isPrimitiveArray = elementType.IsPrimitive || elementType.IsEnum ||
                                (elementType == typeof(DateTime)) || (elementType == typeof(System.String));
                            Array nodeValueArray = objValue as Array;
                            // Each element is written as a child that has the same name as the
                            // array node; reading picks the elements out by that shared name.
                            foreach (object currentItem in nodeValueArray)
                            {
                                XmlNode currentItemNode = doc.CreateElement(objPropInfo.Name);
                                // If an element is null, currentItem.GetType() throws here, so
                                // arrays that contain null elements cannot be serialized.
                                AddTypeInformationToXmlNode(currentItemNode, currentItem.GetType());
                                node.AppendChild(currentItemNode);

                                if (isPrimitiveArray == true)
                                {
                                    // DateTime elements are stored as OLE Automation dates, as
                                    // single DateTime values are.
                                    if (objPropInfo.PropertyType.GetElementType() == typeof(DateTime))
                                    {
                                        currentItemNode.InnerText = ((DateTime)currentItem).ToOADate().ToString();
                                    }
                                    else
                                    {
                                        currentItemNode.InnerText = currentItem.ToString(); // Store the primitive value
                                    }
                                }
                                else
                                {
                                     ObjectPropertiesToXml(currentItemNode, currentItem);  // Recursive Call For Array Item
                                }
                            }
                        }
                        else
                        {
                            ObjectPropertiesToXml(node, objValue); // Recursive Call
                        }
                    }

                } // End if property is Read-Write only
            } // End foreach property in object
        }

        // Use Reflection to set values of properties on an object of type T.  Note:
        // We only deserialize properties that are Read-Write
        private object XmlToObjectProperties(XmlNode xmlNode)
        {
            Type runtimeType = GetTypeInformationFromXmlNode(xmlNode);
            object obj = null;
            // The stored type needs a public parameterless constructor, or CreateInstance throws.
            obj = Activator.CreateInstance(runtimeType); ;

            // Get all of the object properties in an object of type T
            PropertyInfo[] pis = obj.GetType().GetProperties(System.Reflection.BindingFlags.Instance | BindingFlags.Public);

            // Iterate through the object properties using reflection
            // and get the corresponding XML node using the same name
            foreach (PropertyInfo pi in pis)
            {
                // See if the property is writable before bothering to search for the XML node
                if (pi.CanWrite)
                {
                    // SelectSingleNode with a bare name matches only direct child elements.
                    XmlNode tempNode = xmlNode.SelectSingleNode(pi.Name);

                    if (tempNode != null)
                    {
                        if (pi.PropertyType.IsArray) // Handle Array Properties
                        {
                            Type elementType = pi.PropertyType.GetElementType();
                            bool isPrimitiveArray = elementType.IsPrimitive ||
                                (elementType == typeof(DateTime)) || (elementType == typeof(System.String));

                            // The element nodes share their parent's name, so a relative select by
                            // that name returns the child items in document order.
                            XmlNodeList nodeItems = tempNode.SelectNodes(tempNode.Name);
                            Array subArray = Array.CreateInstance(pi.PropertyType.GetElementType(), nodeItems.Count);

                            // Iterate through the XML node's items and add each to the object
                            int i = 0;
                            foreach (XmlNode subNode in nodeItems)
                            {
                                object value = null;
                                // Null elements stay null in the array; for value-type elements
                                // that setting gives the default value.
                                if (subNode.InnerXml != "[null]")
                                {
                                    // Enum elements are stored by their member names.
                                    if (elementType.IsEnum)
                                    {
                                        // Convert the value that is stored as a string to an enumeration.
                                        value = Enum.Parse(elementType, subNode.InnerText);
                                    }
                                    else if (isPrimitiveArray==true)
                                    {
                                        if (elementType == typeof(DateTime))
                                        {
                                            value = DateTime.FromOADate(Double.Parse(subNode.InnerText));
                                        }
                                        else
                                        {
                                            value = Convert.ChangeType(subNode.InnerText, pi.PropertyType.GetElementType());
                                        }
                                    }
                                    else
                                    {
                                        value = XmlToObjectProperties(subNode); // Call recursively
                                    }
                                }
                                subArray.SetValue(value, i);
                                i++;
                              }
                            pi.SetValue(obj, subArray, null);
                        }
                        else if (pi.PropertyType.IsPrimitive || (pi.PropertyType == typeof(System.String)) ||
                            (pi.PropertyType == typeof(DateTime)))
                        {
                            // When the node is "[null]" the property is left as the new instance
                            // set it, not set to null.
                            if (tempNode.InnerXml != "[null]")
                            {
                                if (pi.PropertyType == typeof(DateTime))
                                {
                                    // This reverses the ToOADate encoding used when writing, and
                                    // it depends on the current culture matching the one used
                                    // then.
                                    DateTime dt = DateTime.FromOADate(Double.Parse(tempNode.InnerText));
                                    pi.SetValue(obj, dt, null);
                                }
                                else
                                {
                                    object value = Convert.ChangeType(tempNode.InnerText, pi.PropertyType);
                                    pi.SetValue(obj, value, null);
                                }
                            }
                        }
                        else if (pi.PropertyType.IsEnum)  // Handle enumerations
                        {
                            // Convert the value that is stored as a string to an enumeration.
                            object value = Enum.Parse(pi.PropertyType, tempNode.InnerText);
                            pi.SetValue(obj, value, null);
                        }
                        else // Handle other object types
                        {
                            // Nested objects are read recursively, using the type stored in the
                            // child node's own attributes.
                            object value = tempNode.InnerXml != "[null]" ? XmlToObjectProperties(tempNode) : null;
                            pi.SetValue(obj, value, null);
                        }
                    }
                } // End if the property is settable
            }
            return obj;
        }
        #endregion
    }
}
