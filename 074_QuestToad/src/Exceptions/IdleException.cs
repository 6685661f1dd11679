/*
 * Defines a serializable exception for idle-state failures, with a localized default message or a
 * caller-supplied one.
 */
using System;
using System.Text;
using Quest.Toad.Util;

namespace Quest.Toad.Exceptions {
	[Serializable]
	public sealed class IdleException : BaseException {
		public IdleException( Exception exc ): base( Global.GetString(typeof(IdleException), "Idle state exception"),exc) {
		}

        public IdleException(string msg, Exception exc) : base (msg, exc) {
        }
	}
}
