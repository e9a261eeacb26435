/*
 * Shows a confirmation after an appointment is cancelled and sends the user back to the
 * appointments list. Initialize reads AppointmentType to choose the header text, so it must be set
 * first. Initialize also refreshes home page startup data from the current user model.
 */
using System.Threading.Tasks;
using MvvmCross.Commands;
using Dranono.Mobile.Core.Common.Helpers;
using Dranono.Mobile.Core.Common.Infrastructure.Interfaces;
using Dranono.Mobile.Core.Common.ViewModels.Base;

namespace Dranono.Mobile.Core.Appointments.ViewModels
{
    public class CancelAppointmentConfirmationViewModel : NativeBaseViewModel
    {
        private readonly IUserService _userService;
        private string _headerText;
        
        public IMvxAsyncCommand FinishCommand => new MvxAsyncCommand(Finish);

        public AppointmentType AppointmentType { get; set; }
        public string AppointmentDate { get; set; }
        public string Address { get; set; }      
        
        public CancelAppointmentConfirmationViewModel(IUserService userService)
        {
            _userService = userService;
        }
        
        public override async Task Initialize()
        {
            PageTitle = "Cancel appointment";
            
            // Any type other than Valuation gets the viewing wording.
            if (AppointmentType == AppointmentType.Valuation)
            {
                HeaderText = "Your valuation has been cancelled";
            }
            else
            {
                HeaderText = "Your viewing has been cancelled";
            }

            // Awaited inside Initialize, so its delay or exception holds up or fails page setup.
            await ViewModelHelpers.SetHomePageStartupData(_userService.UserModel);
            
            await Task.FromResult(true);
        }

        private async Task Finish()
        {
            // Clears the navigation stack so back navigation cannot return to this confirmation or
            // the screens before it.
            await _navigationService.NavigateWithClearStack<AppointmentsListViewModel>();
        }
        
        public string HeaderText
        {
            get => _headerText;
            set => SetProperty(ref _headerText, value);
        }
    }
}
