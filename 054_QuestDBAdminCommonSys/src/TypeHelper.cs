/*
 * Reflection helpers that find types by name and read or change members of objects known only at
 * run time. GetType searches the calling assembly, then the entry assembly, then the assemblies
 * loaded in the current domain through GetTypeFromDomain. The name-based GetStaticFieldIfCan
 * builds on GetType. The IfCan methods return a status code or null when the object or member is
 * missing, but errors raised while setting, reading or invoking still propagate.
 */
using System;
using System.Reflection;

namespace Quest.DBAdmin.Common.Sys
{
    /// <summary>
    ///   Summary description for TypeHelper.
    /// </summary>
    public class TypeHelper
    {
        /// <summary>
        /// Byte sizes of the primitive types, matching what sizeof gives for them in C#.
        /// </summary>
        public struct TypeSizeof
        {
            public static int ByteSize = 1;
            public static int SByteSize = 1;

            public static int Int16Size = 2;
            public static int UInt16Size = 2;
            public static int CharSize = 2;

            public static int Int32Size = 4;
            public static int UInt32Size = 4;
            public static int SingleSize = 4;

            public static int Int64Size = 8;
            public static int UInt64Size = 8;
            public static int DoubleSize = 8;

            public static int DecimalSize = 16;
        }

        /// <summary>
        /// A single shared instance, so callers can test for it by reference.
        /// </summary>
        public static readonly object EmptyObject = new EmptyObjectClass();

        /// <summary>
        /// Needs the exact full type name and returns null if no assembly has it; e.g.
        /// "System.String" is found in the last step when neither assembly defines it.
        /// </summary>
        public static Type GetType(String sTypeName)
        {
            Type type = Assembly.GetCallingAssembly().GetType(sTypeName);

            if (type != null)
                return type;

            Assembly asmblEntry = Assembly.GetEntryAssembly();

            if (asmblEntry != null)
            {
                type = asmblEntry.GetType(sTypeName);

                if (type != null)
                    return type;
            }

            return GetTypeFromDomain(sTypeName, null);
        }

        /// <summary>
        /// A null appdomain means the current one. Returns the first match in the order
        /// GetAssemblies lists them, or null.
        /// </summary>
        public static Type GetTypeFromDomain(String sTypeName, AppDomain appdomain)
        {
            if (appdomain == null)
                appdomain = AppDomain.CurrentDomain;

            Assembly[] asmblyArray = appdomain.GetAssemblies();
            Type type = null;

            foreach (Assembly asmbly in asmblyArray)
            {
                type = asmbly.GetType(sTypeName);

                if (type != null)
                    return type;
            }

            return type;
        }

        /// <summary>
        /// Returns 1 when the property is set, 0 when the object or value is null or there is no
        /// public property of that name, and -1 when it has no setter. A value of the wrong type
        /// makes SetValue throw.
        /// </summary>
        public static int SetPropertyIfCan(object oObject, String sPropertyName, object oValue)
        {
            if (oObject == null || oValue == null)
                return 0;

            Type type = oObject.GetType();

            if (type == null)
                return 0;

            PropertyInfo propinfo = type.GetProperty(sPropertyName);

            if (propinfo == null)
                return 0;

            if (propinfo.CanWrite == false)
                return -1;

            propinfo.SetValue(oObject, oValue, null);

            return 1;
        }

        /// <summary>
        /// Returns null both for a missing property and for a property whose value is null.
        /// </summary>
        public static object GetPropertyIfCan(object oObject, String sPropertyName)
        {
            if (oObject == null)
                return null;

            Type type = oObject.GetType();

            if (type == null)
                return null;

            PropertyInfo propinfo = type.GetProperty(sPropertyName);

            if (propinfo == null)
                return null;

            return propinfo.GetValue(oObject, null);
        }

        /// <summary>
        /// Reads a public field with a null target, which works for static fields.
        /// </summary>
        public static object GetStaticFieldIfCan(Type type, String sFieldName)
        {
            if (type == null)
                return null;

            FieldInfo fieldinfo = type.GetField(sFieldName);

            if (fieldinfo == null)
                return null;

            return fieldinfo.GetValue(null);
        }

        public static object GetStaticFieldIfCan(String sTypeName, String sFieldName)
        {
            Type type = GetType(sTypeName);

            if (type == null)
                return null;

            return GetStaticFieldIfCan(type, sFieldName);
        }

        /// <summary>
        /// Returns null for a null object but a boxed 0 when no public method has that name, so 0
        /// can also be the method's own result. An overloaded name makes GetMethod throw
        /// AmbiguousMatchException.
        /// </summary>
        public static object InvokeMethodIfCan(object oObject, String sMethodName, object[] aoParameters)
        {
            if (oObject == null)
                return null;

            Type type = oObject.GetType();

            if (type == null)
                return 0;

            MethodInfo mthdinfo = type.GetMethod(sMethodName);

            if (mthdinfo == null)
                return 0;

            return mthdinfo.Invoke(oObject, aoParameters);
        }

        /// <summary>
        /// Picks the overload whose parameter types exactly match atypeParameters.
        /// </summary>
        public static object InvokeMethodIfCan(
            object oObject,
            String sMethodName,
            object[] aoParameters,
            Type[] atypeParameters)
        {
            if (oObject == null)
                return null;

            Type type = oObject.GetType();

            if (type == null)
                return 0;

            MethodInfo mthdinfo = type.GetMethod(sMethodName, atypeParameters);

            if (mthdinfo == null)
                return 0;

            return mthdinfo.Invoke(oObject, aoParameters);
        }

        /// <summary>
        /// Returns 1 after subscribing and 0 when the object or public event is missing. A delegate
        /// of the wrong type makes AddEventHandler throw.
        /// </summary>
        public static int AddEventHandlerIfCan(object oObject, String sEventName, Delegate delegatehandler)
        {
            if (oObject == null)
                return 0;

            Type type = oObject.GetType();

            if (type == null)
                return 0;

            EventInfo evntinfo = type.GetEvent(sEventName);

            if (evntinfo == null)
                return 0;

            evntinfo.AddEventHandler(oObject, delegatehandler);

            return 1;
        }
    }
}
