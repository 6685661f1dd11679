/*
 * Holds one scheduler resource and one appointment together as a read-only pair. Both are set once
 * by the constructor and exposed through the Resouce and Appointment properties.
 */
using System;
using DevExpress.XtraScheduler;

namespace Quest.JobManagement.UI.Console
{
    public class CreateJobContainer
    {
        private DevExpress.XtraScheduler.Resource m_resource;
        private DevExpress.XtraScheduler.Appointment m_appointment;

        public CreateJobContainer(DevExpress.XtraScheduler.Resource resource, DevExpress.XtraScheduler.Appointment appointment)
        {
            m_resource = resource;
            m_appointment = appointment;
        }

        public DevExpress.XtraScheduler.Resource Resouce
        {
            get { return m_resource; }
        }

        public DevExpress.XtraScheduler.Appointment Appointment
        {
            get { return m_appointment; }
        }
    }
}
