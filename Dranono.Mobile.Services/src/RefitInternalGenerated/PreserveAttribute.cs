/*
 * Declares an internal sealed Preserve attribute that can go on almost any kind of member. It
 * carries two public flags, has no behaviour of its own, and is left out of code coverage.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Dranono.Mobile.Services.RefitInternalGenerated
{
	[AttributeUsage(
		AttributeTargets.Class
		| AttributeTargets.Interface
		| AttributeTargets.Struct
		| AttributeTargets.Constructor
		| AttributeTargets.Method
		| AttributeTargets.Property
		| AttributeTargets.Field
		| AttributeTargets.Event
		| AttributeTargets.Enum
		| AttributeTargets.Delegate
	)]
	[ExcludeFromCodeCoverage]
	internal sealed class PreserveAttribute : Attribute
	{
		public bool AllMembers;

		public bool Conditional;
	}
}
