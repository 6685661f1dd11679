/*
 * Wraps a server as a scheduler resource with an id, an optional image and a horizontal position.
 * Its caption is the server name, plus a signed hours-and-minutes offset when
 * Options.Instance.ShowSQLTime is on, and it falls back to the bare name if building the suffix
 * throws. Resources is a list of these wrappers with two lookups. One finds the first entry whose
 * server name matches case-insensitively. The other finds the first entry whose Left lies within 5
 * pixels of a separator rectangle's right edge. Both return null when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Quest.JobManagement.UI.Console.SchedulerNew {
    public class ResourceWrap {
        #region Fields

        IServer m_server;
        int m_ID;
        Image m_Image;

        #endregion

        #region Ctor

        /// <summary>
        /// The server goes through the property setter, and the id goes straight into its field.
        /// </summary>
        public ResourceWrap(IServer server, int ID) {
            Server = server;
            m_ID = ID;
        }

        public ResourceWrap(IServer server, int ID, Image image) : this(server, ID) {
            m_Image = image;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Computed on every read, so changes to the server name or the option show up at once.
        /// </summary>
        public string Caption {
            get { return GetResourceCaption(); }
        }

        public int ID {
            get { return m_ID; }
            set { m_ID = value; }
        }

        public Image Image {
            get { return m_Image; }
            set { m_Image = value; }
        }

        /// <summary>
        /// Returns this same instance.
        /// </summary>
        public ResourceWrap Resource {
            get { return this; }
        }
        
        public IServer Server {
            get { return m_server; }
            set { m_server = value; }
        }

        /// <summary>
        /// Static, so one value is shared by every ResourceWrap.
        /// </summary>
        static int m_resourceSeparatorWidth;
        public static int ResourceSeparatorWidth
        {
            get { return ResourceWrap.m_resourceSeparatorWidth; }
            set { ResourceWrap.m_resourceSeparatorWidth = value; }
        }

        /// <summary>
        /// Horizontal position that the rectangle indexer of Resources compares with a separator's
        /// right edge.
        /// </summary>
        int m_Left;
        public int Left
        {
            get { return m_Left; }
            set { m_Left = value; }
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Read through m_server each time; the cast truncates toward zero, so 90.9 minutes gives
        /// 90.
        /// </summary>
        public int DeltaMinutes
        {
            get { return (int)m_server.ServerTimeDelta.TotalMinutes; }
        }
        #endregion


        #region Private methods
        /// <summary>
        /// Example: 90 minutes gives " (+1:30)", -65 gives " (-1:05)" and 0 gives " (0:00)". Any
        /// exception returns an empty string.
        /// </summary>
        private string getDeltaTimeString()
        {
            try
            {
                string sTimeShift = " (";
                // The sign is added separately because integer division loses it for deltas under
                // an hour: -30 gives 0 hours, yet the text must read "-0:30".
                if (DeltaMinutes > 0)
                {
                    sTimeShift += "+";
                }
                else if (DeltaMinutes < 0)
                {
                    sTimeShift += "-";
                }
                int hours = System.Math.Abs(DeltaMinutes / 60);

                sTimeShift += hours.ToString();
                int mins = System.Math.Abs(DeltaMinutes % 60);
                // Math.Abs makes mins non-negative, so this branch only pads values below 10 with
                // a leading zero.
                if (mins >= 0 && mins < 10)
                {
                    sTimeShift += ":0" + mins.ToString();
                }
                else
                {
                    sTimeShift += ":" + mins.ToString();
                }
                sTimeShift += ")";
                return sTimeShift;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// If reading the option or the offset throws, the caption falls back to the server name
        /// alone.
        /// </summary>
        private string GetResourceCaption() {
            try
            {
                return Server.Name + 
                    (Options.Instance.ShowSQLTime ? getDeltaTimeString() : string.Empty);
            }
            catch
            {
                return Server.Name;
            }
           
        }
        #endregion
    }

    public class Resources : List<ResourceWrap> {
        /// <summary>
        /// Matches by string.Compare with ignoreCase true and returns the first entry in list
        /// order, or null if none matches.
        /// </summary>
        public ResourceWrap this[string item] {
            get {
                ResourceWrap resw = null;
                foreach (ResourceWrap r in this) {
                    if (string.Compare(item, r.Server.Name, true) == 0) {
                        resw = r;
                        break;
                    }
                }

                return resw;
            }
        }

        public ResourceWrap this[Rectangle separatorBounds] {
            get {
                foreach (ResourceWrap r in this) {
                    // Example: a separator at X 100 with Width 4 ends at 104, so any Left from 99
                    // through 109 matches.
                    if (Math.Abs(r.Left - (separatorBounds.X + separatorBounds.Width)) <= 5) {
                        return r;
                    }
                }
                return null;
            }
        }
    }

}
