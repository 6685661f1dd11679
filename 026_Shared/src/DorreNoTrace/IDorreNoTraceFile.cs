/*
 * Public contract for a named trace file: add lines with or without thread info, and adjust the
 * indentation.
 */
using System;

namespace DorreNoTrace
{
    public interface IDorreNoTraceFile
    {
        String Name { get; }
        void AddMessage(String msg);
        void AddMessage(String msg, Boolean includeThreadInfo);
        void Indent();
        void Unindent();
        void ResetIndent();
    }
}
