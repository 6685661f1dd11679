using System;
using System.Runtime.InteropServices;
using System.Xml;
namespace Quest.QP5
{
    /// <summary>
    /// Runtime Parser's interface piece item class
    /// </summary>
    public class PiItem : IDisposable
    {
        /// <summary>
        /// Borrowed native item. Dispose only clears the pointer and never frees it, so the item's
        /// lifetime belongs to the native iterator or its parent object.
        /// </summary>
        unsafe private QP5S_PI_ITEM* m_item;
        /// <summary>
        /// Keeps the iterator that produced this item alive, so the native item it points into
        /// stays valid.
        /// </summary>
        private XPathIter m_parent;

        ~PiItem()
        {
            Dispose(false);
        }

        private void ReleaseOnFinalize()
        {
            // The finalizer only drops the reference. No native call is made.
            this.m_parent = null;
        }

        /** \brief Constructor (without parent)
        */
        internal unsafe PiItem(QP5S_PI_ITEM* item)
        {
            m_item = item;
            m_parent = null;
        }

        /** \brief Constructor (with parent)
        */
        internal unsafe PiItem(QP5S_PI_ITEM* item, XPathIter parent)
        {
            m_item = item;
            m_parent = parent;
        }

        private unsafe void ReleaseOnDispose()
        {
            if (this.m_item != null)
            {
                m_item = null;
            }
            m_parent = null;
        }

        /** \brief  Get piece item type
         * \return PiItemValueType: piece item type
         */
        virtual public unsafe PiItemValueType Type
        {
            get
            {
                QP5S_PI_ITEM* local_m_item = m_item;
                // Every accessor returns a neutral value when the item is null, so disposed items
                // and items that were not found read as empty instead of reaching native code.
                if (local_m_item == null)
                    return PiItemValueType.TypeUnknown;
                // The native integer is cast straight to the enum. Its values must match the
                // native item types.
                return (PiItemValueType)Module1.QP5Proc16(5520, local_m_item, 0, 0);
            }
        }

