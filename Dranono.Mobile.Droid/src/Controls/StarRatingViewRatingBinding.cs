/*
 * MvvmCross target binding for the star rating view's Rating property that tells the binding
 * engine the value is an int.
 */
using System;
using System.Reflection;
using MvvmCross.Binding.Bindings.Target;
using Java.Lang;

namespace Dranono.Mobile.Droid.Controls
{
    public class StarRatingViewRatingBinding : MvxWithEventPropertyInfoTargetBinding
    {
        public StarRatingViewRatingBinding(object target, PropertyInfo targetPropertyInfo)
            : base(target, targetPropertyInfo)
        {
        }

        public override Type TargetType => typeof(int);
    }
}
