/*
 * Renders one chat message bubble bound to a MessageItemViewModel, using one of two layouts chosen
 * once at construction. The constructor reads the messageType attribute first, because InflateView
 * and FindViews both branch on MessageType to pick the layout and its child ids. Assigning
 * MessageViewModel subscribes to its PropertyChanged and calls SetValues. SetValues rebuilds every
 * visible part: text, author, bubble colour and corners, date header, status line and margin. Any
 * property change on the model re-runs all of SetValues.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.CardView.Widget;
using Dranono.Mobile.Core.Common.Formatters;
using Dranono.Mobile.Core.Messaging.ViewModels;
using Color = Android.Graphics.Color;
using Dranono.Mobile.Droid.Controls.Enums;

namespace Dranono.Mobile.Droid.Controls
{
    public class MessageView : LinearLayout
    {
        private View messageDateWrapper;
        private TextView messageDate;
        private CardView messageCard;
        private TextView message;
        private TextView stateMessage;
        private ImageView stateTicks;
        private TextView messageOwner;

        private MessageItemViewModel _messageViewModel;

        /// <summary>
        /// Set from the styled attribute during construction. Assigning it later does not
        /// re-inflate the layout or re-find the child views.
        /// </summary>
        public MessageType MessageType { get; set; }

        public MessageItemViewModel MessageViewModel
        {
            get
            {
                return _messageViewModel;
            }
            set
            {
                // Detaching from the previous model before attaching the new one keeps a reused
                // view from reacting to a model it no longer shows. Assigning null only detaches,
                // and the last content stays on screen because SetValues then returns early.
                if (_messageViewModel != null)
                {
                    _messageViewModel.PropertyChanged -= MessageViewModel_PropertyChanged;
                }

                _messageViewModel = value;

                if (_messageViewModel != null)
                {
                    _messageViewModel.PropertyChanged += MessageViewModel_PropertyChanged;
                }

                SetValues();
            }
        }

        public MessageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            ApplyStyledAttributes(context, attrs);

            var view = InflateView(context);
            FindViews(view);
        }

        private View InflateView(Context context)
        {
            var inflater = LayoutInflater.From(context);

            if (MessageType == MessageType.Mine)
            {
                return inflater.Inflate(Resource.Layout.view_messages_bubble_my, this);
            }

            return inflater.Inflate(Resource.Layout.view_messages_bubble_other, this);
        }

        private void FindViews(View view)
        {
            // Only the Mine layout provides an owner label, and only the other layout provides
            // status ticks. The field for the missing view stays null, so SetValues checks it
            // before use.
            if (MessageType == MessageType.Mine)
            {
                this.messageDateWrapper = view.FindViewById(Resource.Id.messages_saved_datetime_wrapper_mine);
                this.messageDate = view.FindViewById<TextView>(Resource.Id.messages_saved_datetime_mine);
                this.messageCard = view.FindViewById<CardView>(Resource.Id.messages_bubble_mine);
                this.message = view.FindViewById<TextView>(Resource.Id.messages_bubble_text_mine);
                this.stateMessage = view.FindViewById<TextView>(Resource.Id.messages_bubble_status_text_mine);
                this.messageOwner = view.FindViewById<TextView>(Resource.Id.messages_bubble_owner_text_mine);
            }
            else
            {
                this.messageDateWrapper = view.FindViewById(Resource.Id.messages_saved_datetime_wrapper_other);
                this.messageDate = view.FindViewById<TextView>(Resource.Id.messages_saved_datetime_other);
                this.messageCard = view.FindViewById<CardView>(Resource.Id.messages_bubble_other);
                this.message = view.FindViewById<TextView>(Resource.Id.messages_bubble_text_other);
                this.stateMessage = view.FindViewById<TextView>(Resource.Id.messages_bubble_status_text_other);
                this.stateTicks = view.FindViewById<ImageView>(Resource.Id.messages_bubble_status_ticks_other);
            }
        }

        private void ApplyStyledAttributes(Context context, IAttributeSet attrs)
        {
            var typedArray = context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.MessageView, 0, 0);
            // A missing attribute defaults to Mine, and the stored integer is cast straight to the
            // enum.
            var messageTypeId = typedArray.GetInt(Resource.Styleable.MessageView_messageType, (int)MessageType.Mine);
            MessageType = (MessageType)messageTypeId;
        }

        private void SetValues()
        {
            if (MessageViewModel == null)
                return;

            message.Text = MessageViewModel.Text;

            if (messageOwner != null)
            {
                messageOwner.Text = MessageViewModel.AuthorName;
                messageOwner.Visibility = MessageViewModel.IsGroupChat ? ViewStates.Visible : ViewStates.Gone;
            }

            SetBackgroundDrawable();

            messageDate.Text = MessageViewModel.DateText;
            messageDateWrapper.Visibility = MessageViewModel.DateIsVisible ? ViewStates.Visible : ViewStates.Gone;

            // Status text and ticks appear only on the last message of a group. SetStateMessage
            // can then hide the ticks again for the sending and failed states.
            stateMessage.Visibility = MessageViewModel.LastInGroup ? ViewStates.Visible : ViewStates.Gone;

            if (stateTicks != null)
            {
                stateTicks.Visibility = MessageViewModel.LastInGroup ? ViewStates.Visible : ViewStates.Gone;
            }

            if (MessageViewModel.LastInGroup)
            {
                SetStateMessage();
            }

            SetMessagMargin();
        }

        private void SetBackgroundDrawable()
        {
            var shape = new GradientDrawable();
            shape.SetShape(ShapeType.Rectangle);

            // The colour follows the model's IsMine, not the layout type. The chosen resource is
            // read as text and then parsed into a colour.
            var color = MessageViewModel.IsMine ? Resources.GetString(Resource.Color.messages_bubble_body_mine) : Resources.GetString(Resource.Color.messages_bubble_body_other);

            shape.SetColor(Android.Graphics.Color.ParseColor(color));

            SetCornerRadii(shape);

            messageCard.Background = shape;
        }

        /// <summary>
        /// Rounds every corner by 8 dp, then squares the corners on one side where the bubble meets
        /// its neighbours in the same group. Converting to pixels rounds to the nearest whole
        /// number: at density 2.0, 8 * 2 + 0.5 = 16.5, which is truncated to 16.
        /// </summary>
        private void SetCornerRadii(GradientDrawable shape)
        {
            const int cornerRadiusInDpi = 8;
            var density = Resources.DisplayMetrics.Density;
            var cornerRadius = (int)((cornerRadiusInDpi * density) + 0.5f);

            var bottomLeft = cornerRadius;
            var bottomRight = cornerRadius;
            var topLeft = cornerRadius;
            var topRight = cornerRadius;

            var bottomLeftMine = cornerRadius;
            var bottomRightMine = cornerRadius;
            var topLeftMine = cornerRadius;
            var topRightMine = cornerRadius;

            // A message that is both first and last in its group matches none of these branches,
            // so it keeps all four corners rounded.
            if (MessageViewModel.FirstInGroup && !MessageViewModel.LastInGroup)
            {
                bottomRightMine = 0;
                bottomLeftMine = 0;
            }
            else if (MessageViewModel.LastInGroup && !MessageViewModel.FirstInGroup)
            {
                topRight = 0;
                topLeft = 0;
            }
            else if (!MessageViewModel.FirstInGroup && !MessageViewModel.LastInGroup)
            {
                bottomRightMine = 0;
                bottomLeftMine = 0;
                topRight = 0;
                topLeft = 0;
            }

            // GradientDrawable takes eight values as x/y pairs for top-left, top-right,
            // bottom-right and bottom-left. For own messages, top-right is squared for last and
            // middle messages and bottom-right for first and middle messages, while both left
            // corners stay rounded.
            if (MessageViewModel.IsMine)
            {
                shape.SetCornerRadii(new float[] { bottomLeft, bottomRight, topRight, topLeft, bottomLeftMine, bottomRightMine, topRightMine, topLeftMine });
            }
            else
            {
                // Here the squared corners move to the left side: top-left for last and middle
                // messages, and bottom-left for first and middle messages. Both right corners stay
                // rounded.
                shape.SetCornerRadii(new float[] { topRight, topLeft, bottomLeft, bottomRight, topRightMine, topLeftMine, bottomLeftMine, bottomRightMine });
            }
        }

        /// <summary>
        /// Sending and failed states show fixed text and hide the ticks. Sent and delivered states
        /// show the message time as hours and minutes, with one or two ticks. A status matching
        /// none of these leaves the previous text and ticks in place.
        /// </summary>
        private void SetStateMessage()
        {
            if (MessageViewModel.Status == MessageItemViewModelStatus.Loading)
            {
                stateMessage.Text = "Sending...";

                if (stateTicks != null)
                {
                    stateTicks.Visibility = ViewStates.Gone;
                }
            }
            else if (MessageViewModel.Status == MessageItemViewModelStatus.Sent)
            {
                stateMessage.Text = new DateFormatter().ToString(MessageViewModel.Date, Dranono.Mobile.Services.Common.Enums.DateTimeFormat.HHmm);

                if (stateTicks != null)
                {
                    stateTicks.Visibility = ViewStates.Visible;
                    stateTicks.SetImageResource(Resource.Drawable.ic_tick);
                }
            }
            else if (MessageViewModel.Status == MessageItemViewModelStatus.Delivered)
            {
                stateMessage.Text = new DateFormatter().ToString(MessageViewModel.Date, Dranono.Mobile.Services.Common.Enums.DateTimeFormat.HHmm);

                if (stateTicks != null)
                {
                    stateTicks.Visibility = ViewStates.Visible;
                    stateTicks.SetImageResource(Resource.Drawable.ic_double_tick);
                }
            }
            else if (MessageViewModel.Status == MessageItemViewModelStatus.Failed)
            {
                stateMessage.Text = "Failed to send";
                if (stateTicks != null)
                {
                    stateTicks.Visibility = ViewStates.Gone;
                }
            }
        }

        /// <summary>
        /// Uses 20 dp for the first message of a group and 2 dp otherwise, applied as the card's
        /// top margin. Each call sets a new wrap-content LayoutParams that replaces the previous
        /// one. At density 1.5, 20 * 1.5 + 0.5 = 30.5, which becomes 30 pixels.
        /// </summary>
        private void SetMessagMargin()
        {
            var bottomMargin = 2;

            if (MessageViewModel.FirstInGroup)
            {
                bottomMargin = 20;
            }

            var density = Resources.DisplayMetrics.Density;
            var bottomMarginInDps = (int)((bottomMargin * density) + 0.5f);

            var lp = new LinearLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
            lp.SetMargins(0, bottomMarginInDps, 0, 0);

            messageCard.LayoutParameters = lp;
        }

        private void MessageViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            SetValues();
        }
    }
}
