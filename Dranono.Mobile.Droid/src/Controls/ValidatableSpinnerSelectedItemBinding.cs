/*
 * Binds an MvvmCross target property through the event-based base binding, declaring the target
 * type as string so bound values are handled as text.
 */
using System;
using System.Reflection;
using MvvmCross.Binding.Bindings.Target;

namespace Dranono.Mobile.Droid.Controls
{
    public class ValidatableSpinnerSelectedItemBinding : MvxWithEventPropertyInfoTargetBinding
    {
        public ValidatableSpinnerSelectedItemBinding(object target, PropertyInfo targetPropertyInfo):base(target, targetPropertyInfo)
        {
        }

        public override Type TargetType => typeof(string);
    }
}
