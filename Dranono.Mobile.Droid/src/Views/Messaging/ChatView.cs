/*
 * Shows one chat thread as a recycler list with a message entry box. The list keeps itself
 * scrolled to the newest message. Events from the view model's ListItems collection decide whether
 * to auto-scroll or to show a "new messages" banner: the list auto-scrolls when the reader was
 * already at the bottom and shows the banner otherwise. Scrolling to the top loads earlier
 * messages. The action-bar title and subtitle are set on resume, and the subtitle is cleared on
 * pause. The collection subscription made in FindViews is removed in Dispose.
 */
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.DrawerLayout.Widget;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Binding.Extensions;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Dranono.Mobile.Core.Args.Messages.Threads;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Messaging.ViewModels;
using Dranono.Mobile.Droid.Resources;
using Dranono.Mobile.Droid.Views.Common;
using System;
using System.Collections.Specialized;
using System.Linq;

namespace Dranono.Mobile.Droid.Views.Messaging
{
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.nav_host_fragment, true)]
    [Register("dranono.droid.views.messaging.ChatView")]
    public class ChatView : BaseFragment<ChatViewModel>
    {
        private MvxRecyclerView _messages;
        private View _newMessagesAvailable;
        /// <summary>
        /// This stays true until the first collection change that adds items. That first batch
        /// always scrolls to the bottom.
        /// </summary>
        private bool _initialLoad = true;
        /// <summary>
        /// Stores the MessageId of the last list item as of the previous collection change. It is
        /// used to tell new messages at the end apart from earlier messages inserted above.
        /// </summary>
        private int lastMessageId;

        protected override int FragmentId => Resource.Layout.messaging_view;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            FindViews(view);

            view.FindViewById<TextView>(Resource.Id.noMessages).Text = "Start chatting with " + ViewModel.OtherPartyName;

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();

            SetTitles();
        }

        public override void OnPause()
        {
            base.OnPause();

            // Only the subtitle is cleared, because it holds the property address, which other
            // screens should not keep.
            ClearSubtitle();
        }

        void SetTitles()
        {
            if (((AppCompatActivity)ParentActivity)?.SupportActionBar != null)
            {
                ((AppCompatActivity)ParentActivity).SupportActionBar.Title = ViewModel.PrivatePageTitle;
                // The subtitle is set only when there is an address. Otherwise the subtitle left
                // by the previous state stays as it is.
                if (!string.IsNullOrEmpty(ViewModel.PropertyAddress))
                {
                    ((AppCompatActivity)ParentActivity).SupportActionBar.Subtitle = ViewModel.PropertyAddress;
                }
            }

        }

        void ClearSubtitle()
        {
            if (((AppCompatActivity)ParentActivity)?.SupportActionBar != null)
            {
                ((AppCompatActivity)ParentActivity).SupportActionBar.Subtitle = string.Empty;
            }
        }

        private void FindViews(View view)
        {
            _messages = view.FindViewById<MvxRecyclerView>(Resource.Id.threadContents);
            _messages.LayoutChange += (sender, e) =>
            {
                // The list only shrinks from the bottom, for example when the on-screen keyboard
                // opens. In that case the newest message is scrolled back into view.
                if (_messages.ItemsSource.Count() > 0 && e.OldBottom > e.Bottom)
                {
                    ScrollToLatestMessage();
                }
            };
            
            // The handler is async void, so LoadEarlierMessages runs without the scroll event
            // waiting for it.
            _messages.ScrollChange += async (sender, e) =>
            {
                if (IsUserAtBottom())
                {
                    _newMessagesAvailable.Visibility = ViewStates.Gone;
                }

                // Earlier messages are loaded only when the first item is visible and the previous
                // scroll offset was above zero, meaning the user actually scrolled up to reach the
                // top.
                if (IsUserAtTop() && e.OldScrollY > 0)
                {
                    await ViewModel.LoadEarlierMessages();
                }
            };

            var scrollButton = view.FindViewById<AndroidX.AppCompat.Widget.AppCompatImageButton>(Resource.Id.latestMessageButton);
            scrollButton.Click += (sender, e) =>
            {
                ScrollToLatestMessage();
            };

            var expandedMessageView = view.FindViewById(Resource.Id.expandedMessageView);
            var expandedMessageEntry = view.FindViewById(Resource.Id.expandedMessageEntry);

            // Expanding shows the larger entry panel and gives its text field focus. Collapsing
            // and sending both hide the panel again.
            view.FindViewById<ImageButton>(Resource.Id.quickMessageExpand).Click += (sender, e) =>
            {
                expandedMessageView.Visibility = ViewStates.Visible;
                expandedMessageEntry.RequestFocus();
            };

            view.FindViewById<ImageButton>(Resource.Id.quickMessageCollapse).Click += (sender, e) =>
            {
                expandedMessageView.Visibility = ViewStates.Gone;
            };

            view.FindViewById(Resource.Id.chatMessageSendButton).Click += (sender, e) =>
            {
                expandedMessageView.Visibility = ViewStates.Gone;
            };

            // The frame around the message container is drawn with the selected border while the
            // expanded entry has focus.
            view.FindViewById(Resource.Id.expandedMessageEntry).FocusChange += (sender, e) =>
            {
                var chatMessageContainer = view.FindViewById(Resource.Id.chatMessageContainer);

                if (e.HasFocus)
                {                    
                    chatMessageContainer.SetBackgroundResource(Resource.Drawable.borders_frames_selected);
                }
                else
                {
                    chatMessageContainer.SetBackgroundResource(Resource.Drawable.borders_frames);
                }
            };
            
            _newMessagesAvailable = view.FindViewById<View>(Resource.Id.newMessagesAvailable);

            _newMessagesAvailable.Click += (sender, e) =>
            {
                ScrollToLatestMessage();
            };

            // This subscription is removed in Dispose.
            ViewModel.ListItems.CollectionChanged += ListItems_CollectionChanged;
        }

        private void ListItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // On the first batch of added items the view jumps to the latest message. If the view
            // model flagged a title change, the title is applied once and the flag is reset.
            if (_initialLoad && e != null && (e.NewItems?.Count) > 0)
            {
                _initialLoad = false;
                ScrollToLatestMessage();
                if (ViewModel.PageTitleUpdated && ((AppCompatActivity)ParentActivity)?.SupportActionBar != null)
                {
                    ((AppCompatActivity)ParentActivity).SupportActionBar.Title = ViewModel.PrivatePageTitle;
                    ViewModel.PageTitleUpdated = false;
                }
            }
            else if (e != null && e.NewItems?.Count > 0)
            {
                // The count of added items is passed as an offset. For example, with 23 items
                // after 3 were added and the last visible position at 19, the check is 19 + 3 + 1
                // = 23, so the user was at the bottom before the insert.
                if (IsUserAtBottom(e.NewItems.Count) == true)
                {
                    ScrollToLatestMessage();
                }
                else
                {
                    // Items loaded above the current ones leave the last MessageId unchanged, so
                    // only messages added at the end show the banner.
                    if (lastMessageId != ViewModel.ListItems.LastOrDefault()?.MessageId)
                    {
                        _newMessagesAvailable.Visibility = ViewStates.Visible;
                    }
                }
            }
            // This runs after every collection change, including ones with no new items, and
            // becomes 0 when the list is empty.
            lastMessageId = ViewModel.ListItems.LastOrDefault()?.MessageId ?? 0;
        }

        private bool IsUserAtBottom(int offset = 0)
        {
            if (_messages.GetLayoutManager().ItemCount < 0)
            {
                return true;
            }

            var linearLayoutManager = (LinearLayoutManager)_messages.GetLayoutManager();
            var totalItemCount = linearLayoutManager.ItemCount;

            // Compares the last visible position plus the offset with the item count. With no
            // offset, the last item must be on screen.
            return (linearLayoutManager.FindLastVisibleItemPosition() + offset + 1 == totalItemCount);
        }

        private bool IsUserAtTop()
        {
            if (_messages.GetLayoutManager().ItemCount < 0)
            {
                return true;
            }
            var linearLayoutManager = (LinearLayoutManager)_messages.GetLayoutManager();

            return (linearLayoutManager.FindFirstVisibleItemPosition() == 0);
        }

        private void ScrollToLatestMessage()
        {
            // Nothing happens when the list has not been found yet or has no items.
            if (_messages == null || _messages?.ItemsSource?.Count() < 1)
            {
                return;
            }

            // The last index is count − 1, so 10 messages scroll to position 9. The new-messages
            // banner is hidden because the latest message is now shown.
            _messages.SmoothScrollToPosition(_messages.ItemsSource.Count() - 1);
            _newMessagesAvailable.Visibility = ViewStates.Gone;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (ViewModel?.ListItems != null)
                {
                    // Unsubscribing means the view model's collection no longer keeps a reference
                    // to this fragment through the handler.
                    ViewModel.ListItems.CollectionChanged -= ListItems_CollectionChanged;
                }
            }

            base.Dispose(disposing);
        }
    }
}
