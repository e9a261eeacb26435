/*
 * Carries three settable values shared by registration view models: a destination type, a
 * dictionary of redirect data, and the registration request being assembled.
 */
namespace Dranono.Mobile.Core.Registration.ViewModels.Base
{
using System;
using System.Collections.Generic;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Services.Common.Models.Request;

public class BaseRegistrationViewModel : NativeBaseViewModel
{
    public Type RedirectDestination { get; set; }
    public Dictionary<string, object> RedirectData { get; set; }
    public RegistrationRequestModel RegistrationRequest { get; set; }
}
}
