/*
 * Static hub shared by the version-control dialogs. It finds the form that UI work should be
 * marshalled onto and relays exceptions, output lines and busy/idle notifications from any thread
 * to whatever handlers have subscribed. It also lets the host plug in string transforms and
 * directory lookups through public callback fields. Each kind of notification has its own private
 * delegate field guarded by its own lock object, and that lock is held both while subscribing and
 * while raising, so handlers run synchronously on the raising thread. The two serializer helpers
 * form a pair that maps property names to entry names by changing the case of the first letter.
 */
namespace Quest.VersionControl.Common
{
    using System;
    using System.Web;
    using System.Drawing;
    using System.Reflection;
    using System.Resources;
    using System.Threading;
    using System.Windows.Forms;
    using System.Runtime.Serialization;
    using System.Runtime.ExceptionServices;

    public static class Util
    {
        /// <summary>
        /// Set through MainForm; when it is null, the marshalling helpers search
        /// Application.OpenForms instead.
        /// </summary>
        private static Form mainForm;
        /// <summary>
        /// Each lock guards one delegate field and is held while that delegate runs, so a handler
        /// that subscribes from another thread waits until the current raise has finished.
        /// </summary>
        private static object exceptionLock = new object();
        private static object outputLock = new object();
        private static object busyLock = new object();
        
        /// <summary>
        /// Private multicast backing fields for the custom events below; null means no subscriber,
        /// and each raise method checks for that before calling.
        /// </summary>
        private static ExceptionHandler exception;
        private static OutputHandler output;
        private static EventHandler startedProcessing;
        private static EventHandler endedProcessing;

        public static Form MainForm
        {
            // Falls back to the first entry of Application.OpenForms without checking Created,
            // unlike the Invoke helpers, so the form returned here can differ from the one they
            // marshal onto; returns null when nothing is set and no form is open.
            get 
            {
                if (mainForm != null)
                {
                    return mainForm;
                }
                else if(Application.OpenForms.Count > 0)
                {
                    return Application.OpenForms[0];
                }
                else
                {
                    return null;
                }
            }
            set { mainForm = value; }
        }

        /// <summary>
        /// Formats the string. It uses the same formatting as String.Format.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="str">The string to format</param>
        /// <param name="pars">Parameters used to format the string</param>
        /// <returns>Formatted string</returns>
        public static string GetString(Type type, string str, params object[] pars)
        {
            // Formats only when arguments are given, e.g. ("Get{0}", " - A") gives "Get - A",
            // while a string passed with no arguments is returned unchanged, braces included.
            if (pars != null && pars.Length > 0)
            {
                return String.Format(str, pars);
            }
            return str;
        }

        /// <summary>
        /// Tells whether calls have to be marshalled onto the thread of the main form or of the first created open form.
        /// </summary>
        public static bool InvokeRequired
        {
            get
            {
                // Same search order as BeginInvoke and Invoke: an explicitly set, created main
                // form wins, then the first open form whose handle exists; returning false with no
                // such form tells callers to run on the current thread, which is what Invoke then
                // does.
                if (mainForm != null && mainForm.Created)
                {
                    return mainForm.InvokeRequired;
                }
                foreach (Form o in Application.OpenForms)
                {
                    if (o.Created)
                        return o.InvokeRequired;
                }
                return false;
            }
        }

        /// <summary>
        /// Executes the delegate asynchronously on the thread of the main form or of the first created open form.
        /// When no form is available, the delegate is executed directly and null is returned.
        /// </summary>
        /// <param name="handler">The delegate to execute</param>
        /// <param name="args">Arguments passed to the delegate</param>
        /// <returns>The result of BeginInvoke, or null</returns>
        public static IAsyncResult BeginInvoke(Delegate handler, params object[] args)
        {
            if (mainForm != null && mainForm.Created)
            {
                return mainForm.BeginInvoke(handler, args);
            }
            foreach (Form o in Application.OpenForms)
            {
                if (o.Created)
                    return o.BeginInvoke(handler, args);
            }
            // With no created form the delegate runs synchronously on the calling thread and null
            // is returned, so a caller must check the result before passing it to EndInvoke;
            // exceptions surface wrapped in TargetInvocationException by DynamicInvoke.
            handler.DynamicInvoke(args);
            return null;
        }

        /// <summary>
        /// Executes the delegate on the thread of the main form or of the first created open form.
        /// When no form is available, the delegate is executed directly.
        /// </summary>
        /// <param name="handler">The delegate to execute</param>
        /// <param name="args">Arguments passed to the delegate</param>
        /// <returns>The value returned by the delegate</returns>
        public static object Invoke(Delegate handler, params object[] args)
        {
            if (mainForm != null && mainForm.Created)
            {
                return FormInvoke(mainForm, handler, args);
            }
            foreach (Form o in Application.OpenForms)
            {
                if (o.Created)
                    return FormInvoke(o, handler, args);
            }
            // Without a form the delegate runs on the current thread, and here, unlike FormInvoke,
            // its exceptions arrive wrapped in TargetInvocationException by DynamicInvoke.
            return handler.DynamicInvoke(args);
        }

