/*
 * Negative codes for non-Oracle failures; OracleExceptionHandling uses ExceptionRaised for any
 * unexpected exception.
 */
namespace Shared
{
    public class DorreNoErrorCodes
    {
        public static int Timeout = -1;
        public static int MismatchedOracleClient = -2;
        public static int ExceptionRaised = -3;
        public static int ServiceNotReachable = -4;

    }
}
