/*
 * Popup base view model whose background tap closes the dialog through the navigator's
 * CloseXFDialog.
 */
namespace Dranono.Mobile.Core.Common.ViewModels.Base
{
    public class BasePopupViewModel : BaseViewModel
    {
        public virtual void OnPageBackgroundTapped()
        {
            ClosePopup();
        }

        protected void ClosePopup()
        {
            Navigator.CloseXFDialog();
        }
    }
}
