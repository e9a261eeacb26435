/*
 * Holds the observable state of one day in a date picker: its date, whether it is available,
 * highlighted or selected, and a text and background color pair for each of the default,
 * unavailable, selected and highlighted looks. Every property setter stores its value and then
 * calls OnPropertyChanged, which raises PropertyChanged with that property's name so bound views
 * can refresh. An item is built either empty or from a CalendarDate, whose Available and Date
 * values it copies.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Dranono.Mobile.Services.Viewings.Models.Domain;
using Xamarin.Forms;

namespace Dranono.Mobile.Services.Common.Models.DateTimePickerV2
{
    public class DateDayItem : INotifyPropertyChanged
    {
        private bool _IsHighlighted;
        private bool _isSelected;
        private DateTime _date;
        /// <summary>
        /// Starts true, so an item made with the parameterless constructor, or from a null
        /// CalendarDate, counts as available.
        /// </summary>
        private bool _isAvailable = true;

        private Color _defaultTextColor = Color.Gray;
        private Color _defaultBackgroundColor = Color.Transparent;

        private Color _unavailableTextColor = Color.LightGray;
        private Color _unavailableBackgroundColor = Color.Transparent;

        private Color _selectedTextColor = Color.White;
        private Color _selectedBackgroundColor = Color.Green;

        private Color _highlightedTextColor = Color.White;
        private Color _highlightedBackgroundColor = Color.Purple;

        public DateDayItem()
        {
        }

        /// <summary>
        /// A null calDate returns early and keeps the defaults: IsAvailable stays true and Date
        /// stays default(DateTime). The values are assigned through the properties, so
        /// PropertyChanged fires, but no handler can be attached yet while the constructor runs.
        /// </summary>
        public DateDayItem(CalendarDate calDate)
        {
            if (calDate == null)
                return;

            IsAvailable = calDate.Available;
            Date = calDate.Date;
        }

        public bool IsAvailable
        {
            get => _isAvailable;
            // Raises PropertyChanged on every assignment, even when the new value equals the old
            // one; the other setters in this class behave the same way.
            set
            {
                _isAvailable = value;
                OnPropertyChanged();
            }
        }

        public bool IsHighlighted
        {
            get => _IsHighlighted;
            set
            {
                _IsHighlighted = value;
                OnPropertyChanged();
            }
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                OnPropertyChanged();
            }
        }

        public DateTime Date
        {
            get => _date;

            set
            {
                _date = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the calling member's name, so the IsSelected setter raises the
        /// event with "IsSelected" without passing it. The null-conditional call does nothing when
        /// no handler is attached. Because the method is virtual, a subclass can override it.
        /// </summary>
        public virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Each look has a text and background color pair that starts from the field values above.
        /// Changing a color notifies listeners in the same way as the flag properties.
        /// </summary>
        public Color DefaultTextColor
        {
            get => _defaultTextColor;
            set
            {
                _defaultTextColor = value;
                OnPropertyChanged();
            }
        }

        public Color DefaultBackgroundColor
        {
            get => _defaultBackgroundColor;
            set
            {
                _defaultBackgroundColor = value;
                OnPropertyChanged();
            }
        }

        public Color UnavailableTextColor
        {
            get => _unavailableTextColor;
            set
            {
                _unavailableTextColor = value;
                OnPropertyChanged();
            }
        }

        public Color UnavailableBackgroundColor
        {
            get => _unavailableBackgroundColor;
            set
            {
                _unavailableBackgroundColor = value;
                OnPropertyChanged();
            }
        }

        public Color SelectedTextColor
        {
            get => _selectedTextColor;
            set
            {
                _selectedTextColor = value;
                OnPropertyChanged();
            }
        }

        public Color SelectedBackgroundColor
        {
            get => _selectedBackgroundColor;
            set
            {
                _selectedBackgroundColor = value;
                OnPropertyChanged();
            }
        }

        public Color HighlightedTextColor
        {
            get => _highlightedTextColor;
            set
            {
                _highlightedTextColor = value;
                OnPropertyChanged();
            }
        }        

        public Color HighlightedBackgroundColor
        {
            get => _highlightedBackgroundColor;
            set
            {
                _highlightedBackgroundColor = value;
                OnPropertyChanged();
            }
        }
    }
}
