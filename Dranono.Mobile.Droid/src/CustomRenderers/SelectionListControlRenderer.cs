/*
 * Shows a SelectionListControl as an Android RadioGroup with one RadioButton per option, and keeps
 * the selection in sync in both directions. OnElementChanged builds the group plus _valuesList,
 * whose positions match the button child indexes. A user tap goes through
 * ButtonGroup_CheckedChange, which writes index, text and value back to the element and runs its
 * command. When SelectedIndex or SelectedObject changes on the element, the matching button is
 * checked with that handler detached. Tint, background and orientation changes are copied straight
 * to the native views.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Dranono.Mobile.Shared.Common.Controls;
using System;
using System.Collections;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Dranono.Mobile.Droid.CustomRenderers
{
    /// <summary>
    ///     A radio button custom control.
    /// </summary>
    public class SelectionListControlRenderer : ViewRenderer<SelectionListControl, RadioGroup>
    {
        /// <summary>
        /// Option values in child order: entry i is the value of radio button i. It is recreated on
        /// each element change and set to null on dispose.
        /// </summary>
        private IList _valuesList;
        private Context _context;

        public SelectionListControlRenderer(Context context) : base(context)
        {
            _context = context;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Every child is cast to RadioButton, which holds because the group only ever gets the
            // buttons added in OnElementChanged.
            if (e.PropertyName == SelectionListControl.TintColorProperty.PropertyName)
            {
                for (int i = 0; i < Control.ChildCount; i++)
                {
                    ((RadioButton) Control.GetChildAt(i)).SetTextColor(Element.TintColor.ToAndroid());
                }
            }
            else if (e.PropertyName == VisualElement.BackgroundColorProperty.PropertyName)
            {
                Control.SetBackgroundColor(Element.BackgroundColor.ToAndroid());
            }
            else if (e.PropertyName == SelectionListControl.SelectedIndexProperty.PropertyName)
            {
                // The handler is detached so Check does not rewrite SelectedText and
                // SelectedObject or run ValueChangedCommand for a change the element made itself.
                Control.CheckedChange -= ButtonGroup_CheckedChange;
                try
                {
                    int index = Element.SelectedIndex;

                    // GetChildAt returns null for an out-of-range index such as -1 or the child
                    // count, so nothing is checked in that case.
                    var selectedRadioButton = (RadioButton) Control.GetChildAt(index);
                    if (selectedRadioButton != null && !selectedRadioButton.Checked)
                        Control.Check(selectedRadioButton.Id);
                }
                finally
                {
                    Control.CheckedChange += ButtonGroup_CheckedChange;
                }
            }
            else if (e.PropertyName == SelectionListControl.ButtonLayoutOrientationProperty.PropertyName)
            {
                if (Element.ButtonLayout == SelectionListControl.ButtonLayoutOrientation.horizontal)
                {
                    Control.Orientation = Android.Widget.Orientation.Horizontal;
                }
                else
                {
                    Control.Orientation = Android.Widget.Orientation.Vertical;
                }
            }

            else if (e.PropertyName == SelectionListControl.SelectedObjectProperty.PropertyName)
            {
                Control.CheckedChange -= ButtonGroup_CheckedChange;
                try
                {
                    object selectedObject = Element.SelectedObject;
                    if (selectedObject != null)
                    {
                        // IndexOf compares with Equals. A value that matches no option gives -1,
                        // and the selection is left unchanged.
                        int index = _valuesList.IndexOf(selectedObject);
                        if (index > -1)
                        {
                            var selectedRadioButton = (RadioButton)Control.GetChildAt(index);
                            if (!selectedRadioButton.Checked)
                            {
                                Control.Check(selectedRadioButton.Id);

                                // Index and text are written here because the detached handler
                                // will not do it. Setting SelectedIndex re-enters the branch
                                // above, which finds the button already checked.
                                Element.SelectedIndex = index;
                                Element.SelectedText = selectedRadioButton.Text;
                            }
                        }
                    }
                }
                finally
                {
                    // The nested SelectedIndex change may already have reattached the handler.
                    Control.CheckedChange -= ButtonGroup_CheckedChange;
                    Control.CheckedChange += ButtonGroup_CheckedChange;
                }
            }
        }

        protected override void OnElementChanged(ElementChangedEventArgs<SelectionListControl> e)
        {
            base.OnElementChanged(e);

            // With no element, no native control is created.
            if(Element == null) { return; }

            Android.Widget.RadioGroup.LayoutParams param =  null;

                _valuesList = new ArrayList();

            var radioGroup = new RadioGroup(Context);
            if (Element.ButtonLayout == SelectionListControl.ButtonLayoutOrientation.horizontal)
            {
                radioGroup.Orientation = Android.Widget.Orientation.Horizontal;
                // Only horizontal layouts get spacing: a left margin of ButtonHorizontalSpacing
                // pixels, with no dp conversion. The single params object is shared by every
                // button after the first. With spacing 20, three buttons get left margins of 0, 20
                // and 20.
                param = new RadioGroup.LayoutParams(_context, null);
                    param.SetMargins(Element.ButtonHorizontalSpacing, 0, 0, 0);
            }
            else
            {
                radioGroup.Orientation = Android.Widget.Orientation.Vertical;
            }
            radioGroup.SetBackgroundColor(Element.BackgroundColor.ToAndroid());
            // The handler is attached before buttons are checked, so the Check below raises it
            // during construction. The handler then returns early because the checked index equals
            // SelectedIndex.
            radioGroup.CheckedChange += ButtonGroup_CheckedChange;

            if (e.NewElement?.Children?.Count > 0)
            {
                for (int i = 0; i < e.NewElement.Children.Count; i++)
                {
                    SelectionListControlOption option = e.NewElement.Children[i];

                    var radioButton = new RadioButton(Context);
                    radioButton.SetTextColor(Element.TintColor.ToAndroid());
                    radioButton.Text = option.Text;
                    
                    if (i > 0)
                        radioButton.LayoutParameters = param;

                    radioGroup.AddView(radioButton);

                    if (Element.SelectedIndex == i)
                        radioGroup.Check(radioButton.Id);

                    _valuesList.Add(option.Value);
                }
            }
            SetNativeControl(radioGroup);
        }

        /// <summary>
        /// CheckedId -1 means the selection was cleared and is ignored. Otherwise the id is
        /// resolved to a view and then to its child index. Returning when it already equals
        /// SelectedIndex stops loops from element-driven checks. The writes go in the order index,
        /// text, value, and each may raise OnElementPropertyChanged. The SelectedObject branch then
        /// finds the button already checked. The command receives the child index, for example 2
        /// for the third option.
        /// </summary>
        private void ButtonGroup_CheckedChange(object sender, RadioGroup.CheckedChangeEventArgs e)
        {
            var radioGroup = (RadioGroup) sender;
            if (e.CheckedId != -1)
            {
                int checkedId = e.CheckedId;
                Android.Views.View radioButton = radioGroup.FindViewById(checkedId);
                int radioId = radioGroup.IndexOfChild(radioButton);

                if (radioId == Element.SelectedIndex)
                    return;

                string selectedItemText = ((RadioButton) radioGroup.GetChildAt(radioId)).Text;
                Element.SelectedIndex = radioId;
                Element.SelectedText = selectedItemText;
                Element.SelectedObject = _valuesList[radioId];

                //Observable interface/MvvmCross does not handle for us the command invocation, so handle it manually.
                if (Element.ValueChangedCommand != null && Element.ValueChangedCommand.CanExecute(radioId))
                    Element.ValueChangedCommand.Execute(radioId);
            }
        }

        /// <summary>
        /// Unhooks the native group's event before base disposal, and releases the value list.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (Control != null)
            {
                Control.CheckedChange -= ButtonGroup_CheckedChange;
            }
            _valuesList = null;
            base.Dispose(disposing);
        }
    }
}
