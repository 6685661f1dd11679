/*
 * Finds types by name and reads, writes, invokes or subscribes to members by name through
 * reflection. It returns plain values instead of throwing when an object, a type or a member is
 * missing. GetType searches the calling assembly, then the entry assembly, then every assembly
 * loaded in the domain, and GetStaticFieldIfCan by name builds on it. The class also holds
 * EmptyObject and a table of primitive sizes.
 */
using System;
using System.Reflection;


namespace Quest.Compare.General.SysInterfaces
{
    public class TypeHelper
    {
        public static readonly object EmptyObject = new EmptyObjectClass();

        /// <summary>
        /// Byte sizes of primitive types, matching what sizeof gives. The fields are static but not
        /// readonly.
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
        /// When reached through GetStaticFieldIfCan(string, string), the calling assembly is this
        /// one. GetEntryAssembly can return null, hence the check.
        /// </summary>
        public static Type GetType(string sTypeName)
        {
            Type type = Assembly.GetCallingAssembly().GetType(sTypeName);

            if (type != null)
                return type;

            Assembly assemblyEntry = Assembly.GetEntryAssembly();
            if (assemblyEntry != null)
            {
                type = assemblyEntry.GetType(sTypeName);
                if (type != null)
                    return type;
            }

            return TypeHelper.GetTypeFromDomain(sTypeName, null);
        }

        /// <summary>
        /// A null domain means the current one. The first assembly that holds the type wins, and
        /// null is returned if none does.
        /// </summary>
        public static Type GetTypeFromDomain(string sTypeName, AppDomain appdomain)
        {
            if (appdomain == null)
                appdomain = AppDomain.CurrentDomain;

            // get the assemblies known to the application domain
            Assembly[] assemblies = appdomain.GetAssemblies();

            Type type = null;

            foreach (Assembly assembly in assemblies)
            {
                type = assembly.GetType(sTypeName);
                if (type != null)
                    return type;
            }

            return type;
        }

        /// <summary>
        /// Returns 0 when the object or value is null or no public property has that name, -1 when
        /// the property has no setter, and 1 after setting it. A value of the wrong type makes
        /// SetValue throw ArgumentException.
        /// </summary>
        public static int SetPropertyIfCan(object oObject, string sPropertyName, object oValue)
        {
            if (oObject == null || oValue == null)
                return 0;

            Type objectType = oObject.GetType();
            if (objectType == null)
                return 0;

            PropertyInfo propertyinfo = objectType.GetProperty(sPropertyName);
            if (propertyinfo == null)
                return 0;

            if (!propertyinfo.CanWrite)
                return -1;

            propertyinfo.SetValue(oObject, oValue, null);

            return 1;
        }

        /// <summary>
        /// Returns null for a null object or a missing property, so a null result may also be the
        /// property's own value.
        /// </summary>
        public static object GetPropertyIfCan(object oObject, string sPropertyName)
        {
            if (oObject == null)
                return null;

            Type objectType = oObject.GetType();
            if (objectType == null)
                return null;

            PropertyInfo propertyinfo = objectType.GetProperty(sPropertyName);
            if (propertyinfo == null)
                return null;

            return propertyinfo.GetValue(oObject, null);
        }

        /// <summary>
        /// GetField also finds public instance fields, and GetValue(null) on one of them throws
        /// TargetException.
        /// </summary>
        public static object GetStaticFieldIfCan(Type type, string sFieldName)
        {
            if (type == null)
                return null;

            FieldInfo fieldinfo = type.GetField(sFieldName);
            if (fieldinfo == null)
                return null;

            return fieldinfo.GetValue(null);
        }

        public static object GetStaticFieldIfCan(string sTypeName, string sFieldName)
        {
            Type type = TypeHelper.GetType(sTypeName);

            if (type == null)
                return null;

            return TypeHelper.GetStaticFieldIfCan(type, sFieldName);
        }

        /// <summary>
        /// Returns null for a null object, a boxed 0 when no public method has that name, and
        /// otherwise the method's result, which is null for void methods. GetMethod(string) throws
        /// AmbiguousMatchException when the name is overloaded.
        /// </summary>
        public static object InvokeMethodIfCan (object oObject, string sMethodName, object[] aoParameters)
        {
            if (oObject == null)
                return null;

            Type objectType = oObject.GetType();
            if (objectType == null)
                return 0;

            MethodInfo methodinfo = objectType.GetMethod(sMethodName);
            if (methodinfo == null)
                return 0;

            return methodinfo.Invoke(oObject, aoParameters);
        }

        /// <summary>
        /// Picks the overload by atypeParameters, so overloaded names work here. A missing method
        /// gives a boxed 0, as above.
        /// </summary>
        public static object InvokeMethodIfCan(object oObject, string sMethodName, object[] aoParameters, Type[] atypeParameters)
        {
            if (oObject == null)
                return null;

            Type objectType = oObject.GetType();
            if (objectType == null)
                return 0;

            MethodInfo methodinfo = objectType.GetMethod(sMethodName, atypeParameters);
            if (methodinfo == null)
                return 0;

            return methodinfo.Invoke(oObject, aoParameters);
        }

        /// <summary>
        /// Returns 0 when the object is null or has no public event of that name, and 1 after
        /// subscribing. The delegate must match the event's handler type, or AddEventHandler
        /// throws.
        /// </summary>
        public static int AddEventHandlerIfCan(object oObject, string sEventName, Delegate delegatehandler)
        {
            if(oObject == null)
                return 0;

            Type objectType = oObject.GetType();
            if (objectType == null)
                return 0;

            EventInfo eventinfo = objectType.GetEvent(sEventName);
            if (eventinfo == null)
                return 0;

            eventinfo.AddEventHandler(oObject, delegatehandler);

            return 1;
        }
    }
}
