// Stand-in for DevExpress: which of an appearance's settings are in force.
namespace DevExpress.Utils
{
    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseFont { get; set; }
        public bool UseBorderColor { get; set; }
        public bool UseImage { get; set; }
        public bool UseTextOptions { get; set; }
        /// <summary>
        /// Here HighPriority is on every options object; DevExpress has it only on
        /// AppearanceOptionsEx.
        /// </summary>
        public bool HighPriority { get; set; }

        public virtual void Assign(AppearanceOptions o)
        {
            UseBackColor = o.UseBackColor; UseForeColor = o.UseForeColor; UseFont = o.UseFont; UseBorderColor = o.UseBorderColor;
            UseImage = o.UseImage; UseTextOptions = o.UseTextOptions; HighPriority = o.HighPriority;
        }
    }
}
