/*
 * Signature for a formatter that receives an exception and a FormatContext.
 */
using System;

namespace Quest.Toad.Processing.ExceptionProviders
{
    public delegate void ExceptionFormatDelegate(Exception exception, FormatContext context);
}
