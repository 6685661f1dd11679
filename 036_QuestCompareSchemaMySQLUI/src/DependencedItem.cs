/*
 * Holds one dependency entry for display: an object name, a state, an object type text and an
 * optional image. All four values are plain get/set properties, and ToString joins the type text
 * and the object name with a space.
 */
namespace Quest.Compare.Schema.MySQL.UI
{
    public class DependencedItem
    {
        private string m_object;
        private string m_state;
        private string m_type;
        private System.Drawing.Image m_ObjectTypeImage;
        /// <summary>
        /// Leaves all four fields null until the properties are set.
        /// </summary>
        public DependencedItem()
        {

        }

        /// <summary>
        /// Leaves the type null, so ToString on an item built with ("t1", "x") yields " t1" with a
        /// leading space.
        /// </summary>
        public DependencedItem(string obj, string state)
        {
            m_object = obj;
            m_state = state;
        }

        public DependencedItem(string obj, string state,string type)
        {
            m_object = obj;
            m_state = state;
            m_type = type;
        }

        public string DepItem
        {
            get
            {
                return m_object;
            }
            set
            {
                m_object = value;
            }
        }

        public string DepState
        {
            get
            {
                return m_state;
            }
            set
            {
                m_state = value;
            }
        }
        /// <summary>
        /// Returns the type text passed as the third constructor argument, not the object name.
        /// </summary>
        public string SQLObject
        {
            get
            {
                return m_type;
            }
            set
            {
                m_type = value;
            }
        }

        public System.Drawing.Image ObjectTypeImage
        {
            get { return m_ObjectTypeImage; }
            set { m_ObjectTypeImage = value; }
        }

        /// <summary>
        /// SQLObject "TABLE" and DepItem "t1" give "TABLE t1"; a null part becomes an empty string
        /// in the concatenation.
        /// </summary>
        public override string ToString()
        {
            return SQLObject + " " + DepItem;
        }
    }

}
