/*
 * Declares an internal, sealed PreserveAttribute that can go on classes, structs, methods,
 * constructors, properties, fields, events, interfaces, enums and delegates. It is excluded from
 * code coverage. Xamarin's linker recognises attributes with this name.
 */
using System;
using System.Net.Http;

#pragma warning disable 1591

namespace Dranono.Mobile.Droid.RefitInternalGenerated
{
    using global::System;
    using global::System.Net.Http;

    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.AttributeUsage(global::System.AttributeTargets.Class | global::System.AttributeTargets.Struct | global::System.AttributeTargets.Method | global::System.AttributeTargets.Constructor | global::System.AttributeTargets.Property | global::System.AttributeTargets.Field | global::System.AttributeTargets.Event | global::System.AttributeTargets.Interface | global::System.AttributeTargets.Enum | global::System.AttributeTargets.Delegate)]
    sealed class PreserveAttribute : global::System.Attribute
    {
        /// <summary>
        /// Both flags default to false and are set with named arguments, as in [Preserve(AllMembers
        /// = true)].
        /// </summary>
        public bool AllMembers;
        public bool Conditional;
    }
}
