/*
 * Runs core app initialisation on a background task when the view model starts, and sends the user
 * to the halt screen if it fails. An OfflineException first shows its message as a ten-second
 * toast. Any other exception is tracked with a timestamp and message, but only when an event
 * tracker can be resolved. In both cases the halt screen is opened without parameters.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Navigation;
using System.Collections.Generic;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Core.Common.Infrastructure;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.Common.Exceptions;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.InversionOfControl;

namespace Dranono.Mobile.Core.Common.ViewModels
{
	public class InitializationViewModel : NativeBaseViewModel
	{
		public override void Start()
		{
			// The task is not awaited, so Start returns before initialisation finishes. Every
			// failure is handled inside the lambda.
			Task.Run(async () =>
			{
				try
				{
					var navigationService = IoC.Container.Get<IMvxNavigationService>();
					var eventTrackerService = IoC.Container.Get<IEventTrackerService>();
					await AppStart.PerformCoreInit(_logger, navigationService, eventTrackerService);
				}
				catch (OfflineException offEx)
				{
					_messageDialog.ShowToast(offEx.Message, TimeSpan.FromSeconds(10));
					await _navigationService.Navigate<InitializationHaltedViewModel>();
				}
				catch (Exception ex)
				{
					// TryGet is used so that the failure path still reaches navigation when no
					// tracker is registered.
					var eventTracker = IoC.Container.TryGet<IEventTrackerService>();
					if (eventTracker != null)
					{
						Dictionary<string, string> properties = new Dictionary<string, string>
						{
							{ "TimeStamp", DateTime.Now.ToString() },
							{ "Message", ex.Message }
						};

						_eventTrackerService.TrackException(ex, EventAreaTypes.Startup, "InitializationViewModel.Start",
							ex.Message, properties);
					}

					await _navigationService.Navigate<InitializationHaltedViewModel>();
				}
			});
		}
	}
}
