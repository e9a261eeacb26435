/*
 * Wraps a CalendarTime and formats its From offset as a 24-hour label, e.g. 9 h 30 min gives
 * "9:30" and 14 h 5 min gives "14:05". A null time leaves Text empty.
 */
using System;
using Dranono.Mobile.Core.Common.Base;
using Dranono.Mobile.Services.Viewings.Models.Domain;

namespace Dranono.Mobile.Core.Common.ViewModels
{
    public class CalendarTimeViewModel : ObservableObject
    {
        public CalendarTimeViewModel(CalendarTime time)
        {
            if (time == null)
            {
                return;
            }

            CalendarTime = time;
            var d = new DateTime();
            d += time.From;
            Text = d.ToString("H:mm");
        }
        

        public CalendarTime CalendarTime { get; private set; }

        private string _text = string.Empty;
        public string Text
        {
            get => _text;
            private set => SetProperty(ref _text , value);
        }
    }
}
