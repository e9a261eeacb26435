/*
 * Backs a developer screen that shows Firebase app details and a crash-reporting toggle.
 * Initialize seeds both toggles from the environment config provider and the device service, while
 * the token, sender id and app count are read live from the Firebase app manager on each get. The
 * save command passes only the crash-reporting flag to UpdateEnvironment and then tells the user
 * that a restart is needed. EnvironmentOverrideEnabled is displayed but is never saved.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows.Input;
using Dranono.Mobile.Services.Common.Utils.Interfaces;
using Dranono.Mobile.Core.Common.Infrastructure.Environment.Interfaces;
using Dranono.Mobile.Core.Common.Infrastructure.FirebasePlatform.Interfaces;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Services.Common.Helpers;

namespace Dranono.Mobile.Core.Developer.ViewModels
{
    public class DevFirebaseSettingsViewModel : NativeBaseViewModel
    {
        private readonly IFirebaseAppManager _firebaseAppManager;
        private readonly IEnvironmentConfigProvider _environmentConfigProvider;

        public ICommand SaveChangesCommand { get; set; }

        private bool _crashReportsEnabled;
        private bool _environmentOverrideEnabled;

        public DevFirebaseSettingsViewModel(IFirebaseAppManager firebaseAppManager, IEnvironmentConfigProvider environmentConfigProvider)
        {
            _firebaseAppManager = firebaseAppManager;
            _environmentConfigProvider = environmentConfigProvider;

            PageTitle = "Firebase App";
            SaveChangesCommand = RateLimitCommandWrapper.Create(SaveChanges);
        }

        private void SaveChanges()
        {
            // Uses the field as last set through CrashReportsEnabled, which Initialize seeds from
            // Config, so saving without touching the toggle writes the current setting back.
            _environmentConfigProvider.UpdateEnvironment(_crashReportsEnabled);
            _messageDialog.Alert(
                "Environment updated. Restart app for the changes to take effect.",
                "Environment updated", "OK");
        }

        public override Task Initialize()
        {
            CrashReportsEnabled = _environmentConfigProvider.Config.CrashReportingEnabled;
            // This is true only when an override is set and the device is Android, so on any other
            // platform it is false.
            EnvironmentOverrideEnabled = _environmentConfigProvider.IsEnvironmentOverrideSet() && _deviceService.IsAndroid();
            return base.Initialize();
        }
        public string CurrentToken => _firebaseAppManager.Token;
        public string SenderId => _firebaseAppManager.SenderId;
        /// <summary>
        /// The count is converted to a string so it can be bound as display text.
        /// </summary>
        public string AppsCount => _firebaseAppManager.AppsCount.ToString();

        public bool CrashReportsEnabled
        {
            get => _crashReportsEnabled;
            set => RaiseAndUpdate(ref _crashReportsEnabled, value);
        }

        public bool EnvironmentOverrideEnabled
        {
            get => _environmentOverrideEnabled;
            set => RaiseAndUpdate(ref _environmentOverrideEnabled, value);
        }
    }
}
