/*
 * Holds one service instance per type and returns it through IServiceProvider lookups.
 */
using System;
using System.Collections.Generic;

namespace Map_Creator.XNA
{
	public class ServiceContainer : IServiceProvider
	{
		private Dictionary<Type, object> services = new Dictionary<Type, object>();

		public void AddService<T>(T service)
		{
			// The key is the compile-time T, and adding a second service of the same T throws.
			services.Add(typeof(T), service);
		}

		public object GetService(Type serviceType)
		{
			object service;
			// An unregistered type leaves service null.
			services.TryGetValue(serviceType, out service);
			return service;
		}
	}
}
