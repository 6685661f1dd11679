/*
 * Generic lookup of reference-type services, with a flag for throwing when the service is not
 * found.
 */
using System;

namespace Torritix.Common.Services
{
	public interface IAbstractServiceProvider
	{
		TService GetService<TService>(Boolean bThrowIfNotFound = false) where TService : class;
	}
}
