/*
 * A presentation hint with no data beyond a null bundle.
 */
namespace Dranono.Mobile.Core.Common.Infrastructure.Navigation
{
    public class ClearStackHint : MvvmCross.ViewModels.MvxPresentationHint
    {   
		public ClearStackHint() : base((MvvmCross.ViewModels.MvxBundle)null)
		{
        }
    }
}
