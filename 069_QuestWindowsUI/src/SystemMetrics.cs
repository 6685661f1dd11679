using System;
using System.Windows.Forms;

namespace Quest.Windows.UI
{
	/// <summary>
	/// Window frame sizes that the wizard's layout subtracts from the form's size.
	/// </summary>
	public class SystemMetrics
	{
		public static int FrameThickness
		{
			get { return SystemInformation.FrameBorderSize.Height; }
		}

		public static int CaptionHeight
		{
			get { return SystemInformation.CaptionHeight; }
		}
	}
}
