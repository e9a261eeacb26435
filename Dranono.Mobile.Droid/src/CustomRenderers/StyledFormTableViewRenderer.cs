/*
 * Supplies a custom adapter so that TextCell rows are restyled as group headers. Each such row
 * gets bold text in GroupHeaderColor with a 10 dp left padding, and the row's second child is
 * painted the same color. Rows of other cell types come back from the base adapter unchanged. The
 * restyle walks nested LinearLayouts by position. Any exception thrown during it is swallowed, and
 * the row is returned as the base built it.
 */
using Android.Content;
using Android.Widget;
using Plugin.CurrentActivity;
using Dranono.Mobile.Shared.Common.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using System;
using Android.Graphics;
using Android.Views;

namespace Dranono.Mobile.Droid.CustomRenderers
{
    public class StyledFormTableViewRenderer : Xamarin.Forms.Platform.Android.TableViewRenderer
    {
        public StyledFormTableViewRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// The base TableViewRenderer calls this to get its adapter, so every row passes through
        /// CustomTableViewModelRenderer.GetView.
        /// </summary>
        protected override TableViewModelRenderer GetModelRenderer(Android.Widget.ListView listView, TableView view)
        {
            return new CustomTableViewModelRenderer(Context, listView, view);
        }

        class CustomTableViewModelRenderer : TableViewModelRenderer
        {
            private readonly StyledFormTableView _styledTableView;

            public CustomTableViewModelRenderer(Context context, Android.Widget.ListView listView, TableView view) : base(context, listView, view)
            {
                // This is null when the view is not a StyledFormTableView. Reading
                // GroupHeaderColor then throws inside the try below, and the row is returned
                // unstyled.
                _styledTableView = view as StyledFormTableView;
            }

            public override Android.Views.View GetView(int position, Android.Views.View convertView, ViewGroup parent)
            {
                var cellAdapter = base.GetView(position, convertView, parent);

                // An exact type comparison, so types derived from TextCell, such as ImageCell, are
                // not restyled.
                if (GetCellForPosition(position).GetType() == typeof(TextCell))
                {
                    try
                    {
                        // The label is found at row → child 0 → child 1 → child 0. Each step uses
                        // as and ?., so any mismatch yields a null label and skips the styling.
                        var result = cellAdapter as LinearLayout;
                        var firstCell = (result?.GetChildAt(0) as LinearLayout);
                        var firstChild = firstCell?.GetChildAt(1) as LinearLayout;

                        var label = firstChild?.GetChildAt(0) as TextView;

                        var headerBackgroundView = result?.GetChildAt(1);

                        if (label != null)
                        {
                            label.SetTextColor(_styledTableView.GroupHeaderColor.ToAndroid());
                            label.SetTypeface(label.Typeface, TypefaceStyle.Bold); //for more typefaces please see instructions from Xamarin here: https://docs.microsoft.com/en-us/xamarin/xamarin-forms/platform/custom-renderer/fonts
                            headerBackgroundView.SetBackgroundColor(_styledTableView.GroupHeaderColor.ToAndroid());

                            // Density comes from the current activity rather than the adapter's
                            // context. 10 dp at density 3 is 30 px, rounded by Convert.ToInt32.
                            float density = CrossCurrentActivity.Current.Activity.Resources.DisplayMetrics.Density;
                            int padding = Convert.ToInt32(10 * density);
                            label.SetPadding(padding, 0, 0, 0);
                        }
                    }
                    catch (Exception)
                    {
                        // This catch is entered when label is not found within the LinearLayout and
                        // is a String.

                    }
                }

                return cellAdapter;
            }
        }

    }
}
