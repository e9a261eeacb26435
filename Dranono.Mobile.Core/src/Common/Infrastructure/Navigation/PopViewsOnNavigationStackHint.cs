/*
 * Hint naming the view model type down to which views are popped;
 * NavigationService.UpdateBackStack sends it.
 */
namespace Dranono.Mobile.Core.Common.Infrastructure.Navigation
{
    using MvvmCross.ViewModels;
    using System;

    public class PopViewsOnNavigationStackHint : MvxPresentationHint
    {
        public Type RemoveUntilType { get; private set; }

        public PopViewsOnNavigationStackHint(Type removeUntilType)
            : base(null)
        {
            RemoveUntilType = removeUntilType;
        }
    } 
}
