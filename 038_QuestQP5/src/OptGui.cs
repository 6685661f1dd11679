/*
 * Wraps a native options GUI handle, created against a parent window, and exposes its settings as
 * strings and INI files. Every operation goes through Module1.QP5Proc16 with an operation code,
 * the stored m_optgui handle and up to two more arguments. String results come back as pointers to
 * UTF-16 text, where -1 means no text and is turned into an empty string. String inputs are copied
 * to unmanaged memory only for the length of one call. The handle is released with code 5041 by
 * Dispose or by the finalizer, and the field is then nulled so the other path skips the release.
 */
using System;
using System.Runtime.InteropServices;

namespace Quest.QP5
{
    public class OptGui : IDisposable
    {

        /// <summary>
        /// Native handle returned by the constructor; it is null after release, and each release
        /// path tests it first so the 5041 call is not repeated.
        /// </summary>
        private unsafe QP5S_OPTGUI* m_optgui;

        ~OptGui()
        {
            Dispose(false);
        }

        /// <summary>
        /// Finalizer path: copies the handle to a local, releases it with code 5041 and clears the
        /// field, so a later Dispose finds null and does nothing.
        /// </summary>
        private unsafe void ReleaseOnFinalize()
        {
            QP5S_OPTGUI* local_m_optgui = m_optgui;
            if (local_m_optgui != null)
            {
                Module1.QP5Proc16(5041, local_m_optgui, 0, 0);
                m_optgui = null;
            }
        }


        /** \brief Constructor
        *
        * \param language desired language style
        * \param window_handle parent window handle
        * \param extensions enabled extensions (can be ORed)
        */
        public unsafe OptGui(Language language, IntPtr window_handle, OptGuiExtension extensions)
        {
            // The language and the extension flags are added together into the single int
            // argument, and the window handle is narrowed with ToInt32. The int result is cast
            // straight to the handle, so a zero result leaves m_optgui null and both release paths
            // then skip it.
            m_optgui = (QP5S_OPTGUI*)Module1.QP5Proc16(5040, 0, window_handle.ToInt32(), (int)language + (int)extensions);
        }

        public unsafe OptGui(Language language, IntPtr window_handle)
        {
            // Same creation call as the other constructor, with only the language in the third
            // argument.
            m_optgui = (QP5S_OPTGUI*)Module1.QP5Proc16(5040, 0, window_handle.ToInt32(), (int)language);
        }

        private unsafe void ReleaseOnDispose()
        {
            QP5S_OPTGUI* local_m_optgui = m_optgui;
            if (local_m_optgui != null)
            {
                Module1.QP5Proc16(5041, local_m_optgui, 0, 0);
                m_optgui = null;
            }
        }

        /** \brief Data get/set
        *
        * \param data xml option file
        */

        public unsafe string Data
        {

            get
            {
                unsafe
                {
                    ushort* retval_as_string;
                    String r_retval;
                    // Code 5073 reads the option XML. A returned pointer of -1 becomes an empty
                    // string; otherwise the UTF-16 text is copied into a managed string up to its
                    // terminating null.
                    retval_as_string = (ushort*)Module1.QP5Proc16(5073, m_optgui, 0, 0);
                    if (retval_as_string == ((ushort*)(-1)))
                        r_retval = "";
                    else
                    {
                        IntPtr a_string = new IntPtr(retval_as_string);
                        r_retval = Marshal.PtrToStringUni(a_string);
                    }
                    return r_retval;
                }
            }
            set
            {
                unsafe
                {
                    ushort* val;
                    IntPtr valPtr;

                    // value is copied into an unmanaged UTF-16 buffer that is freed as soon as the
                    // 5072 call returns, so it is valid only during that call. Reading and writing
                    // Data use different codes, 5073 and 5072.
                    valPtr = Marshal.StringToHGlobalUni(value);
                    val = (ushort*)valPtr.ToPointer();

                    Module1.QP5Proc16(5072,
                                        m_optgui, val, 0);

                    Marshal.FreeHGlobal(valPtr);

                }
            }
        }

        /** \brief Resize gui to its parent window
        */
        public unsafe void Resize()
        {

            // Only the handle is passed, so the new size is worked out on the native side.
            Module1.QP5Proc16(5047, m_optgui, 0, 0);
            return;
        }

        /** \brief Returns True on settting change
        *
        */
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsModified()
        {
            int retval;
            // Any nonzero result counts as modified, not just 1.
            retval = Module1.QP5Proc16(5074, m_optgui, 0, 0);
            return (retval != 0);
        }

        /** \brief Resets "modified" flag
        */
        public unsafe void ResetModified()
        {
            // Takes no arguments besides the handle and returns nothing.
            Module1.QP5Proc16(5075, m_optgui, 0, 0);
        }

        /** \brief Setups gui page to system defauls
         */
        public unsafe void SetPageDefaults()
        {
            // Like Resize, only the handle is passed and the result is ignored.
            Module1.QP5Proc16(5077, m_optgui, 0, 0);
        }

        /** \brief ExampleSettings get/set
        *
        * \param data display setting file data
        */
        public unsafe string ExampleSettings
        {
            get
            {
                unsafe
                {
                    ushort* retval_as_string;
                    String r_retval;
                    // Same -1-to-empty-string rule as Data, with code 5070 for reading; the setter
                    // writes with 5071.
                    retval_as_string = (ushort*)Module1.QP5Proc16(5070, m_optgui, 0, 0);
                    if (retval_as_string == ((ushort*)(-1)))
                        r_retval = "";
                    else
                    {
                        IntPtr a_string = new IntPtr(retval_as_string);
                        r_retval = Marshal.PtrToStringUni(a_string);
                    }
                    return r_retval;
                }
            }
            set
            {
                unsafe
                {
                    ushort* val;
                    IntPtr valPtr;

                    // The copy lives only for the 5071 call and is freed right after it.
                    valPtr = Marshal.StringToHGlobalUni(value);
                    val = (ushort*)valPtr.ToPointer();

                    Module1.QP5Proc16(5071,
                                        m_optgui, val, 0);

                    Marshal.FreeHGlobal(valPtr);
                }
            }
        }

