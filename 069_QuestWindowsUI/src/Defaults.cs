using System.Runtime.InteropServices;

namespace Quest.Windows.UI
{
  public class Defaults
  {
		/// <summary>
		/// The return value packs the horizontal base unit in the low word and the vertical base
		/// unit in the high word.
		/// </summary>
		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		public static extern int GetDialogBaseUnits();

		///	<summary>
		/// gets the height for a button based on the form of the 
		/// seven reference font. 
		///	</summary>
		///	<value>
		/// height of the control
		///	</value>
		public static int ButtonHeight
		{
			get
			{
				return ConvertToPixelVertical(COMMON_CONTROL_HEIGHT);
			}
		}

    /// <summary>
    /// the horizontal space between buttons arranged left-right.
    /// </summary>
    public static int ButtonHorizontalSpace
    {
      get
      {
				return ConvertToPixelHorizontal(HORIZ_ARRANGED_BUTTON_SPACE);
      }
    }

    /// <summary>
    /// the vertical space between buttons arranged up-bottom.
    /// </summary>
    public static int ButtonVerticalSpace
    {
      get
      {
				return ConvertToPixelVertical(VERT_ARRANGED_BUTTON_SPACE);
      }
    }

    /// <summary>
    /// the horizontal space between controls, that have the same margin.
    /// </summary>
    public static int ControlHorizontalSpace
    {
      get
      {
				return ConvertToPixelHorizontal(HORIZ_GROUP_CONTROLS_SPACE);
      }
    }

    /// <summary>
    /// the vertical space between controls, that have the same margin.
    /// </summary>
    public static int ControlVerticalSpace
    {
      get
      {
				return ConvertToPixelVertical(VERT_GROUP_CONTROLS_SPACE);
      }
    }


    /// <summary>
    /// the vertical space between a window edge and controls inside the 
    /// window.
    /// </summary>
    public static int FormVerticalPadding
    {
      get
      {
				// This uses the same constant as GroupVerticalPadding, so both return the same
				// value.
				return ConvertToPixelVertical(VERT_GROUP_PADDING_SPACE);
      }
    }

    /// <summary>
    /// the horizontal space between a window edge and controls inside the 
    /// window. 
    /// </summary>
    public static int FormHorizontalPadding
    {
      get
      {
        // This uses the same constant as GroupHorizontalPadding, so both return the same value.
        return ConvertToPixelHorizontal(HORIZ_GROUP_PADDING_SPACE);
      }
    }

    /// <summary>
    /// the vertical space a control should have to any preceeding or succeeding
    /// control.
    /// </summary>
    public static int GroupVerticalPadding
    {
      get
      {
				return ConvertToPixelVertical(VERT_GROUP_PADDING_SPACE);
      }
    }

    /// <summary>
    /// the horizontal space a control should have to any preceeding or 
    /// succeeding control. 
    /// </summary>
    public static int GroupHorizontalPadding
    {
      get
      {
				return ConvertToPixelHorizontal(HORIZ_GROUP_PADDING_SPACE);
      }
    }


    /// <summary>
    /// the vertical margin.
    /// </summary>
    public static int ControlVerticalMargin
    {
      get
      {
				return ConvertToPixelVertical(VERT_CONTROL_MARGIN);
      }
    }

    /// <summary>
    /// the horizontal margin.
    /// </summary>
    public static int ControlHorizontalMargin
    {
      get
      {
				return ConvertToPixelHorizontal(HORIZ_CONTROL_MARGIN);
      }
    }

    /// <summary>
    /// the horizontal space between controlsi on the same prallel 
    /// line as buttons.
    /// </summary>
    public static int ControlButtonSpace
    {
      get
      {
				return ConvertToPixelHorizontal(HORIZ_CONTROL_BUTTON_SPACE);
      }
    }

    /// <summary>
    /// the standard wizard width in pixel.
    /// </summary>
    public static int WizardWidth
    {
      get
      {
				return ConvertToPixelHorizontal(STANDARD_WIZARD_WIDTH);
      }
    }
    /// <summary>
    /// the standard wizard height in pixel.
    /// </summary>
    public static int WizardHeight
    {
      get
      {
				// The caption height is added because the standard height in dialog units covers
				// only the client area.
				return ConvertToPixelVertical(STANDARD_WIZARD_HEIGHT) + SystemMetrics.CaptionHeight; 
      }
    }

		private const int	HORIZ_ARRANGED_BUTTON_SPACE	= 4;
		private const int	VERT_ARRANGED_BUTTON_SPACE	= 4;
		private const int	HORIZ_GROUP_CONTROLS_SPACE	= 4;
		private const int	VERT_GROUP_CONTROLS_SPACE	= 4;
		private const int	HORIZ_GROUP_PADDING_SPACE		= 7;
		private const int	VERT_GROUP_PADDING_SPACE		= 7;
		private const int	HORIZ_CONTROL_MARGIN				= 21;
		private const int	VERT_CONTROL_MARGIN					= 1;
		private const int	HORIZ_CONTROL_BUTTON_SPACE	= 7;       

		/// <summary>
		/// Button height is given in vertical dialog units.
		/// </summary>
		private const int	COMMON_CONTROL_HEIGHT				= 14;
		private const int	FORM_HORIZ_BORDER_SPACE			= 7;
		private const int  FORM_VERT_BORDER_SPACE				= 7;

    /// <summary>
    /// The standard wizard size is given in dialog units and converted on every read.
    /// </summary>
    private const int											STANDARD_WIZARD_WIDTH	= 320; 
    private const int											STANDARD_WIZARD_HEIGHT	=	232;

		/// <summary>
		/// Horizontal dialog units become pixels as DLU * base / 4, then divided by 1.27. The
		/// integer division happens before the division by 1.27. Example: DLU 7 with base 8 gives
		/// 56 / 4 = 14, and 14 / 1.27 = 11.02, which is truncated to 11.
		/// </summary>
		private static int ConvertToPixelHorizontal(int DLU)
		{
			// Masking with 65535 keeps only the low word, which is the horizontal base unit.
			int scale = 65535 & GetDialogBaseUnits();
			return (int)(DLU * scale / 4 / 1.27);
		}
		/// <summary>
		/// Vertical dialog units become pixels as DLU * base / 8, then divided by 1.27. Example:
		/// COMMON_CONTROL_HEIGHT 14 with base 16 gives 224 / 8 = 28, and 28 / 1.27 = 22.04, which
		/// is truncated to 22.
		/// </summary>
		private static int ConvertToPixelVertical(int DLU)
		{
			// Shifting right by 16 takes the high word, which is the vertical base unit.
			int scale = GetDialogBaseUnits() >> 16;
			return (int)(DLU * scale / 8 / 1.27);
		}
  }
}
