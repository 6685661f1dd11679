/*
 * Adds Enqueue, Dequeue and Peek to a cloneable collection.
 */
using System;
using System.Collections;


namespace Quest.Compare.General.SysInterfaces
{
    public interface IQueueAdv : ICollection, ICloneable
    {
        void Enqueue (object obj);
        object Dequeue ();
        object Peek ();
    }
}
