/*
 * Provides an EventArgs base with a Handled flag, a free Tag object and cloning for the command
 * events. EventHandlerAdv is its matching delegate.
 */
using System;
using System.Runtime.Remoting;


namespace Quest.Compare.General.SysInterfaces
{
    [Serializable]
    public delegate void EventHandlerAdv(object sender, EventArgsAdv e);

    public class EventArgsAdv : EventArgs, ICloneable
	{
		public bool Handled;
		public object Tag;

		public EventArgsAdv(object oTag) : this ()
		{
			Tag = oTag;
		}

        public EventArgsAdv()
        {
        }

        public virtual EventArgsAdv GetMemberwiseClone ()
        {
            return (EventArgsAdv)MemberwiseClone ();
        }

        /// <summary>
        /// Makes a shallow copy and clones Tag only when it is a MarshalByRefObject. Such a Tag
        /// must implement ICloneable, or InvalidOperationException is thrown. Any other Tag is
        /// shared by the original and the clone.
        /// </summary>
        public virtual object Clone ()
        {
            EventArgsAdv clone = (EventArgsAdv) MemberwiseClone ();
            if (Tag != null)
            {
                if ((Tag.GetType() == typeof (MarshalByRefObject)) || (Tag.GetType().IsSubclassOf (typeof (MarshalByRefObject))))
                {
                    ICloneable icloneable = Tag as ICloneable;
                    if (icloneable != null)
                    {
                        clone.Tag = icloneable.Clone ();
                    }
                    else
                    {
                        throw new InvalidOperationException ("Can not clone object.");
                    }
                }
            }

            return clone;
        }
	}
}
