/*
 * Declares a marker attribute with AllMembers and Conditional flag fields. Xamarin's linker
 * recognises an attribute named PreserveAttribute by name and keeps the code it marks from being
 * stripped.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json.Linq;
using Refit;

namespace Dranono.Mobile.Core.RefitInternalGenerated
{
    [ExcludeFromCodeCoverage]
    [AttributeUsage (AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Delegate | AttributeTargets.Enum | AttributeTargets.Event | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Struct)]
    sealed class PreserveAttribute : System.Attribute
    {
        // Fields
        public bool AllMembers;

        public bool Conditional;
    }
}
