/*
 * COM-creatable factory whose CreatePpcmWinHelper is implemented explicitly, so it is reachable
 * only through IPpcmWinHelperFactory. Each call returns a new PpcmWinHelper, and each helper keeps
 * its own cached blend.
 */
using System.Runtime.InteropServices;

namespace LorleFen.Ppcm.WinHelper
{
    [ComSourceInterfaces(typeof(IPpcmWinHelperFactory))]
    [ComVisible(true),
    GuidAttribute("16299F34-9A8E-440a-AFA4-B2D1D505AFF1")
    ]
    public class PpcmWinHelperFactory : IPpcmWinHelperFactory
    {
        IPpcmWinHelper IPpcmWinHelperFactory.CreatePpcmWinHelper()
        {
            IPpcmWinHelper ppcmWinHelper = new PpcmWinHelper();
            return ppcmWinHelper;
        }
    }
}
