using System.Runtime.InteropServices;

namespace Quest.Compare.General.Sys.LicenseCheck
{
    /// <summary>
    /// Fields are laid out in declaration order to match the native struct; ByValTStr buffers are
    /// inline and include the terminator, so at most 34, 256 and 2 characters fit.
    /// </summary>
    public struct license_machine_info_element_t
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 35)]
        public string m_Name;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
        public string m_Value;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
        public string m_Checksum;
    };

    /// <summary>
    /// Seven inline 1024-character buffers in this order; reordering or resizing breaks the native
    /// layout.
    /// </summary>
    public struct license_code_info_t
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
        string product_name;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
        string module_name;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
        string enum_name;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
        string element_name;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
        string related_functions;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
        string description;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
        string error_cause;
    };

    public enum LicenseTranslateResult
    {
        Success=0,
        Failure=-1
    }
    /// <summary>
    /// Backed by uint because the failure codes exceed int.MaxValue; they share the 0xFFEFFA00
    /// prefix with low byte 01 to 0B.
    /// </summary>
    public enum LicenceReturnCode : uint
    {
        LICENSE_FAIL = (0xFFEFFA01),                   /* General fail, */
        LICENSE_BAD_ENV = (0xFFEFFA02),                /*Not all env. parameters were succesfullt read*/
        LICENSE_NO_SUCH_OPTION = (0xFFEFFA03),         /*The used option is not supported by QCDEV*/
        LICENSE_INCOMPATIBLE_KEY = (0xFFEFFA04),       /*The license key is bad or incompatable with product */
        LICENSE_BAD_KEY = (0xFFEFFA05),                /*Tried to add a bad license key*/
        LICENSE_BAD_NUM_CPUS = (0xFFEFFA06),           /*The physical number of cpus on the machine > #of cpus on the license*/
        LICENSE_BAD_MACHINE = (0xFFEFFA07),            /*The license is force to run on certain machine, and failed*/
        LICENSE_BAD_CRITICAL_MACHINE = (0xFFEFFA08),   /*The license is force to run on certian machine, and ONE of the machine identifiers failed  on the machine*/
        LICENSE_BAD_HOSTNAME = (0xFFEFFA09),           /*The license is force to run on certian machine, and the hostname check failed*/
        LICENSE_BAD_PRODUCT_NUMBER = (0xFFEFFA0A),     /*The license was created for a different product*/
        LICENSE_BAD_DATE = (0xFFEFFA0B),               /*The license has expired*/
        /// <summary>
        /// Only zero means success.
        /// </summary>
        LICENSE_OK = 0                                  /* Operation successful */
    }
}
