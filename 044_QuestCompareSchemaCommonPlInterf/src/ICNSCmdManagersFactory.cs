/*
 * Declares a factory that creates, returns or clears command managers chosen by a
 * CNSCmdManagersAction, with two untyped parameters and an optional GC run on Clear.
 */
using System;

namespace Quest.Compare.Schema.Common.PlInterfaces
{
    public interface ICNSCmdManagersFactory
    {
        Type DefaultRootManagerType { get; set; }
        void Clear();
        void Clear(bool bRunGC);
        ICNSCommandManager GetCommandManager(CNSCmdManagersAction action
                                    , object oParam1
                                    , object oParam2);
        void Modify(CNSCmdManagersAction action);
    }
}
