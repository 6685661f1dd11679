/*
 * Tests whether a flag set has any bit of the given mask set, e.g. 6 and 2 give true.
 */
namespace Quest.JobManagement.PL
{
    public class BitUtils
    {
        public BitUtils()
        {
        }

        public static bool CheckFlag(int flags, int flag)
        {
            bool b = ((flags & flag) == 0) ? false : true;
            return b;
        }
    }
}
