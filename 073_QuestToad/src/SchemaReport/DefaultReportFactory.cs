/*
 * Registers the default schema report view: for the report view interface, it builds a
 * DefaultReportView from a report item context.
 */
namespace Quest.Toad.SchemaReport
{
	using System;
	
	using Quest.Toad.Presentation;
	using Quest.Toad.Trl;
	
	public sealed class DefaultReportFactory : ViewFactory
	{
		public DefaultReportFactory()
		{
		}
		
		protected override object ImplementView(Type type, ITrl trl, object context)
		{
			// The context must be a ReportItem; any other object makes the cast throw
			// InvalidCastException.
			return new DefaultReportView((ReportItem) context, trl);
		}
		
		protected override Type[] GetSupportedTypes()
		{
			return new Type[] { typeof(IReportView) };
		}
	} // Class DefaultReportFactory
} // Namespace
