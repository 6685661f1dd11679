/*
 * Exposes four properties of a job type as a flat row object. Each getter reads straight from the
 * wrapped type and each setter writes straight to it, so the wrapper holds no values of its own.
 */
using System.Drawing;

namespace Quest.JobManagement.UI.Console
{
    /// <summary>
    /// A row of the known applications grid; edits go to the wrapped job type.
    /// </summary>
    public class TypeJobWrapper
    {
        private ITypeJobBase m_type;

        public TypeJobWrapper(ITypeJobBase type)
        {
            m_type = type;
        }

        public Image Icon
        {
            get { return m_type.Icon; }
            set { m_type.Icon = value; }
        }

        public string Filter
        {
            get { return m_type.Filter; }
            set { m_type.Filter = value; }
        }

        public string Description
        {
            get { return m_type.Description; }
            set { m_type.Description = value; }
        }

        public string Title
        {
            get { return m_type.Title; }
            set { m_type.Title = value; }
        }
    }
}
