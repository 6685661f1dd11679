/*
 * A disposable object that also reports whether it has been disposed.
 */
using System;

namespace Quest.Toad.Util
{
    public interface IDisposableExt
        :
        IDisposable
    {
        bool IsDisposed{get;}
    }
}
