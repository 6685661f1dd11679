/*
 * Lets a caller customize exception formatting with a delegate, which runs after the base Format
 * has filled in its defaults. A null delegate is rejected at construction.
 */
using System;

namespace Quest.Toad.Processing.ExceptionProviders {
	public sealed class CustomDelegateExceptionFormatProvider : ExceptionFormatProvider {
		private readonly ExceptionFormatDelegate m_method;

		public CustomDelegateExceptionFormatProvider(ExceptionFormatDelegate method) {
			if (ReferenceEquals(method, null)) {
				throw new ArgumentNullException("method");
			}
			this.m_method = method;
		}

		protected override void CustomizeFormat(Exception exception, FormatContext context) {
			this.m_method(exception, context);
		}
	}
}
