using System;

namespace Quest.Toad.Trl
{
    /// <summary>
    /// Exception Handler
    /// </summary>
    public delegate void FetchExceptionHandler(object sender, FetchExceptionArgs args);
}