        /** \brief  Get piece item Name 
         * \return Name: string piece item name
         */
        virtual public unsafe String Name
        {
            get
            {
                ushort* retval_as_string;
                String r_retval;
                QP5S_PI_ITEM* local_m_item = this.m_item;
                if (local_m_item == null)
                    return "";
                retval_as_string = (ushort*)Module1.QP5Proc16(5521, local_m_item, 0, 0);
                // A native result of -1 means there is no string, and it is read as "".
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

        /** \brief  Get piece item Tag 
         * \return Tag: string piece item tag
         */
        virtual public unsafe String Tag
        {
            get
            {
                ushort* retval_as_string;
                String r_retval;
                QP5S_PI_ITEM* local_m_item = this.m_item;
                if (local_m_item == null)
                    return "";
                retval_as_string = (ushort*)Module1.QP5Proc16(5522, local_m_item, 0, 0);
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

        /** \brief  Get piece item line 
         * \return Line: int piece item line
         */
        virtual public unsafe int Line
        {
            get
            {
                QP5S_PI_ITEM* local_m_item = this.m_item;
                if (local_m_item == null)
                    return 0;
                // Line, Column, Offset and Size each return 0 both for a null item and for a
                // native result of 0. A caller cannot tell these cases apart.
                return Module1.QP5Proc16(5280, this.m_item, 0, 0);
            }
        }

        /** \brief  Get piece item column 
         * \return Column: int piece item column
         */
        virtual public unsafe int Column
        {
            get
            {
                QP5S_PI_ITEM* local_m_item = this.m_item;
                if (local_m_item == null)
                    return 0;
                return Module1.QP5Proc16(5281, this.m_item, 0, 0);
            }
        }

        /** \brief  Get piece item offset 
         * \return Offset: int piece item offset
         */
        virtual public unsafe int Offset
        {
            get
            {
                QP5S_PI_ITEM* local_m_item = this.m_item;
                if (local_m_item == null)
                    return 0;
                return Module1.QP5Proc16(5282, this.m_item, 0, 0);
            }
        }

        /** \brief  Get piece item size 
         * \return Size: int piece item size
         */
        virtual public unsafe int Size
        {
            get
            {
                QP5S_PI_ITEM* local_m_item = this.m_item;
                if (local_m_item == null)
                    return 0;
                return Module1.QP5Proc16(5283, this.m_item, 0, 0);
            }
        }

        /** \brief  Get piece item value 
         * \return Value: string piece item value
         */
        virtual public unsafe String Value
        {
            get
            {
                ushort* retval_as_string;
                String r_retval;
                QP5S_PI_ITEM* local_m_item = this.m_item;
                if (local_m_item == null)
                    return "";
                retval_as_string = (ushort*)Module1.QP5Proc16(5523, local_m_item, 0, 0);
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

        /** \brief  Get piece item sqltext 
         * \return SqlText: string piece item sql text
        */
        virtual public unsafe String SqlText
        {
            get
            {
                ushort* retval_as_string;
                String r_retval;
                QP5S_PI_ITEM* local_m_item = this.m_item;
                if (local_m_item == null)
                    return "";
                retval_as_string = (ushort*)Module1.QP5Proc16(5284, local_m_item, 0, 0);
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

        /** \brief  Get piece item context path 
         * \return ContextPath: string piece context path
         */
        virtual public unsafe String ContextPath
        {
            get
            {
                ushort* retval_as_string;
                String r_retval;
                QP5S_PI_ITEM* local_m_item = this.m_item;
                if (local_m_item == null)
                    return "";
                retval_as_string = (ushort*)Module1.QP5Proc16(5240, local_m_item, 0, 0);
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

        /// <summary>
        /// Parse the piece item's parse info as an XMLDocument and return it.
        /// Return null if no parse info is available.
        /// </summary>
        /// <returns></returns>
        public unsafe System.Xml.XmlDocument ParseInfo()
        {
            ushort* retval_as_string;
            String r_retval;
            XmlDocument doc;
            // Like the property getters, a disposed or not-found item reads as having no parse info.
            QP5S_PI_ITEM* local_m_item = this.m_item;
            if (local_m_item == null)
                return null;
            retval_as_string = (ushort*)Module1.QP5Proc16(5285, local_m_item, 0, 0);
            if (retval_as_string == ((ushort*)(-1)))
                r_retval = "";
            else
            {
                IntPtr a_string = new IntPtr(retval_as_string);
                r_retval = Marshal.PtrToStringUni(a_string);
            }
            // An empty string means there is no parse info, so null is returned instead of an
            // empty document.
            if (r_retval.Length > 0)
            {
                doc = new XmlDocument();
                // Turns off external entity and DTD resolution while loading the native XML.
                doc.XmlResolver = null;
                // Throws XmlException if the native text is not well-formed XML.
                doc.LoadXml(r_retval);
                return doc;
            }
            return null;
        }

        /// <summary>
        /// Parse the piece item's parse info as a string and return it.
        /// Return an empty string if no parse info is available.
        /// </summary>
        /// <returns></returns>
        public unsafe String ParseInfoAsString()
        {
            ushort* retval_as_string;
            String r_retval;
            QP5S_PI_ITEM* local_m_item = this.m_item;
            if (local_m_item == null)
                return "";
            retval_as_string = (ushort*)Module1.QP5Proc16(5285, local_m_item, 0, 0);
            if (retval_as_string == ((ushort*)(-1)))
                r_retval = "";
            else
            {
                IntPtr a_string = new IntPtr(retval_as_string);
                r_retval = Marshal.PtrToStringUni(a_string);
            }
            return r_retval;
        }


        /// <summary>
        /// Get a specific attribute name from a piece.
        /// </summary>
        /// <param name="attrName"></param>
        /// <returns></returns>
        public unsafe PiItem GetAttribute(String attrName)
        {
            ushort* l_attrName;
            IntPtr j_attrName;
            j_attrName = Marshal.StringToHGlobalUni(attrName);
            l_attrName = (ushort*)j_attrName.ToPointer();
            int retval = Module1.QP5Proc16(5223, this.m_item, l_attrName, 0);
            Marshal.FreeHGlobal(j_attrName);
            // Always wraps the result, even when the attribute is missing. The returned item then
            // has a null handle, and its properties read as empty values.
            return new PiItem((QP5S_PI_ITEM*)retval);
        }

        /// <summary>
        /// Get the specific attribute value from a piece.
        /// </summary>
        /// <param name="attrName"></param>
        /// <returns></returns>
        public unsafe String GetAttributeValue(String attrName)
        {
            ushort* rv;
            ushort* p;
            IntPtr j;
            QP5S_PI_ITEM* tmp = this.m_item;
            j = Marshal.StringToHGlobalUni(attrName);
            p = (ushort*)j.ToPointer();
            rv = (ushort*)Module1.QP5Proc16(5256, tmp, p, 0);
            Marshal.FreeHGlobal(j);
            // A result of -1 means the attribute has no value, and "" is returned.
            if (rv != ((ushort*)(-1)))
            {
                IntPtr tmp_string = new IntPtr(rv);
                String retval = Marshal.PtrToStringUni(tmp_string);
                return retval;
            }
            else
            {
                return "";
            }
        }

        /** \brief creates xpath object for this piece item
        * \return XPathObj
        */
        public XPathObj CreateEmptyXPathObject()
        {
            // The new object is bound to this item's handle, so this item must outlive it.
            return new XPathObj(this);
        }

        /** \brief Find single item from given path element
        * \param XPATH_EXPR path element
        */
        public unsafe PiItem SelectSingleItem(String XPathExpr)
        {
            ushort* l_xpab;
            IntPtr j_xpab;
            j_xpab = Marshal.StringToHGlobalUni(XPathExpr);
            l_xpab = (ushort*)j_xpab.ToPointer();
            int retval = Module1.QP5Proc16(5160, this.m_item, l_xpab, 0);
            Marshal.FreeHGlobal(j_xpab);
            // Like GetAttribute, this returns a non-null wrapper even when nothing matches. Check
            // Handle to tell.
            return new PiItem((QP5S_PI_ITEM*)retval);
        }

        /** \brief finds items from given xpath expression
        * \param XPATH_EXPR path element
        */
        public PiItemList SelectItems(String XPathExpr)
        {
            // The iterator is created from the expression string, so it has no XPathObj parent.
            // The list owns it and never disposes it.
            return new PiItemList(new XPathIter(XPathExpr, this));
        }

        /** \brief creates xpath iterator using given xpath object
        * \param xpath_object
        */
        public XPathIter CreateXPathIterator(XPathObj XPathObj)
        {
            return new XPathIter(XPathObj, this);
        }

        /** \brief creates xpath iterator using given xpath object expression
        * \param XPathExpr
        */
        public XPathIter CreateXPathIterator(string XPathExpr)
        {
            return new XPathIter(XPathExpr, this);
        }
        public unsafe QP5S_PI_ITEM* Handle
        {
            get { return m_item; }
        }


        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                unsafe
                {
                    // The pointer is only cleared. The native item is not freed, because this
                    // wrapper does not own it.
                    if (this.m_item != null)
                    {
                        m_item = null;
                    }
                    m_parent = null;
                }
            }
            else
            {
                try
                {
                    m_parent = null;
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
