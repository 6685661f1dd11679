/*
 * Holds one coefficient's value and standard error, both starting at zero; each equation keeps one
 * per term.
 */
namespace LorleFen.Ppcm
{
	internal class PpcmEquationCoefficient : IPpcmEquationCoefficient
	{
		private double value = 0;
		private double stdError = 0;

		public double Value
		{
			get
			{
				return this.value;
			}
			set
			{
				this.value = value;
			}
		}

		public double StdError
		{
			get
			{
				return this.stdError;
			}
			set
			{
				 this.stdError = value;
			}
		}
	}
}
