using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraScheduler;
using Quest.JobManagement.UI.Console.SchedulerNew;
using Resource = Quest.JobManagement.UI.Resources.Resource;

namespace Quest.JobManagement.UI
{
    /// <summary>
    /// Messages, calendar and conversion helpers of the console.
    /// </summary>
    public class MiscUtils
    {
        private static DialogResult Message(string text, IWin32Window owner, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(owner, text, Resource.JobManagement, buttons, icon);
        }

        public static DialogResult MessageError(string text, IWin32Window owner)
        {
            return Message(text, owner, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static DialogResult MessageWarning(string text, IWin32Window owner)
        {
            return Message(text, owner, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public static DialogResult MessageInform(string text, IWin32Window owner)
        {
            return Message(text, owner, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static DialogResult MessageQuestion(string text, IWin32Window owner)
        {
            return Message(text, owner, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        /// <summary>
        /// Asks a yes/no question whose text is a format filled with the given values.
        /// </summary>
        public static DialogResult MessageQuestion(string format, IWin32Window owner, params string[] param)
        {
            return MessageQuestion(string.Format(format, param), owner);
        }

        /// <summary>
        /// The job a calendar item stands for, or null when it stands for none.
        /// </summary>
        public static IJob GetJobByAppointment(Appointment app)
        {
            AppointmentWrap wrap = app == null ? null : app.CustomFields["Appointment"] as AppointmentWrap;
            return wrap == null ? null : wrap.Job;
        }

        public static bool IsBetween(DateTime start, DateTime end, DateTime date)
        {
            return Quest.JobManagement.PL.MiscUtils.IsBetween(start, end, date);
        }

        public static DateTime DayStart(DateTime dt)
        {
            return Quest.JobManagement.PL.MiscUtils.DayStart(dt);
        }

        public static DateTime MonthStart(DateTime dt)
        {
            return Quest.JobManagement.PL.MiscUtils.MonthStart(dt);
        }

        public static DateTime MonthEnd(DateTime dt)
        {
            return Quest.JobManagement.PL.MiscUtils.MonthEnd(dt);
        }

        public static string ToHexString(byte[] bytes)
        {
            StringBuilder sb = new StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes)
                sb.Append(b.ToString("X2"));
            return sb.ToString();
        }

        public static byte[] HexStringToBytes(string hex)
        {
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            return bytes;
        }

        /// <summary>
        /// A vertical distance given at 96 dpi, in the control's pixels.
        /// </summary>
        public static int Y2dpiY(Control control, int y)
        {
            using (Graphics g = control.CreateGraphics())
                return (int)Math.Round(y * g.DpiY / 96f);
        }
    }
}
