/*
 * Story player screen that shows the current page of a shared IStoryManager through bindable
 * properties. StoryManager must be assigned before Initialize, which applies or clears
 * InitialStory on it and then fills the properties. Playback runs only while the view is visible.
 * ViewAppeared starts a timer loop and ViewDisappeared cancels it. Each timer tick, and each tap
 * or swipe command, changes the manager first and then either refreshes the properties or closes
 * the screen. Closing happens at most once, and RefreshHomepageOnClose decides whether it rebuilds
 * the home page or simply goes back.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Commands;
using Dranono.Mobile.Core.Common.Infrastructure.Interfaces;
using Dranono.Mobile.Core.Common.Utils;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Core.Infrastructure.ViewModels.Stories;
using Dranono.Mobile.Services;

namespace Dranono.Mobile.Core.Infrastructure.ViewModels
{
    public class StoryViewModel : NativeBaseViewModel
    {
        private readonly IStoryTimer _storyTimer;
        private readonly IHomePageNavigationService _homePageNavigationService;
        private readonly ITaskRunner _taskRunner;

        /// <summary>
        /// Replaced on every resume, so at most one timer loop holds a live token.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Set on the first close, so later ticks or commands cannot close the screen a second
        /// time.
        /// </summary>
        private bool _isClosed;

        public IStoryManager StoryManager { get; set; }
        public IMvxCommand PauseCommand => new MvxCommand(PauseStory);
        public IMvxCommand ResumeCommand => new MvxCommand(ResumeStory);
        public IMvxCommand NextPageCommand => new MvxCommand(ShowNextPage);
        public IMvxCommand PreviousPageCommand => new MvxCommand(ShowPreviousPage);
        public IMvxCommand NextStoryCommand => new MvxCommand(ShowNextStory);
        public IMvxCommand PreviousStoryCommand => new MvxCommand(ShowPreviousStory);
        public IMvxCommand CloseCommand => new MvxCommand(ClosePage);

        /// <summary>
        /// Per-page progress values taken from the current story's GetProgress.
        /// </summary>
        private IList<float> _storyProgress;
        public IList<float> StoryProgress
        {
            get => _storyProgress;
            set => RaiseAndUpdate(ref _storyProgress, value);
        }

        private string _text;
        public string Text
        {
            get => _text;
            set => RaiseAndUpdate(ref _text, value);
        }

        private bool _isTitlePage;
        public bool IsTitlePage
        {
            get => _isTitlePage;
            set => RaiseAndUpdate(ref _isTitlePage, value);
        }

        private string _image;
        public string Image
        {
            get => _image;
            set => RaiseAndUpdate(ref _image, value);
        }

        private string _backgroundImage;
        public string BackgroundImage
        {
            get => _backgroundImage;
            set => RaiseAndUpdate(ref _backgroundImage, value);
        }

        private string _buttonText;
        public string ButtonText
        {
            get => _buttonText;
            set => RaiseAndUpdate(ref _buttonText, value);
        }

        private bool _showButton;
        public bool ShowButton
        {
            get => _showButton;
            set => RaiseAndUpdate(ref _showButton, value);
        }

        private Story _initialStory;
        public Story InitialStory
        {
            get => _initialStory;
            set => RaiseAndUpdate(ref _initialStory, value);
        }

        private bool _refreshHomepageOnClose;
        public bool RefreshHomepageOnClose
        {
            get => _refreshHomepageOnClose;
            set => RaiseAndUpdate(ref _refreshHomepageOnClose, value);
        }

        public StoryViewModel(IStoryTimer storyTimer, IHomePageNavigationService homepageNavigationService, ITaskRunner taskRunner)
        {
            _storyTimer = storyTimer;
            _homePageNavigationService = homepageNavigationService;
            _taskRunner = taskRunner;
        }

        public override async Task Initialize()
        {
            if (InitialStory != null)
            {
                StoryManager.SetInitialStory(InitialStory);
            }
            else
            {
                StoryManager.ClearInitialStory();
            }
        
            RefreshValues();
            await Task.FromResult(true);
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();
            ResumeStory();
        }

        public override void ViewDisappeared()
        {
            base.ViewDisappeared();
            PauseStory();
        }

        private void ResumeStory()
        {
            // The previous loop is cancelled first, so two loops never advance the story together.
            _cancellationTokenSource?.Cancel();
            _cancellationTokenSource = new CancellationTokenSource();
            _storyTimer.PlayStory(ProgressStory, _cancellationTokenSource.Token);
        }

        /// <summary>
        /// Called from the timer's background loop once per step.
        /// </summary>
        private void ProgressStory(float progressBy, CancellationToken cancellationToken)
        {
            // With nothing left to play, the screen closes instead of progressing.
            if (StoryManager.CurrentStory == null || StoryManager.CurrentStory.IsComplete)
            {
                ClosePage();
                return;
            }

            StoryManager.ProgressStory(progressBy);

            // CurrentStory is read again after progressing. With stories A and B, finishing A
            // makes B current and incomplete, so the screen refreshes; it closes only when the
            // fallback story is also complete.
            if (StoryManager.CurrentStory.IsComplete)
            {
                ClosePage();
            }
            else
            {
                RefreshValues();
            }
        }

        private void PauseStory()
        {
            _cancellationTokenSource?.Cancel();
        }

        private void ShowNextPage()
        {
            StoryManager.ShowNextPage();
            // This checks all stories, not just the current one.
            if (StoryManager.IsComplete)
            {
                ClosePage();
            }
            else
            {
                RefreshValues();
            }
        }

        private void ShowPreviousPage()
        {
            StoryManager.ShowPreviousPage();
            RefreshValues();
        }

        private void ShowNextStory()
        {
            StoryManager.ShowNextStory();
            RefreshValues();
            // The values are refreshed before this check, so the view shows the new story's page
            // before any close.
            if (StoryManager.CurrentStory.IsComplete)
            {
                ClosePage();
            }
        }

        private void ShowPreviousStory()
        {
            StoryManager.ShowPreviousStory();
            RefreshValues();
        }

        private void ClosePage()
        {
            if (_isClosed)
            {
                return;
            }

            // The flag is set before pausing, so a timer tick that arrives during close returns
            // early.
            _isClosed = true;
            PauseStory();
            if (RefreshHomepageOnClose)
            {
                _homePageNavigationService.SetupUserHomePage();
                _appMessagingCenter.PublishRefreshHomePageMessage(this, _homePageNavigationService.CurrentUserHomePage);
                if (_deviceService.IsAndroid())
                {
                    // On Android this screen is closed and then home is opened, in sequence,
                    // inside the task runner; other platforms go back instead.
                    _taskRunner.Run(async () =>
                    {
                        await _navigationService.Close(this);
                        await _homePageNavigationService.NavigateToHome();
                    });
                }
                else
                {
                    _navigationService.GoBackView();
                }
            }
            else
            {
                _navigationService.GoBackView();
            }
        }

        private void RefreshValues()
        {
            // When there is no current page, the previously shown values are left as they were.
            if (StoryManager?.CurrentStory?.CurrentPage != null)
            {
                StoryProgress = StoryManager.CurrentStory.GetProgress();
                IsTitlePage = StoryManager.CurrentStory.CurrentPage.IsTitlePage;
                Text = StoryManager.CurrentStory.CurrentPage.Text;
                Image = StoryManager.CurrentStory.CurrentPage.Image;
                BackgroundImage = StoryManager.CurrentStory.CurrentPage.BackgroundImage;
                ButtonText = StoryManager.CurrentStory.CurrentPage.ButtonText;
                // The button shows only when the page has non-empty button text.
                ShowButton = !string.IsNullOrEmpty(ButtonText);
            }
        }
    }
}
