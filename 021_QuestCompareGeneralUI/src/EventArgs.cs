/*
 * Event-argument classes that carry data between the UI and its handlers. Each is a plain property
 * bag with no logic beyond storing values. The setters guarded by an inequality check raise
 * nothing, so they act exactly like plain assignments. HelpEventArgsAdv extends the WinForms
 * HelpEventArgs with a help page identifier, a free-form page string and a flag. Its constructors
 * supply the mouse position the base class requires, using the origin when none is given.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Quest.Compare.Schema.Common.PlInterfaces;
namespace Quest.Compare.General.UI
{
	/// <summary>
	/// The parameters travel as an untyped object, so a handler must cast them to whatever type the
	/// sender stored. A fresh instance holds null.
	/// </summary>
	public class ServerEventArgs : EventArgs
	{
        private object m_ConnectParameters;
        public object ConnectParameters
        {
            get { return m_ConnectParameters; }
            set { m_ConnectParameters = value; }
        }
    }

	public class RegisterServerEventArgs : EventArgs
    {
        private string m_ServerName;
        public string ServerName
        {
            get { return m_ServerName; }
            set
            {
                if (m_ServerName != value)
                {
                    m_ServerName = value;
                }
            }
        }
    }

	/// <summary>
	/// Every property is settable, so a handler can write ReturnState or ConnectParameters back for
	/// the code that raised the event to read afterwards. ReturnState starts as false.
	/// </summary>
	public class ComboEventArgs : EventArgs
	{
        private ComboBoxEdit m_ComboBox;
        private bool m_ReturnState;
        private object m_ConnectParameters;
        public ComboBoxEdit ComboBox
        {
            get { return m_ComboBox; }
            set { m_ComboBox = value;}
        }
        public bool ReturnState
        {
            get { return m_ReturnState; }
            set { m_ReturnState = value; }
        }
        public object ConnectParameters
        {
            get { return m_ConnectParameters; }
            set { m_ConnectParameters = value; }
        }
    }

	/// <summary>
	/// WhoUseIt comes from the schema interfaces namespace. NeedRefresh starts as false.
	/// </summary>
	public class OptionsEventArgs : EventArgs
	{
        private WhoUseIt m_UsedBy;
        private bool m_NeedRefresh;
        public WhoUseIt UsedBy
        {
            get { return m_UsedBy; }
            set
            {
                if (m_UsedBy != value)
                {
                    m_UsedBy = value;
                }
            }
        }

        public bool NeedRefresh
        {
            get { return m_NeedRefresh; }
            set
            {
                if (m_NeedRefresh != value)
                {
                    m_NeedRefresh = value;
                }
            }
        }
    }

	public class ScriptGenEventArgs : EventArgs
	{
        /// <summary>
        /// All three fields start as null until a sender fills them.
        /// </summary>
        private ConnectionOptions m_ConnectParams;
        private string m_ScriptText;
        private object m_Tag;
        /// <summary>
        /// Какие опции использовать при генерации скрипта
        /// </summary>
        public ConnectionOptions ConnectParams
        {
            get { return m_ConnectParams; }
            set { m_ConnectParams = value; }
        }
        /// <summary>
        /// Сгенерированный скрипт
        /// </summary>
        public string ScriptText
        {
            get { return m_ScriptText; }
            set
            {
                if (m_ScriptText != value)
                {
                    m_ScriptText = value;
                }
            }
        }
        /// <summary>
        /// Можно присоединить к пользовательскому объекту
        /// </summary>
        public object Tag
        {
            get { return m_Tag; }
            set
            {
                // Both operands are typed object, so this compares references: an equal but
                // distinct object still gets assigned.
                if (m_Tag != value)
                {
                    m_Tag = value;
                }
            }
        }
    }

	public class ProjectChangedEventArgs : EventArgs
	{
        private bool m_ProjectModified;
        public bool ProjectModified
        {
            get { return m_ProjectModified; }
            set
            {
                if (m_ProjectModified != value)
                {
                    m_ProjectModified = value;
                }
            }
        }

        /// <summary>
        /// FileName starts as the empty string rather than null, unlike SnapshotEventArgs below, so
        /// handlers here can read it without a null check.
        /// </summary>
        private string m_FileName = string.Empty;
        public string FileName
        {
            get { return m_FileName; }
            set
            {
                if (m_FileName != value)
                {
                    m_FileName = value;
                }
            }
        }
    }

	public class SnapshotEventArgs : EventArgs
	{
        /// <summary>
        /// Null until set, so handlers must allow for a missing file name.
        /// </summary>
        private string m_FileName;
        public string FileName
        {
            get { return m_FileName; }
            set { 
                if (m_FileName != value)
                {
                    m_FileName = value; 
                }
            }
        }
	}

	/// <summary>
	/// HelpEventArgs needs a mouse position, so the constructors without one pass the point (0, 0).
	/// </summary>
	public class HelpEventArgsAdv : HelpEventArgs
	{
        private bool m_From40;
        /// <summary>
        /// "index.html" survives only the parameterless constructor. The other constructors
        /// overwrite it with their argument, even when that argument is null.
        /// </summary>
        private string m_helpPageID = "index.html";
        private string m_HelpPage = string.Empty;

        /// <summary>
        /// конструктор по умолчанию
        /// </summary>
        public HelpEventArgsAdv() : base(new Point(0, 0)) {  }
        
        /// <summary>
        /// расширенный конструктор
        /// </summary>
        /// <param name="HelpPageID">текущая H.T.M.L. сторонка</param>
        public HelpEventArgsAdv(string HelpPageID) : this(HelpPageID, new Point(0, 0))
        {
            this.m_helpPageID = HelpPageID;
        }
        
        public HelpEventArgsAdv(string HelpPageID, Point pntMouse) : base(pntMouse)
        {
            this.m_helpPageID = HelpPageID;
        }

        /// <summary>
        ///  идентификатор страницы помощи
        /// </summary>
        public string HelpPageID
        {
            // Read-only, so the identifier is fixed once the instance is constructed.
            get { return m_helpPageID; }
        }

        public string HelpPage
        {
            get { return this.m_HelpPage; }
            set
            {
                if (m_HelpPage != value)
                    m_HelpPage = value;
            }
        }

        public bool From40
        {
            get { return m_From40; }
            set
            {
                if (m_From40 != value)
                    m_From40 = value;
            }
        }

    }
}
