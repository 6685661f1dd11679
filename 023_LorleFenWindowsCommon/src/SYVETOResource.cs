/*
 * Maps each member of a small enum to the matching localized string property of the generated
 * resources class, so callers can look strings up by enum value.
 */
using System;

namespace LorleFen.Windows.Common
{
	public class SYVETOResource
	{
		public enum Str
		{
			Cancel,
			Error,
			OK,
			Warning,
			UnhandledException,
			AppWillNowTerminate
		}

		public static string GetString(Str resourceString)
		{
			switch (resourceString)
			{
				case Str.Cancel:
					return LorleFen.Windows.Common.Resources.SYVETOResources.Cancel;
				case Str.Error:
					return LorleFen.Windows.Common.Resources.SYVETOResources.Error;
				case Str.OK:
					return LorleFen.Windows.Common.Resources.SYVETOResources.OK;
				case Str.Warning:
					return LorleFen.Windows.Common.Resources.SYVETOResources.Warning;
				case Str.UnhandledException:
					return LorleFen.Windows.Common.Resources.SYVETOResources.UnhandledException;
				case Str.AppWillNowTerminate:
					return LorleFen.Windows.Common.Resources.SYVETOResources.AppWillNowTerminate;

				// Reached only by values outside the enum, such as an out-of-range integer cast to
				// Str.
				default:
					throw new ArgumentOutOfRangeException();
			}
		}
	}
}
