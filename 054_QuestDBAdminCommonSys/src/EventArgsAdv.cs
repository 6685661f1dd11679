/*
 * Base for event arguments that carry a Handled flag and a Tag, with a shallow copy and a Clone
 * that copies the Tag in only one case.
 */
using System;
using System.Security.Permissions;

namespace Quest.DBAdmin.Common.Sys
{
	/// <summary>
	/// Specifies a base class for event arguments classes
	/// that hold state information relevant to an event.
	/// </summary>
	public class EventArgsAdv : EventArgs, ICloneable
	{ // class
		// --------------------------------------- fields -----------------------------------------
		public bool					Handled = false;
		public object				Tag = null;
		// --------------------------------------- ctors ------------------------------------------
		public EventArgsAdv()
		{} // ctor

		public EventArgsAdv(object oTag) : this()
		{ // ctor
			this.Tag = oTag;
		} // ctor
		// --------------------------------------- methods ----------------------------------------
		/// <summary>
		///  Does shallow copy
		/// </summary>
		public virtual EventArgsAdv GetMemberwiseClone()
		{
			// MemberwiseClone keeps the runtime type, so the cast also holds for subclasses.
			return (EventArgsAdv)base.MemberwiseClone();
		}

		/// <summary>
		/// Does deep copy
		/// </summary>
		public virtual object Clone()
		{
			// The Tag is cloned only when it is a MarshalByRefObject, and such a Tag must
			// implement ICloneable or InvalidOperationException is thrown; any other Tag is shared
			// by reference with the copy.
			EventArgsAdv		eventArgsAdv = (EventArgsAdv)base.MemberwiseClone();

			if (this.Tag != null)
				if (this.Tag.GetType() == typeof(MarshalByRefObject) ||
						this.Tag.GetType().IsSubclassOf(typeof(MarshalByRefObject)))
				{
					ICloneable			cloneableTag = this.Tag as ICloneable;
					if (cloneableTag != null)
						eventArgsAdv.Tag = cloneableTag.Clone();
					else
						throw new InvalidOperationException("Can not clone object.");
				}

			return eventArgsAdv;

		} // method
	} // class EventArgsAdv
} // namespace
