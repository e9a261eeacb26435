/*
 * Declares stack queries: the index of a view model type, and the stack depth.
 */
namespace Dranono.Mobile.Core.Common.Infrastructure.Navigation
{
    public interface INavigationStackSupport
    {
        int IndexOfViewModelInStack(System.Type viewModelType);
        int DepthOfNavigationStack();
    }
}
