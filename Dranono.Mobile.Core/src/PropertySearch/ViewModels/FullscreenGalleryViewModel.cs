/*
 * Holds the state for a fullscreen image gallery: the list of images and which one is selected,
 * both raising change notifications through RaiseAndUpdate so bound views refresh. Closing goes
 * through the inherited navigation service.
 */
using System.Collections.Generic;
using MvvmCross.Commands;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Services.Common.Interfaces;

namespace Dranono.Mobile.Core.PropertySearch.ViewModels
{
    public class FullscreenGalleryViewModel : NativeBaseViewModel
    {
        private int _selectedIndex;
        private List<IGalleryImage> _images;

        public FullscreenGalleryViewModel()
        {
            // Starts with an empty list rather than null before any images are assigned.
            Images = new List<IGalleryImage>();
        }

        public int SelectedIndex
        {
            get => _selectedIndex;
            set => RaiseAndUpdate(ref _selectedIndex, value);
        }

        public List<IGalleryImage> Images
        {
            get => _images;
            set => RaiseAndUpdate(ref _images, value);
        }

        public IMvxCommand CloseCommand => new MvxCommand(() => _navigationService.Close(this));

    }
}
