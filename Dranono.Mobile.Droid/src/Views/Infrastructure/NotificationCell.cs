/*
 * A notification list cell that inflates its item layout into itself and has two properties that
 * restyle it when they are set. IsNotRead switches the container background between an unread
 * colour and transparent, and CellType picks the icon for the notification type. Both setters use
 * views that are looked up in the constructor, so they work only after construction has finished.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using Dranono.Mobile.Droid.ExtensionMethods;
using Dranono.Mobile.Droid.Resources;
using Dranono.Mobile.Droid.Resources.Adapters.Notifications;
using Dranono.Mobile.Services.Notifications.Enums;

namespace Dranono.Mobile.Droid.Views.Infrastructure
{
    public class NotificationCell : LinearLayout
    {
        
        private LinearLayout _container;
        private ImageView _notificationType;
        private bool _isNotRead;
        private NotificationType _cellType;


        /// <summary>
        /// Android calls this context-and-attributes constructor when the cell is inflated from
        /// XML.
        /// </summary>
        public NotificationCell(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            View view = InflateView(context);
            FindViews(view);
        }
        
        View InflateView(Context context)
        {
            // Passing this as the root attaches the inflated layout to the cell and returns the
            // cell itself, so FindViews searches inside it.
            var view = LayoutInflater.From(context).Inflate(Resource.Layout.cell_notification_item, this);
            return view;
        }

        void FindViews(View view)
        {
            _container = view.FindViewById<LinearLayout>(Resource.Id.notification_content_container);
            _notificationType = view.FindViewById<ImageView>(Resource.Id.notification_image);

        }

        public bool IsNotRead
        {
            get
            {
                return _isNotRead;
            }
            set
            {
                // The value is stored before styling; the background changes only when this setter
                // runs, never in the getter.
                _isNotRead = value;
                if (_isNotRead)
                {
                    _container.SetBackgroundColor(Color.ParseColor(Resources.GetString(Resource.Color.notification_unread_background)));
                }
                else
                {
                    _container.SetBackgroundColor(Color.Transparent);
                }
            }
        }

        public NotificationType CellType
        {
            get
            {
                return _cellType;
            }
            set
            {
                _cellType = value;

                // Each of the five listed types gets its own drawable, and any other value goes to
                // the default branch.
                switch (_cellType)
                {
                    case NotificationType.Personalised:
                        _notificationType.SetImageResource(Resource.Drawable.ic_notification_personalised);
                        break;
                    case NotificationType.Service:
                        _notificationType.SetImageResource(Resource.Drawable.ic_notification_service);
                        break;
                    case NotificationType.General:
                        _notificationType.SetImageResource(Resource.Drawable.ic_notification_general);
                        break;
                    case NotificationType.Feedback:
                        _notificationType.SetImageResource(Resource.Drawable.ic_notification_feedback);
                        break;
                    case NotificationType.Offers:
                        _notificationType.SetImageResource(Resource.Drawable.ic_notification_offers);
                        break;
                    default:
                        _notificationType.SetImageResource(Android.Resource.Color.Transparent);
                        break;
                }
            }
        }
    }
}
