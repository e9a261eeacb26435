/*
 * Reports otherwise unhandled exceptions from the app domain and from unobserved faulted tasks to
 * the event tracker service, tagged with the General area, a source label and the app globals
 * dictionary. Subscribe attaches both handlers once. The flag keeps repeated calls from adding
 * duplicate handlers, which would report each exception twice.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Converters;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Shared;

namespace Dranono.Mobile.Droid.Utils
{
    public static class GlobalExceptionHandler
    {
        private static bool _hasSubscribed;

        public static void Subscribe()
        {
            if (!_hasSubscribed)
            {
                AppDomain.CurrentDomain.UnhandledException += HandleExceptions;
                TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;
                _hasSubscribed = true;
            }
        }


        private static void HandleExceptions(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject is typed as object, so anything that is not an Exception is ignored.
            if (e.ExceptionObject is Exception ex)
            {
                IoC.Container.Get<IEventTrackerService>()
                   .TrackException(ex, EventAreaTypes.General, "GlobalExceptionHandler.HandleExceptions", ex.Message, AppGlobals.ToDictionary(true));
            }
        }

        private static void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            if (e.Exception is Exception ex)
            {
                IoC.Container.Get<IEventTrackerService>()
                   .TrackException(ex, EventAreaTypes.General, "GlobalExceptionHandler.TaskScheduler_UnobservedTaskException", ex.Message, AppGlobals.ToDictionary(true));
            }
        }
    }
}
