/*
 * Hint with no data, sent on iOS to pop the current tab's stack to its root.
 */
namespace Dranono.Mobile.Core.Common.Infrastructure.Navigation
{
    using MvvmCross.ViewModels;

    public class PopCurrentTabStackToRootHint : MvxPresentationHint
    {
        public PopCurrentTabStackToRootHint():base(null)
        {
        }
    } 
}
