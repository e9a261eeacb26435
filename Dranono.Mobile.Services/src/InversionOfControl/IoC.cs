/*
 * Gives a lazily created static wrapper over Mvx.IoCProvider, with TryGet returning null when
 * resolution is impossible and Get resolving directly.
 */
using MvvmCross;

namespace Dranono.Mobile.Services.InversionOfControl
{
	public static class IoC
	{
		private static MvxContainerWrapper _container;

		public static MvxContainerWrapper Container
		{
			get
			{
				if (_container == null)
					Initialise();
				return _container;
			}
		}

		public class MvxContainerWrapper
		{
			public T TryGet<T>() where T : class
			{
				// Null comes back when the provider is not yet set up or the type cannot be
				// resolved.
				if (Mvx.IoCProvider != null && Mvx.IoCProvider.TryResolve(out T result))
					return result;
				return null;
			}

			public T Get<T>() where T : class => Mvx.IoCProvider.Resolve<T>();
		}

		private static void Initialise()
		{
			_container = new MvxContainerWrapper();
		}
	}
}
