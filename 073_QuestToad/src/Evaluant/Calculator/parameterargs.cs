/*
 * Event data whose Result starts null and can be set by a handler, so the raiser can read the
 * value back.
 */
using System;

namespace Evaluant.Calculator
{
	public class ParameterArgs : EventArgs
	{
        private object result = null;
	    
		public ParameterArgs()
		{			
		}

        public object Result
        {
            set {
                this.result = value;
            }
            get
            {
                return this.result;
            }
        }		
	}
}