        /// <summary>
        /// Form.Invoke throwing the delegate's own exception, as on .NET; Mono's wraps it in
        /// TargetInvocationException.
        /// </summary>
        private static object FormInvoke(Form form, Delegate handler, object[] args)
        {
            try
            {
                return form.Invoke(handler, args);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                // Rethrows the delegate's own exception with its original stack trace, so a caller
                // such as GetLatestDialog.ShowDialog sees OperationCanceledException rather than a
                // wrapper; a TargetInvocationException without an inner exception passes the
                // filter by and propagates as is.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        public static void SetHelpTopic(Control control, string helpFile, string helpTopic)
        {
        }

        public delegate void ExceptionHandler(Exception exc);

        /// <summary>
        /// Does nothing when no handler is subscribed; the exception is never rethrown by this
        /// method, so what happens to it is up to the handlers.
        /// </summary>
        public static void HandleException(Exception exc)
        {
            lock (exceptionLock)
            {
                if (exception != null)
                {
                    exception(exc);
                }
            }
        }

        /// <summary>
        /// Custom accessors make subscription take the same lock that HandleException holds while
        /// raising.
        /// </summary>
        public static event Util.ExceptionHandler HandledException
        {
            add
            {
                lock (exceptionLock)
                {
                    exception += value;
                }
            }
            remove
            {
                lock (exceptionLock)
                {
                    exception -= value;
                }
            }
        }

        public delegate void OutputHandler(Image icon, string category, string message);

        public static void SendOutput(Image icon, string category, string message)
        {
            lock (outputLock)
            {
                if (output != null)
                {
                    output(icon, category, message);
                }
            }
        }

        /// <summary>
        /// Same as the overload above but with a null icon, so OutputHandler subscribers must
        /// accept a null Image.
        /// </summary>
        public static void SendOutput(string category, string message)
        {
            lock (outputLock)
            {
                if (output != null)
                {
                    output(null, category, message);
                }
            }
        }

        public static event Util.OutputHandler SentOutput
        {
            add
            {
                lock (outputLock)
                {
                    output += value;
                }
            }
            remove
            {
                lock (outputLock)
                {
                    output -= value;
                }
            }
        }

        /// <summary>
        /// Creates a new thread instance and sets the chosen method as a delegate of that thread.
        /// </summary>
        /// <param name="start"></param>
        /// <returns></returns>
        public static Thread CreateThread(ThreadStart start)
        {
            // The thread name is built from the delegate, e.g. a static void Work() gives "Context
            // = static; Method = Void Work()". The caller's cultures are copied so formatting
            // matches the starting thread, and IsBackground keeps the thread from holding the
            // process open on exit; the thread is returned unstarted.
            return new Thread(start)
            {
                Name = "Context = " + (start.Target != null ? start.Target.ToString() : "static") +
                       "; Method = " + start.Method.ToString(),
                CurrentCulture = Thread.CurrentThread.CurrentCulture,
                CurrentUICulture = Thread.CurrentThread.CurrentUICulture,
                IsBackground = true
            };
        }

        /// <summary>
        /// Creates a new thread instance and sets the chosen method as a delegate of that thread.
        /// </summary>
        /// <param name="start"></param>
        /// <returns></returns>
        public static Thread CreateThread(ParameterizedThreadStart start)
        {
            // Same as the ThreadStart overload; concatenating start.Method calls its ToString,
            // giving the same name format.
            return new Thread(start)
            {
                Name = "Context = " + (start.Target != null ? start.Target.ToString() : "static") +
                       "; Method = " + start.Method,
                CurrentCulture = Thread.CurrentThread.CurrentCulture,
                CurrentUICulture = Thread.CurrentThread.CurrentUICulture,
                IsBackground = true
            };
        }

        public static void StartProcessing()
        {
            // Raised with a null sender and EventArgs.Empty; nothing counts or pairs
            // StartProcessing and EndProcessing calls, so callers must keep them balanced
            // themselves.
            lock (busyLock)
            {
                if (startedProcessing != null)
                {
                    startedProcessing(null, EventArgs.Empty);
                }
            }
        }

        public static void EndProcessing()
        {
            lock (busyLock)
            {
                if (endedProcessing != null)
                {
                    endedProcessing(null, EventArgs.Empty);
                }
            }
        }

        public static event EventHandler StartedProcessing
        {
            add
            {
                lock (busyLock)
                {
                    startedProcessing += value;
                }
            }
            remove
            {
                lock (busyLock)
                {
                    startedProcessing -= value;
                }
            }
        }

        public static event EventHandler EndedProcessing
        {
            add
            {
                lock (busyLock)
                {
                    endedProcessing += value;
                }
            }
            remove
            {
                lock (busyLock)
                {
                    endedProcessing -= value;
                }
            }
        }

        /// <summary>
        /// Reverse of CustomSerializer: each entry name gets its first letter upper-cased to find a
        /// public property, e.g. entry "timeStamp" sets TimeStamp. Entries without a matching
        /// property that can be both read and written are ignored, and an empty entry name makes
        /// Substring throw.
        /// </summary>
        public static void CustomDeserializer(object deserializeObject, SerializationInfo sinfo, StreamingContext context)
        {
            foreach (SerializationEntry se in sinfo)
            {
                string propertyName = se.Name;
                propertyName = propertyName.Substring(0, 1).ToUpper() + propertyName.Substring(1);
                PropertyInfo pi = deserializeObject.GetType().GetProperty(propertyName);
                if (pi != null && pi.CanRead && pi.CanWrite)
                {
                    // The listed primitive types are read through typed getters, which convert the
                    // stored value with the formatter's converter. Any other type, such as
                    // DateTime or an enum, is assigned from the raw entry value, and SetValue
                    // throws if that value does not fit the property type.
                    if (pi.PropertyType == typeof(bool))
                    {
                        pi.SetValue(deserializeObject, sinfo.GetBoolean(se.Name), null);
                    }
                    else if (pi.PropertyType == typeof(decimal))
                    {
                        pi.SetValue(deserializeObject, sinfo.GetDecimal(se.Name), null);
                    }
                    else if (pi.PropertyType == typeof(short))
                    {
                        pi.SetValue(deserializeObject, sinfo.GetInt16(se.Name), null);
                    }
                    else if (pi.PropertyType == typeof(int))
                    {
                        pi.SetValue(deserializeObject, sinfo.GetInt32(se.Name), null);
                    }
                    else if (pi.PropertyType == typeof(long))
                    {
                        pi.SetValue(deserializeObject, sinfo.GetInt64(se.Name), null);
                    }
                    else if (pi.PropertyType == typeof(ushort))
                    {
                        pi.SetValue(deserializeObject, sinfo.GetUInt16(se.Name), null);
                    }
                    else if (pi.PropertyType == typeof(uint))
                    {
                        pi.SetValue(deserializeObject, sinfo.GetUInt32(se.Name), null);
                    }
                    else if (pi.PropertyType == typeof(ulong))
                    {
                        pi.SetValue(deserializeObject, sinfo.GetUInt64(se.Name), null);
                    }
                    else if (pi.PropertyType == typeof(byte))
                    {
                        pi.SetValue(deserializeObject, sinfo.GetByte(se.Name), null);
                    }
                    else if (pi.PropertyType == typeof(double))
                    {
                        pi.SetValue(deserializeObject, sinfo.GetDouble(se.Name), null);
                    }
                    else
                    {
                        object o = se.Value;
                        pi.SetValue(deserializeObject, o, null);
                    }
                }
            }
        }

        public static void CustomSerializer(object serializeObject, SerializationInfo sinfo, StreamingContext context)
        {
            // Writes each public instance property that has both a getter and a setter, with its
            // first letter lower-cased, e.g. Folder becomes "folder". This is the same filter
            // CustomDeserializer applies, so the two round-trip.
            foreach (PropertyInfo pi in serializeObject.GetType().GetProperties())
            {
                if (pi.CanRead && pi.CanWrite)
                {
                    string propertyName = pi.Name;
                    propertyName = propertyName.Substring(0, 1).ToLower() + propertyName.Substring(1);
                    sinfo.AddValue(propertyName, pi.GetValue(serializeObject, null));
                }
            }
        }

        public static string Encrypt(string encrypt)
        {
            // Without a registered callback the string passes through unchanged; Decrypt and
            // ResolveLink follow the same rule.
            if (EncryptionCallback != null)
            {
                return EncryptionCallback(encrypt);
            }
            return encrypt;
        }

        public static string Decrypt(string decrypt)
        {
            if (DecryptionCallback != null)
            {
                return DecryptionCallback(decrypt);
            }
            return decrypt;
        }

        public static string ResolveLink(string linkid)
        {
            if (ResolveLinkCallback != null)
            {
                return ResolveLinkCallback(linkid);
            }
            return linkid;
        }

        public delegate string ProcessStringHandler(string data);

        /// <summary>
        /// Public fields set by the host and read without locking; null selects the pass-through
        /// behaviour above.
        /// </summary>
        public static ProcessStringHandler EncryptionCallback;
        public static ProcessStringHandler DecryptionCallback;
        public static ProcessStringHandler ResolveLinkCallback;

        public static string ApplicationDirectory
        {
            get
            {
                // Returns null rather than a default path when the host has registered no
                // callback; ApplicationDataDirectory behaves the same way.
                if (ApplicationDirectoryCallback != null)
                {
                    return ApplicationDirectoryCallback();
                }
                return null;
            }
        }

        public static string ApplicationDataDirectory
        {
            get
            {
                if (ApplicationDataDirectoryCallback != null)
                {
                    return ApplicationDataDirectoryCallback();
                }
                return null;
            }
        }

        public delegate string ApplicationDirectoryHandler();

        public static ApplicationDirectoryHandler ApplicationDirectoryCallback;
        public static ApplicationDirectoryHandler ApplicationDataDirectoryCallback;
    }
}
