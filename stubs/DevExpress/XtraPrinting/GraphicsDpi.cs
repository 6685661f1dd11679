// Stand-in for DevExpress: the resolutions of the printing units, and conversion between them.
using System;

namespace DevExpress.XtraPrinting
{
    public static class GraphicsDpi
    {
        public const float Pixel = 96f;
        public const float Document = 300f;
        public const float HundredthsOfAnInch = 100f;
        public const float TenthsOfAMillimeter = 254f;
        public const float Point = 72f;
    }

    public static class GraphicsUnitConverter
    {
        public static float Convert(float value, float fromDpi, float toDpi) => value * toDpi / fromDpi;
        public static int Convert(int value, float fromDpi, float toDpi) => (int)Math.Round(value * toDpi / fromDpi);
    }
}
