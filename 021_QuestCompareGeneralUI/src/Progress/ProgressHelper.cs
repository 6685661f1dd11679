/*
 * Maps progress step numbers to icon indices through the ICNSSwitcher passed to the constructor,
 * and carries an image list that callers can set and read.
 */
using System;
using System.Drawing.Imaging;
using System.Windows.Forms;

using Quest.Compare.General.SysInterfaces.Progress;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.General.UI.Progress
{
    public class ProgressHelper : Quest.Compare.General.SysInterfaces.Progress.IProgressHelper
    {
        private ICNSSwitcher		m_icnsSwitcher			=	null;

       
		private ImageList			m_ProgressIL			=	null;
		public  System.Windows.Forms.ImageList ProgressIL
		{
			get { return m_ProgressIL; }
			set { m_ProgressIL = value; }
		}		

        public ProgressHelper(ICNSSwitcher icnsSwitcher)
        {
            m_icnsSwitcher = icnsSwitcher;
        }
     
        /// <summary>
        /// Returns -1 when no switcher was supplied. Otherwise the int is cast to ProgressSteps
        /// without any range check and passed to the switcher.
        /// </summary>
        public virtual  int GetRealIndex(int nPrStep)
		{
			if(m_icnsSwitcher == null)
            {
				return -1;
            }

			return m_icnsSwitcher.GetIconIndex((ProgressSteps)nPrStep);
		}
        
		public virtual ICNSSwitcher Switcher
		{
			get{return m_icnsSwitcher;}
		}


    }
}
