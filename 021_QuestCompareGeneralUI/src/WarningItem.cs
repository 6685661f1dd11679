/*
 * A plain data holder for one warning entry: the object's type and name, the alert's type and
 * name, an image, a free tag and a selection flag. The parameterless constructor leaves every
 * string, the tag and the image null and the flag false.
 */
using System.Drawing;
namespace Quest.Compare.General.UI
{
	public class WarningItem
	{
        private string m_objType;
        private string m_objName;
        private string m_alertType;
        private string m_alertName;
        private object m_tag;
        private Image m_AlertImage;
        private bool m_IsSelected;

        public WarningItem() { }
        /// <summary>
        /// The objectType argument is stored in MSSQLObject. The image, tag and selection are not
        /// set here and stay at their defaults.
        /// </summary>
        public WarningItem(string objectType, string objectName, string alertType, string alertName)
        {
            MSSQLObject = objectType;
            ObjectName = objectName;
            AlertType = alertType;
            AlertName = alertName;
        }
        public string MSSQLObject
        {
            get { return m_objType; }
            set { m_objType = value;}
        }
        public string ObjectName
        {
            get { return m_objName; }
            set { m_objName = value; }
        }
        public string AlertType
        {
            get { return m_alertType; }
            set { m_alertType = value; }
        }
        public string AlertName
        {
            get { return m_alertName; }
            set { m_alertName = value; }
        }
        public object Tag
        {
            get { return m_tag; }
            set { m_tag = value; }
        }

        public Image AlertImage
        {
            get { return m_AlertImage; }
            set { m_AlertImage = value; }
        }

        public bool IsSelected
        {
            get { return m_IsSelected; }
            set
            {
                // No notification follows, so this guard behaves like a plain assignment.
                if (m_IsSelected != value)
                {
                    m_IsSelected = value;
                }
            }
        }
    }
}
