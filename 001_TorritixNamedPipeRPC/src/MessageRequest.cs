/*
 * Describes one call: the delegate's target, or for a static method its type, plus the method
 * name, arguments and a numeric id. Custom serialization encodes the target and each argument
 * separately with full assembly names and records the file paths of non-GAC assemblies, so the
 * helper can load them and bind types from them. On the helper, Invoke finds the method by name
 * through reflection, and a failure while deserializing is kept and returned as an error response.
 * On the client the same object serves as the IAsyncResult of BeginInvoke, completed when
 * AssignResponse stores the response.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Serialization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;

namespace Torritix.NamedPipeRPC
{
    [Serializable()]
    class MessageRequest : ISerializable, IAsyncResult
    {
        /// <summary>
        /// Incremented for each request created in this process, so ids start at 1.
        /// </summary>
        private static int messageIDSeed = 0;
        private int messageID;
        private object instance;
        private object[] parameters;
        private string methodName;
        /// <summary>
        /// Set when the deserialization constructor fails, so the failure travels back as the
        /// response instead of stopping the server's read loop.
        /// </summary>
        private Exception deserializationException;

        private MessageResponse response;
        private AutoResetEvent waitHandle;

        internal int MessageId
        {
            get { return messageID; }
        }

        internal object Instance
        {
            get { return instance; }
        }

        internal object[] Parameters
        {
            get { return parameters; }
        }

        internal string MethodName
        {
            get { return methodName; }
        }

        /// <summary>
        /// A Type in instance marks a static call, invoked with a null target. GetMethod matches by
        /// name only, so a name shared by several methods of that binding kind makes it throw
        /// AmbiguousMatchException.
        /// </summary>
        internal MessageResponse Invoke()
        {
            if (deserializationException != null)
            {
                return new MessageResponse(this, deserializationException);
            }

            Type type = instance as Type;
            object invokeInstance = instance;
            BindingFlags flags = BindingFlags.Static;

            if (type == null)
            {
                type = instance.GetType();
                flags = BindingFlags.Instance;
            }
            else
            {
                invokeInstance = null;
            }

            MethodInfo method = type.GetMethod(methodName, flags | BindingFlags.Public | BindingFlags.NonPublic);
            object response = method.Invoke(invokeInstance, parameters);
            // The object overload is chosen, so a method that returns an Exception still lands in
            // Response rather than Exception.
            return new MessageResponse(this, response);
        }

        public MessageRequest(Delegate method, object[] parameters)
        {
            this.messageID = ++messageIDSeed;

            this.methodName = method.Method.Name;
            this.instance = method.Target;
            if (instance == null)
            {
                // A static method has no target, so its type stands in and Invoke recognises it by
                // the Type check.
                instance = method.Method.ReflectedType;
            }

            this.parameters = parameters;
        }

        /// <summary>
        /// Loads every hinted assembly first, then decodes the target and parameters against them;
        /// a hint whose AssemblyName carries a key pair is loaded by name, any other from its file
        /// path. Field names must match those written in GetObjectData.
        /// </summary>
        public MessageRequest(SerializationInfo info, StreamingContext context)
        {
            this.messageID = info.GetInt32("messageID");
            this.methodName = info.GetString("methodName");
            try
            {
                List<Assembly> assemblies = new List<Assembly>();
                foreach (string hint in (string[])info.GetValue("assemblyHints", typeof(string[])))
                {
                    AssemblyName name = AssemblyName.GetAssemblyName(hint);
                    if (name.KeyPair == null)
                    {
                        assemblies.Add(Assembly.LoadFrom(hint));
                    }
                    else
                    {
                        assemblies.Add(Assembly.Load(name));
                    }
                }

                // Relies on a MessagePumpServer already existing in this process, since Log is
                // otherwise null.
                MessagePumpServer.Log.WriteLog("Constructing instance");
                this.instance = DecodeObject((byte[])info.GetValue("instance", typeof(byte[])), assemblies);

                List<object> parameters = new List<object>();
                MessagePumpServer.Log.WriteLog("Constructing parameters");
                foreach (byte[] paramBytes in (byte[][])info.GetValue("parameters", typeof(byte[][])))
                {
                    parameters.Add(DecodeObject(paramBytes, assemblies));
                }
                this.parameters = parameters.ToArray();
            }
            catch (Exception e)
            {
                MessagePumpServer.Log.WriteLog("Deserialization Exception");
                Exception inner = e;
                do
                {
                    MessagePumpServer.Log.WriteLog("{0}: {1}", inner.GetType().Name, inner.Message);
                    MessagePumpServer.Log.WriteLog(inner.StackTrace);
                    inner = inner.InnerException;
                }
                while (inner != null);

                this.deserializationException = e;
            }
        }

        /// <summary>
        /// Binds types only from the hinted assemblies, comparing full names; for any other
        /// assembly it returns null, which leaves BinaryFormatter to its default resolution.
        /// </summary>
        internal class MessageRequestBinder : SerializationBinder
        {
            private List<Assembly> assemblies;

            public MessageRequestBinder(List<Assembly> assemblies)
            {
                this.assemblies = assemblies;
            }

            public override Type BindToType(string assemblyName, string typeName)
            {
                foreach (Assembly assembly in assemblies)
                {
                    if (assemblyName == assembly.FullName)
                    {
                        return assembly.GetType(typeName);
                    }
                }
                return null;
            }
        }

        private object DecodeObject(byte[] bytes, List<Assembly> assemblies)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new MessageRequestBinder(assemblies);

            // Covers assembly loads triggered during deserialization; removed in finally so
            // handlers do not pile up across calls.
            ResolveEventHandler resolver = delegate(object sender, ResolveEventArgs args)
            {
                foreach (Assembly assembly in assemblies)
                {
                    if (args.Name == assembly.FullName)
                    {
                        return assembly;
                    }
                }
                return null;
            };

            AppDomain.CurrentDomain.AssemblyResolve += resolver;

            try
            {
                return formatter.Deserialize(new MemoryStream(bytes));
            }
            finally
            {
                AppDomain.CurrentDomain.AssemblyResolve -= resolver;
            }
        }

        /// <summary>
        /// Writes messageID, the encoded target, a byte[] per parameter, the assembly hints and the
        /// method name; null parameters go out as an empty array, so the helper invokes with no
        /// arguments.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            List<string> assemblyLocationHints = new List<string>();

            info.AddValue("messageID", messageID);
            info.AddValue("instance", EncodeObject(instance, assemblyLocationHints));
            List<byte[]> paramList = new List<byte[]>();
            if (parameters != null)
            {
                foreach (object param in parameters)
                {
                    paramList.Add(EncodeObject(param, assemblyLocationHints));
                }
            }
            info.AddValue("parameters", paramList.ToArray());
            info.AddValue("assemblyHints", assemblyLocationHints.ToArray());
            info.AddValue("methodName", methodName);
        }

        private byte[] EncodeObject(object obj, List<string> hints)
        {
            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream ms = new MemoryStream();
            // Full assembly names match the Assembly.FullName comparisons made by the binder and
            // resolver on the helper.
            bf.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Full;
            bf.Serialize(ms, obj);

            // For a static call the object is a Type, so the hint is that type's own assembly
            // rather than the one defining Type.
            Type type = obj as Type;
            if (type == null)
            {
                type = obj.GetType();
            }

            // GAC assemblies load by name on either side, so only other assemblies need a file
            // path.
            if (!type.Assembly.GlobalAssemblyCache)
            {
                string hint = type.Assembly.Location;
                if (!hints.Contains(hint))
                {
                    hints.Add(hint);
                }
            }

            return ms.ToArray();
        }

        /// <summary>
        /// Locked like IsCompleted and AsyncWaitHandle, so a handle created concurrently either
        /// sees the response or is set here.
        /// </summary>
        internal void AssignResponse(MessageResponse messageResponse)
        {
            lock (this)
            {
                this.response = messageResponse;
                if (waitHandle != null)
                {
                    waitHandle.Set();
                }
            }
        }

        bool IAsyncResult.IsCompleted
        {
            get
            {
                lock (this)
                {
                    return response != null;
                }
            }
        }

        WaitHandle IAsyncResult.AsyncWaitHandle
        {
            get 
            {
                lock(this)
                {
                    if(waitHandle == null)
                    {
                        // Created already signalled if the response is in; being an
                        // AutoResetEvent, it releases one wait and then resets.
                        waitHandle = new AutoResetEvent(response != null);
                    }
                    return waitHandle;
                }
            }
        }

        object IAsyncResult.AsyncState
        {
            // Returns null while pending; once completed it returns the result or rethrows the
            // remote exception.
            get 
            {
                if(response != null)
                {
                    if(response.Exception != null)
                    {
                        throw response.Exception;
                    }
                    return response.Response;
                }
                else
                {
                    return null;
                }
            }
        }

        bool IAsyncResult.CompletedSynchronously
        {
            get { return false; }
        }
    }
}
