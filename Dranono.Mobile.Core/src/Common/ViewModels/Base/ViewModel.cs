using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using MvvmCross;
using MvvmCross.ViewModels;
using Dranono.Mobile.Core.Common.Infrastructure.Navigation;

namespace Dranono.Mobile.Core.Common.ViewModels.Base
{
    /// <summary>
    /// Base of the view models behind Xamarin.Forms pages and of their item view models.
    /// </summary>
    public class ViewModel : MvxViewModel
    {
        private readonly List<(string PropertyName, Action Action)> _watchers = new List<(string, Action)>();

        public ViewModel()
        {
            PropertyChanged += (sender, e) =>
            {
                foreach (var watcher in _watchers.ToArray())
                {
                    if (watcher.PropertyName == e.PropertyName)
                        watcher.Action();
                }
            };
        }

        /// <summary>
        /// Fills the properties named in the navigation data, as NativeBaseViewModel does.
        /// </summary>
        public override void Prepare()
        {
            var data = Mvx.IoCProvider.Resolve<INavigationService>().NavigationData;
            if (data != null)
            {
                PbXfPresenterHelpers.PopulateViewModel(this, data);
            }
            base.Prepare();
        }

        /// <summary>
        /// Sets the field and raises PropertyChanged, as NativeBaseViewModel does.
        /// </summary>
        protected void RaiseAndUpdate<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            field = value;
            RaisePropertyChanged(propertyName);
        }

        /// <summary>
        /// Runs the action each time the named property changes, until ClearWatchers.
        /// </summary>
        public void WatchProperty(string propertyName, Action action) => _watchers.Add((propertyName, action));

        public void ClearWatchers() => _watchers.Clear();
    }
}
