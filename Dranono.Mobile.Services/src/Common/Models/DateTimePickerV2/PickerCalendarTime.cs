/*
 * Wraps a CalendarTime as a picker entry: it copies the time's members and adds highlighted,
 * original and 12-hour-clock flags, and each flag's setter raises PropertyChanged with its own
 * name.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Dranono.Mobile.Services.Viewings.Models.Domain;

namespace Dranono.Mobile.Services.Common.Models.DateTimePickerV2
{
    public class PickerCalendarTime : CalendarTime, INotifyPropertyChanged
    {

        private bool _isHighlighted;
        private bool _isOriginal;
        private bool _use12HourClock;

        public PickerCalendarTime()
        {
        }

        /// <summary>
        /// A null time returns before anything is set, so Use12HourClock stays false even when
        /// use12HourClock is true. Otherwise the five copied members are assigned first and the
        /// clock flag last.
        /// </summary>
        public PickerCalendarTime(CalendarTime time, bool use12HourClock)
        {
            if (time == null)
                return;

            AppointmentInvolvesUser = time.AppointmentInvolvesUser;
            Available = time.Available;
            From = time.From;
            Instant = time.Instant;
            To = time.To;
            Use12HourClock = use12HourClock;
        }

        public bool IsHighlighted
        {
            get => _isHighlighted;
            set
            {
                _isHighlighted = value;
                OnPropertyChanged();
            }
        }
        

        public bool IsOriginal
        {
            get => _isOriginal;
            set
            {
                _isOriginal = value;
                OnPropertyChanged();
            }
        }

        public bool Use12HourClock
        {
            get => _use12HourClock;
            set
            {
                _use12HourClock = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The name comes from CallerMemberName, so the IsOriginal setter raises the event with
        /// "IsOriginal". With no handler attached, the call does nothing.
        /// </summary>
        public virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }        
    }
}
