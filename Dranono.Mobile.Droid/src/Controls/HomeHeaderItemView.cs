/*
 * Android compound view for one item of a home header, showing a status pill, a date/time line and
 * an address line. Each constructor runs Initialize, which inflates the layout into this view and
 * caches the three child views. The properties then read and write those children directly, so
 * they depend on Initialize having found each child.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Dranono.Mobile.Core.Common.ViewModels;

namespace Dranono.Mobile.Droid.Controls
{
    public class HomeHeaderItemView : LinearLayout
    {
        public HomeHeaderItemView(Context context) : base(context)
        {
            Initialize();
        }

        public HomeHeaderItemView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public HomeHeaderItemView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        private PillView cc_statusPill;
        private TextView txt_datetime;
        private TextView txt_address;

        void Initialize()
        {
            // Passing this as the root attaches the inflated children to this LinearLayout, so the
            // lookups below search its new children.
            var view = View.Inflate(Context, Resource.Layout.view_homeheader_item, this);

            cc_statusPill = view.FindViewById<PillView>(Resource.Id.cc_statusPill);
            txt_datetime = view.FindViewById<TextView>(Resource.Id.txt_datetime);
            txt_address = view.FindViewById<TextView>(Resource.Id.txt_address);
        }

        /// <summary>
        /// The pill holds the status itself; this view keeps no copy of its own.
        /// </summary>
        public StatusPillViewModel Status
        {
            get => cc_statusPill.Status;
            set => cc_statusPill.Status = value;
        }

        /// <summary>
        /// The text is shown exactly as given; no date formatting happens here.
        /// </summary>
        public string DateTime
        {
            get => txt_datetime.Text;
            set => txt_datetime.Text = value;
        }

        public string Address
        {
            get => txt_address.Text;
            set => txt_address.Text = value;
        }
    }
}
