/*
 * Carries a company logo as raw bytes, null until set.
 */
namespace Quest.SoX.Reporting
{
    public class ReportLogo
    {
        public byte[] CompanyLogo { get; set; }

        public ReportLogo()
        {

        }





    }
}
