/*
 * Hint with no data, sent by NavigationService.GoBackForXFPage to go back from an XF page.
 */
namespace Dranono.Mobile.Core.Common.Infrastructure.Navigation
{
    using MvvmCross.ViewModels;

    public class XFPageBackHint : MvxPresentationHint
    {
        public XFPageBackHint():base(null) 
        {
        }
    } 
}
