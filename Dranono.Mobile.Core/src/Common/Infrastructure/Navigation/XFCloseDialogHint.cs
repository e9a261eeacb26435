/*
 * Hint with no data, sent by NavigationService.CloseXFDialog to close an XF dialog.
 */
namespace Dranono.Mobile.Core.Common.Infrastructure.Navigation
{
    using MvvmCross.ViewModels;

    public class XFCloseDialogHint : MvxPresentationHint
    {
        public XFCloseDialogHint() 
            :base(null)
        {
        }
    } 
}
