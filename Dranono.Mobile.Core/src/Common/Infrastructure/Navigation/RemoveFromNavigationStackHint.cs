/*
 * Hint naming a view model type to remove from the navigation stack;
 * NavigationService.RemoveFromBackStack sends it.
 */
namespace Dranono.Mobile.Core.Common.Infrastructure.Navigation
{
    using MvvmCross.ViewModels;
    using System;

    public class RemoveFromNavigationStackHint : MvxPresentationHint
    {
        public Type RemoveType { get; private set; }

        public RemoveFromNavigationStackHint(Type removeType)
            : base(null)
        {
            RemoveType = removeType;
        }
    } 
}
