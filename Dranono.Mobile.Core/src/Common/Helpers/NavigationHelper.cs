/*
 * Navigates to a view-model type known only at runtime by invoking Navigator's generic Navigate
 * overload that takes a data dictionary, or falls back to the main app when no type is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Dranono.Mobile.Services.Common.Extensions;
using Dranono.Mobile.Services.InversionOfControl;

namespace Dranono.Mobile.Core.Common.Helpers
{
    public static class NavigationHelper
    {
        public static void NavigateTo(Type destination, Dictionary<string, object> data)
        {
            if (destination != null)
            {
                // Takes the first runtime method named Navigate that has a Dictionary<string,
                // object> parameter; if none is found, method is null and the null-conditional
                // calls below do nothing.
                var method = typeof(Navigator)
                        .GetRuntimeMethods()
                        .ToList()
                        .FirstOrDefault(x => x.Name == "Navigate" && x.GetParameters()
                                             .Any(p => p.ParameterType == typeof(Dictionary<string, object>)));

                var genericMethod = method?.MakeGenericMethod(destination);
                // The argument array must match that overload's parameters in order: the data,
                // then false, null and false.
                genericMethod?.Invoke(destination, new object[] { data, false, null, false });
            }
            else
            {
                // The returned task is handed to HandleFault, labelled NavigateToMainApp, instead
                // of being awaited.
                Navigator.NavigateToMainApp(
                        null
                          , false, true, false)
                         .HandleFault("NavigateToMainApp");
            }
        }
    }
}
