/*
 * Carries the data of a mouse-hover event on a scheduler appointment (the appointment and its
 * server's name) and provides a list of per-server scheduler entries. The list can be searched
 * either by server name or by the control instance an entry holds. Both lookups scan in list
 * order, return the first match, and return null when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Drawing.Printing;

using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraScheduler;

using Quest.JobManagement.Factory;

namespace Quest.JobManagement.UI.Console
{
    /// <summary>
    /// Дает возможность передать параметры события Наведения мышки на Appointment
    /// </summary>
    public class AppEventArgs
    {
        /// <summary>
        /// Appointment на Над которым навели мышку 
        /// </summary>
        private Appointment m_app;

        /// <summary>
        /// Имя Сервера для которого этот Appointment
        /// </summary>
        private string m_sServerName;

        public AppEventArgs() { }
        public AppEventArgs(Appointment appointment, string serverName)
        {
            m_app = appointment;
            m_sServerName = serverName;
        }

        public Appointment App
        {
            get { return m_app; }
            set { m_app = value; }
        }

        public string ServerName
        {
            get { return m_sServerName; }
            set { m_sServerName = value; }
        }

    }

    /// <summary>
    /// Это список SchedulerForServer
    /// </summary>
    public class SchedulerDetailsCol : List<SchedulerForServer>
    {
        /// <summary>
        /// Server names are compared ignoring case, so "srv1" finds an entry whose server is named
        /// "SRV1"; with duplicate names only the earliest entry is reachable through this indexer.
        /// </summary>
        public SchedulerForServer this[string strName]
        {
            get
            {
                SchedulerForServer res = null;
                foreach (SchedulerForServer sfs in this)
                {
                    if (String.Compare(sfs.Server.Name, strName, true) == 0)
                    {
                        res = sfs;
                        break;
                    }
                }
                return res;
            }
        }

        public SchedulerForServer this[SchedulerDetails control]
        {
            get
            {
                SchedulerForServer res = null;
                foreach (SchedulerForServer sfs in this)
                {
                    // Casting both sides to object forces a reference comparison, so any ==
                    // overload on the control type is bypassed and only the very same instance
                    // matches.
                    if ((object)sfs.Control == (object)control)
                    {
                        res = sfs;
                        break;
                    }
                }
                return res;
            }
        }
    }

}
