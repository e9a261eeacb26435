/*
 * Drives a street view page by showing a loading mask when the page appears, hiding it once
 * loading succeeds and showing an error alert if loading fails. Title and Url are bindable.
 */
using MvvmCross.Commands;
using Dranono.Mobile.Core.Common.Infrastructure.Interfaces;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Utils.Interfaces;
using Dranono.Mobile.Services.InversionOfControl;

namespace Dranono.Mobile.Core.Common.ViewModels
{
    public class StreetViewContainerViewModel : ViewModel
    {
        private readonly IMessageDialog _messageDialog;

        private string _title;

        private string _url;

        public StreetViewContainerViewModel()
        {
            // The dialog service is resolved once from the IoC container with TryGet, and every
            // page callback below uses it.
            _messageDialog = IoC.Container.TryGet<IMessageDialog>();
        }

        public void OnPageAppearing()
        {
            // The loading dialog has empty text and a black mask.
            _messageDialog.ShowLoadingDialog(string.Empty, MessageDialogMaskType.Black);
        }

        public void OnLoadFinishedSuccess()
        {
            _messageDialog.HideLoadingDialog();
        }

        public void OnLoadFinishedError()
        {
            _messageDialog.ErrorAlert("An unexpected error has occurred, please try again.", null);
        }

        #region Properties

        public string Title
        {
            get => _title;
            set => RaiseAndUpdate(ref _title, value);
        }

        public string Url
        {
            get => _url;
            set => RaiseAndUpdate(ref _url, value);
        }

        #endregion
    }
}
