/*
 * Configures the MvvmCross Android setup for NativeApp. It uses NLog for logging and fills the IoC
 * container from this project's, Core's, Services' and Shared's modules before the app is created.
 * Environment configuration and event tracking are then initialised, both resolving services from
 * that container, so the registration calls must come first. The custom page presenter is created
 * and also registered as INavigationStackSupport. Extra value converter assemblies, two custom
 * binding factories and the "Pb" view namespace abbreviation are added to the binding system.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Android.Content;
using Android.Text;
using Android.Widget;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Binding;
using MvvmCross.Binding.Bindings;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Logging;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.Plugin.Visibility;
using MvvmCross.ViewModels;
using NLog.Config;
using NLog.Targets;
using Xamarin.Essentials;
using Dranono.Mobile.Core;
using Dranono.Mobile.Core.Common.Converters;
using Dranono.Mobile.Core.Common.Enums;
using Dranono.Mobile.Core.Common.Infrastructure.Environment;
using Dranono.Mobile.Core.Common.Infrastructure.Environment.Interfaces;
using Dranono.Mobile.Core.Common.Infrastructure.Interfaces;
using Dranono.Mobile.Core.Common.Infrastructure.Interfaces.DatabaseAccess;
using Dranono.Mobile.Core.Common.Infrastructure.Navigation;
using Dranono.Mobile.Core.Common.Utils;
using Dranono.Mobile.Droid.Converters;
using Dranono.Mobile.Droid.Services;
using Dranono.Mobile.Droid.TargetFactories;
using Dranono.Mobile.Droid.Utils;
using Dranono.Mobile.Services;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Shared.Infrastructure.Logger;
using Platform = Xamarin.Essentials.Platform;

namespace Dranono.Mobile.Droid
{
	public class Setup : MvxAndroidSetup<NativeApp>
	{
		public override MvxLogProviderType GetDefaultLogProviderType() => MvxLogProviderType.NLog;

		private IMvxLog _Logger;

		protected override IMvxApplication CreateApp()
		{
			//This is needed to log in Debug
			_Logger = SetupLog;

			// Registration comes before InitEnvironment and InitEventTrackingService because those
			// resolve IEnvironmentConfigProvider and IPreferencesProvider.
			IoCModule.RegisterSingletons();
			IoCModule.RegisterInstance();

			Core.IoCModule.LazyRegisterSingletons();
			Core.IoCModule.RegisterSingletons();
			Core.IoCModule.RegisterInstance();

			Dranono.Mobile.Services.IoCModule.LazyRegisterSingletons();
			Dranono.Mobile.Services.IoCModule.RegisterSingletons();
			Dranono.Mobile.Services.IoCModule.RegisterInstance();

			Shared.IoCModule.LazyRegisterSingletons();
			Shared.IoCModule.RegisterInstance();

			// The environment is initialised before event tracking, and both run before
			// base.CreateApp builds the app.
			InitEnvironment();
			InitEventTrackingService();
			
			return base.CreateApp();
		}
		
		protected override IMvxAndroidViewPresenter CreateViewPresenter()
		{
			var logger = Mvx.IoCProvider.Resolve<IMvxLog>();
			var presenter = new PbFormsDroidPagePresenter(AndroidViewAssemblies, logger);
			
			// The same presenter instance answers navigation stack queries, so indexes and depth
			// reflect its fragment manager.
			Mvx.IoCProvider.RegisterSingleton<INavigationStackSupport>(presenter);

			return presenter;
		}

		private void InitEnvironment()
		{
			try
			{
				// If the IoC provider is not ready, only a warning is logged and start-up
				// continues.
				if (Mvx.IoCProvider != null)
				{
					var environmentConfigProvider = Mvx.IoCProvider.Resolve<IEnvironmentConfigProvider>();
					environmentConfigProvider.Initialize();
				}
				else
				{
					_Logger.Warn("InitDeveloperMode: Skipping developer mode as IoC not ready");
				}
			}
			catch (Exception ex)
			{
				// Errors are logged and, when an IEventTrackerService can be resolved, tracked as
				// well. Start-up then continues without an initialised environment.
				_Logger.Error("InitDeveloperMode Error: " + ex.Message);
				var eventTracker = IoC.Container.TryGet<IEventTrackerService>();
				eventTracker?.TrackException(ex, EventAreaTypes.None, "InitDeveloperMode", "Error initialising developer mode");
			}
		}

		protected override IEnumerable<Assembly> ValueConverterAssemblies
		{
			get
			{
                // The base collection is cast to IList and extended in place, then returned.
                var toReturn = base.ValueConverterAssemblies as IList;
                toReturn.Add(typeof(BoldFirstNumberValueConverter).Assembly);
                toReturn.Add(typeof(EditTextFieldValidationValueConverter).Assembly);
                toReturn.Add(typeof(StringFormatValueConverter).Assembly);
                toReturn.Add(typeof(DateTimeFormatValueConverter).Assembly);
                toReturn.Add(typeof(MvxVisibilityValueConverter).Assembly);
                return (IEnumerable<Assembly>)toReturn;
			}
		}

		private void InitEventTrackingService()
		{
			var environmentConfig = EnvironmentConfigProvider.GetEnvironmentOverride(new InternalFileStorageUtil());
			// A Dev environment override turns analytics off. Otherwise the stored analytics
			// preference decides.
			if (environmentConfig != null && environmentConfig.Environment == PbEnvironment.Dev)
				EventTrackerService.Init(null, false);
			else
			{
				var analyticsService = Mvx.IoCProvider.Resolve<IPreferencesProvider>();
				EventTrackerService.Init(null, analyticsService.GetAnalyticsEnabled());
			}
		}

		protected override void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
		{
			base.FillTargetFactories(registry);

			// Binding name "NoteInterestBooleanIconToggle" on a Button switches between the
			// interest-selected and interest-not-selected icons.
			registry.RegisterFactory(new MvxCustomBindingFactory<Button>("NoteInterestBooleanIconToggle", button =>
				new BooleanIconToggleButtonBinding(button, Resource.Drawable.ic_interest_selected, Resource.Drawable.ic_interest_not_selected)));

			// Binds StarRatingView's Rating property through StarRatingViewRatingBinding.
			registry.RegisterPropertyInfoBindingFactory(typeof(Controls.StarRatingViewRatingBinding), typeof(Controls.StarRatingView),
				"Rating");
		}

		protected override IDictionary<string, string> ViewNamespaceAbbreviations
		{
			get
			{
				var toReturn = base.ViewNamespaceAbbreviations;
				// Layout XML can name controls from Dranono.Mobile.Droid.Controls with the short
				// prefix "Pb".
				toReturn["Pb"] = "Dranono.Mobile.Droid.Controls";
				return toReturn;
			}
		}
	}
}
