/*
 * Renders one conversation summary as a list row. The constructor inflates the row layout into
 * this LinearLayout and caches its child views. The ItemViewModel and Unread setters each re-run
 * SetValues, so the row reflects both values whichever is set last. Unread state switches
 * typefaces, title colour and the unread dot, while the model supplies address, title, timestamp
 * and body text. The cell listens to the current model's PropertyChanged and detaches from the
 * previous model whenever a new one is assigned.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Android.Util;
using AndroidX.Core.Content;
using Dranono.Mobile.Core.Messaging.Models;
using Android.Views;
using Android.Widget;
using FFImageLoading.Transformations;
using Dranono.Mobile.Core.Common.Helpers;
using Dranono.Mobile.Core.Messaging.Helpers;
using static Android.Content.Res.Resources;
using AApplication = Android.App.Application;

namespace Dranono.Mobile.Droid.Views.Messaging
{
    public class MessageListCell : LinearLayout
    {
        private TextView _propertyAddressText;
        private TextView _titleView;
        private ImageView _unreadIndicatorView;
        private TextView _bodyView;
        private TextView _timestampView;

        /// <summary>
        /// Current model; it is changed only through ItemViewModel so that the PropertyChanged
        /// subscription follows it.
        /// </summary>
        private ConversationThreadSummaryModel _itemViewModel;

        private bool _unread;

        public MessageListCell(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            // Inflating with this cell as root attaches the row layout to the cell and returns the
            // cell, so FindViews searches the cell's own children.
            var view = InflateView(context);
            FindViews(view);
        }

        private View InflateView(Context context)
        {
            return LayoutInflater.From(context).Inflate(Resource.Layout.row_message_list_item, this);
        }

        private void FindViews(View view)
        {
            _propertyAddressText = view.FindViewById<TextView>(Resource.Id.propertyAddressText);
            _titleView = view.FindViewById<TextView>(Resource.Id.titleView);
            _bodyView = view.FindViewById<TextView>(Resource.Id.bodyView);
            _timestampView = view.FindViewById<TextView>(Resource.Id.timestampView);
            _unreadIndicatorView = view.FindViewById<ImageView>(Resource.Id.unreadIndicatorView);
        }

        private void ItemViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a ShowSeparator change is handled here, and it refreshes just the address text,
            // not its visibility or any other field.
            if (e.PropertyName == nameof(ItemViewModel.ShowSeparator) && ItemViewModel != null)
            {
                _propertyAddressText.Text = ItemViewModel.PropertyAddressText;
            }
        }

        private void SetValues()
        {
            if (ItemViewModel != null)
            {
                var isUnread = Unread;
                var typeface = isUnread ? Typeface.DefaultBold : Typeface.Default;

                _propertyAddressText.Text = ItemViewModel.PropertyAddressText;
                // A null or empty address collapses the line with Gone so it takes no space in the
                // row.
                _propertyAddressText.Visibility = string.IsNullOrEmpty(ItemViewModel.PropertyAddressText) ? ViewStates.Gone : ViewStates.Visible;
                _titleView.SetTextColor(ContextCompat.GetColorStateList(AApplication.Context, isUnread ? Resource.Color.pb_01_primary : Resource.Color.pb_01_secondary));
                _bodyView.Typeface = typeface;
                _timestampView.Typeface = typeface;

                // Without a latest message, title, timestamp and body keep whatever text they
                // already hold.
                if (ItemViewModel.LatestMessage != null)
                {
                    // Group chats show the other participants' names; one-to-one chats show the
                    // latest message's other party.
                    _titleView.Text = ItemViewModel.IsGroupChat ? ItemViewModel.OtherParticipantsNames : ItemViewModel.LatestMessage.OtherPartyName;
                    _timestampView.Text = ItemViewModel.LatestMessage.TimeStamp;
                    _bodyView.Text = ItemViewModel.LatestMessage.Body;
                }

                _bodyView.SetTextColor(Color.ParseColor(Resources.GetString(Resource.Color.OD_GreyDarkest)));
                _timestampView.SetTextColor(Color.Black);
                _unreadIndicatorView.Visibility = isUnread ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        public ConversationThreadSummaryModel ItemViewModel
        {
            get => _itemViewModel;
            set
            {
                // Detach from the previous model first so its later changes no longer write into
                // this cell.
                if (_itemViewModel != null)
                {
                    _itemViewModel.PropertyChanged -= ItemViewModel_PropertyChanged;
                }

                _itemViewModel = value;

                // Rendering runs before subscribing; with a null value nothing is rendered and no
                // handler is attached.
                SetValues();

                if (_itemViewModel != null)
                {
                    _itemViewModel.PropertyChanged += ItemViewModel_PropertyChanged;
                }
            }
        }

        public bool Unread
        {
            get => _unread;
            set
            {
                // Setting Unread before a model is assigned only stores the flag; it is applied
                // once ItemViewModel is set.
                _unread = value;
                SetValues();
            }
        }
    }
}
