/*
 * Lets an object expose and replace an array of document GUIDs.
 */
using System;

namespace Quest.Toad.ActionManagement
{
    public interface IDocumentHolder
    {
        Guid[] DocumentGuid { get; set; }
    }
}
