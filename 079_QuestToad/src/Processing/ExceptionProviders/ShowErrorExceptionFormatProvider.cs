/*
 * Makes the error details open at once and turns off closing and rethrowing for the formatted
 * exception.
 */
using System;

namespace Quest.Toad.Processing.ExceptionProviders
{
	/// <summary>
	/// Automatically opens the error details.
	/// </summary>
	public sealed class ShowErrorExceptionFormatProvider : ExceptionFormatProvider
	{
		protected override void CustomizeFormat(Exception exception, FormatContext context)
		{
			context.IsDetailsOpened = true;
			context.CloseAndRethrow = false;
		}
	}
}