        /** \brief ControlSettings get/set
        *
        * \param data control setting file data
        */

        public unsafe string ControlSettings
        {
            get
            {
                unsafe
                {
                    ushort* retval_as_string;
                    String r_retval;
                    // Reads with code 5078 and writes with 5079, using the same string handling as
                    // Data and ExampleSettings.
                    retval_as_string = (ushort*)Module1.QP5Proc16(5078, m_optgui, 0, 0);
                    if (retval_as_string == ((ushort*)(-1)))
                        r_retval = "";
                    else
                    {
                        IntPtr a_string = new IntPtr(retval_as_string);
                        r_retval = Marshal.PtrToStringUni(a_string);
                    }
                    return r_retval;
                }
            }
            set
            {
                unsafe
                {
                    ushort* val;
                    IntPtr valPtr;

                    valPtr = Marshal.StringToHGlobalUni(value);
                    val = (ushort*)valPtr.ToPointer();

                    Module1.QP5Proc16(5079,
                                        m_optgui, val, 0);

                    Marshal.FreeHGlobal(valPtr);
                }
            }
        }

        public static unsafe String Version
        {
            get
            {
                ushort* retval_as_string;
                String r_retval;
                // Static: 0 is passed where the other calls pass a handle, so the version can be
                // read without creating an OptGui.
                retval_as_string = (ushort*)Module1.QP5Proc16(5082, 0, 0, 0);
                if (retval_as_string == ((ushort*)(-1)))
                    r_retval = "";
                else
                {
                    IntPtr a_string = new IntPtr(retval_as_string);
                    r_retval = Marshal.PtrToStringUni(a_string);
                }
                return r_retval;
            }
        }

        /**  \brief LoadOptionsFromInifile
     *
     * \param INI_path user ini file
     * \return true on success, otherwise false. */
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool LoadOptionsFromInifile(System.String INI_path)
        {
            ushort* l_INI_path;
            IntPtr junk_l_INI_path;
            QP5S_OPTGUI* retval = m_optgui;
            // The path is copied to unmanaged memory for the 5083 call only. Any nonzero result is
            // reported as true and zero as false.
            junk_l_INI_path = Marshal.StringToHGlobalUni(INI_path);
            l_INI_path = (ushort*)junk_l_INI_path.ToPointer();
            int tmpLong = Module1.QP5Proc16(5083, retval, l_INI_path, 0);
            Marshal.FreeHGlobal(junk_l_INI_path);
            bool m_returnVal;
            if (tmpLong != 0)
                m_returnVal = true;
            else
                m_returnVal = false;
            return m_returnVal;
        }

        /** StoreQP5OptionsIntoInifile
     *
     * \param INI_path user ini file
     * \return true on success, otherwise false.
     */
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool StoreQP5OptionsIntoInifile(System.String INI_path)
        {
            ushort* l_INI_path;
            IntPtr junk_l_INI_path;
            QP5S_OPTGUI* retval = m_optgui;
            junk_l_INI_path = Marshal.StringToHGlobalUni(INI_path);
            l_INI_path = (ushort*)junk_l_INI_path.ToPointer();
            // Same steps as LoadOptionsFromInifile, but with code 5085.
            int tmpLong = Module1.QP5Proc16(5085, retval, l_INI_path, 0);
            Marshal.FreeHGlobal(junk_l_INI_path);
            bool m_returnVal;
            if (tmpLong != 0)
                m_returnVal = true;
            else
                m_returnVal = false;
            return m_returnVal;
        }

        /** StoreNonQP5OptionsIntoInifile
     *
     * \param INI_path user ini file
     * \return true on success, otherwise false.
     */
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool StoreNonQP5OptionsIntoInifile(System.String INI_path)
        {
            ushort* l_INI_path;
            IntPtr junk_l_INI_path;
            QP5S_OPTGUI* retval = m_optgui;
            junk_l_INI_path = Marshal.StringToHGlobalUni(INI_path);
            l_INI_path = (ushort*)junk_l_INI_path.ToPointer();
            // Differs from StoreQP5OptionsIntoInifile only in the code, 5084 instead of 5085.
            int tmpLong = Module1.QP5Proc16(5084, retval, l_INI_path, 0);
            Marshal.FreeHGlobal(junk_l_INI_path);
            bool m_returnVal;
            if (tmpLong != 0)
                m_returnVal = true;
            else
                m_returnVal = false;
            return m_returnVal;
        }

        /// <summary>
        /// disposing is true when called from Dispose(): the handle is released with 5041 and
        /// nulled, so a second Dispose skips the release. false is the finalizer path, which hands
        /// off to ReleaseOnFinalize; the finally makes GC.SuppressFinalize run even if the release
        /// throws.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // Free managed resources & call Dispose on
                //   member variables ...
                unsafe
                {
                    if (m_optgui != null)

                    {
                        Module1.QP5Proc16(5041, m_optgui, 0, 0);
                        m_optgui = null;
                    }


                }
            }
            else
            {
                try
                {
                    ReleaseOnFinalize();
                }
                finally
                {
                    GC.SuppressFinalize(this);
                }
            }
        }

        public void Dispose()
        {
            // Dispose of the managed and unmanaged resources. 
            Dispose(true);

            // Tell the Garbage Collector that Finalize does not have to 
            // be called.
            GC.SuppressFinalize(this);
        }
    }
}
