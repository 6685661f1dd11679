using System;
using System.Runtime.InteropServices;

namespace Quest.QP5
{
    /// <summary>
    /// Wraps a native formatter handle that it receives from the caller. No shown path releases
    /// that handle, so the native side keeps ownership and must outlive this object.
    /// </summary>
    public class Formatter : IDisposable
    {

        /// <summary>
        /// Native handle passed to every QP5Proc16 call. Nothing here checks it for null.
        /// </summary>
        private unsafe QP5S_FORMATTER* m_formatter;

        internal unsafe Formatter(QP5S_FORMATTER* formatter) {
            m_formatter = formatter;
        }
        private Formatter() { }

        /// <summary>
        /// The finalizer reaches Dispose(false), which only suppresses finalization. The native
        /// handle is never freed from here.
        /// </summary>
        ~Formatter() {
            Dispose(false);
        }

        private void ReleaseOnFinalize() {
        }

        private void ReleaseOnDispose() {
        }

        /** \brief : returns QP5S_FORMATTER handle */
        public unsafe QP5S_FORMATTER* Handle
        {
            get
            {
                return m_formatter;
            }
        }

        /** \brief Loads options from XML.
        *
        * \param xmldata XML data
        * \return true on success, otherwise false.
        * \see AddOrReplaceXmlOptions
        */
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool LoadXmlOptions(System.String xmldata)
        {
            ushort* l_xmldata;
            IntPtr junk_l_xmldata;
            // The formatter handle is passed as the target of the native call, not as a return
            // value.
            QP5S_FORMATTER* retval = m_formatter;
            // The string is copied to unmanaged UTF-16 memory and stays valid only until
            // FreeHGlobal below. The native call must not keep the pointer.
            junk_l_xmldata = Marshal.StringToHGlobalUni(xmldata);
            l_xmldata = (ushort*)junk_l_xmldata.ToPointer();
            // The last argument is 0 here and 1 in AddOrReplaceXmlOptions. That flag is the only
            // difference between loading and adding or replacing.
            int tmpLong =  Module1.QP5Proc16(5055, retval, l_xmldata, 0);
            // The buffer is freed before the result is checked. If QP5Proc16 throws, this line is
            // skipped and the buffer leaks.
            Marshal.FreeHGlobal(junk_l_xmldata);
            bool m_returnVal;
            // Any non-zero native result counts as success, and zero counts as failure.
            if (tmpLong != 0)
                m_returnVal = true;
            else
                m_returnVal = false;
            return m_returnVal;
        }

        /**
         * 
         * \brief Inserts options from XML.
         *
         * \param xmldata XML data
         * \return true on success, otherwise false.
         * \see LoadXmlOptions
         */
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool AddOrReplaceXmlOptions(System.String xmldata)
        {
            ushort* l_xmldata;
            IntPtr junk_l_xmldata;
            QP5S_FORMATTER* retval = m_formatter;
            junk_l_xmldata = Marshal.StringToHGlobalUni(xmldata);
            l_xmldata = (ushort*)junk_l_xmldata.ToPointer();
            // Same code as LoadXmlOptions, with the mode flag set to 1.
            int tmpLong = Module1.QP5Proc16(5055, retval, l_xmldata, 1);
            Marshal.FreeHGlobal(junk_l_xmldata);
            bool m_returnVal;
            if (tmpLong != 0)
                m_returnVal = true;
            else
                m_returnVal = false;
            return m_returnVal;
        }

        /**
         * \brief Loads options from Inifile.
         *
         * \param INI_path path of Inifile
         * \return true on success, otherwise false.
         * \see AddOrReplaceOptionsFromInifile
         */
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool LoadOptionsFromInifile(System.String INI_path)
        {
            ushort* l_INI_path;
            IntPtr junk_l_INI_path;
            QP5S_FORMATTER* retval = m_formatter;
            junk_l_INI_path = Marshal.StringToHGlobalUni(INI_path);
            l_INI_path = (ushort*)junk_l_INI_path.ToPointer();
            // The INI path is marshalled as UTF-16. The last argument 0 selects load, and
            // AddOrReplaceOptionsFromInifile passes 1.
            int tmpLong = Module1.QP5Proc16(5052, retval, l_INI_path, 0);
            Marshal.FreeHGlobal(junk_l_INI_path);
            bool m_returnVal;
            if (tmpLong != 0)
                m_returnVal = true;
            else
                m_returnVal = false;
            return m_returnVal;
        }

        /**
         * \brief Add or replace options from Inifile.
         *
         * \param INI_path path of Inifile
         * \return true on success, otherwise false.
         * \see LoadOptionsFromInifile
         */
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool AddOrReplaceOptionsFromInifile(System.String INI_path)
        {
            ushort* l_INI_path;
            IntPtr junk_l_INI_path;
            QP5S_FORMATTER* retval = m_formatter;
            junk_l_INI_path = Marshal.StringToHGlobalUni(INI_path);
            l_INI_path = (ushort*)junk_l_INI_path.ToPointer();
            // Same code as LoadOptionsFromInifile, with the mode flag set to 1.
            int tmpLong = Module1.QP5Proc16(5052, retval, l_INI_path, 1);
            Marshal.FreeHGlobal(junk_l_INI_path);
            bool m_returnVal;
            if (tmpLong != 0)
                m_returnVal = true;
            else
                m_returnVal = false;
            return m_returnVal;
        }

        /**
         * \brief sets the newline style used by the formatter
         *
         * \param style newline style
         * \return none
         */
        public unsafe void SetNewlineStyle(NewlineStyle style)
        {
            // The enum is passed by its integer value, so the NewlineStyle values must match what
            // the native side expects.
            Module1.QP5Proc16(5319, m_formatter, (int)style, 0);
        }

        /**
         * \brief gets formatted offset from input offset
         *
         * \param offset input offset
         * \return formatted offset
         */
        public unsafe int GetOffsetInput2Formatted(int offset)
        {
            return Module1.QP5Proc16(5238, m_formatter, offset, 0);
        }

        /**
         * \brief gets input offset from formatted offset
         *
         * \param offset formatted offset
         * \return input offset
         */
        public unsafe int GetOffsetFormatted2Input(int offset)
        {
            return Module1.QP5Proc16(5239, m_formatter, offset, 0);
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Only the finalizer path does anything here. Dispose(true) leaves the handle and all
            // state unchanged.
            if (!disposing)
            {
                try
                {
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
