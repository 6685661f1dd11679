/*
 * Pairs a read-only exception with a writable Handled flag for receivers to set.
 */
using System;

namespace Quest.Toad.Trl
{
  public sealed class FetchExceptionArgs
  {
    public readonly Exception Exception;
    public bool Handled;

    public FetchExceptionArgs(Exception exception)
    {
      this.Exception = exception;
    }
  }
}
