/*
 * Turns one DiaryRule into a list-row model: the constructor picks an ItemType from the rule's
 * EventType and dates and fills up to three display strings, and TemplateName returns that
 * ItemType's name, through ITemplateSelector, as the key for a row template. The edit and delete
 * commands are never set here, so the code that creates the row assigns them.
 */
using System;
using System.Text;
using System.Windows.Input;

using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Diary.Models.Response;
using Dranono.Mobile.Shared.Controls;

namespace Dranono.Mobile.Core.Diary.ViewModels
{
    public class AvailabilityItemViewModel : ITemplateSelector
    {
        public DiaryRule Rule { get; set; }

        public AvailabilityTypes ItemType { get; set; }

        public string Text1 { get; set; }

        public string Text2 { get; set; }

        public string Text3 { get; set; }

        public ICommand EditAvailabilityCommand { get; set; }

        public ICommand DeleteAvailabilityCommand { get; set; }

        public string TemplateName => ItemType.ToString();

        public AvailabilityItemViewModel()
        {
        }

        /// <summary>
        /// For an EventType other than the two handled, ItemType keeps its default value and all
        /// three texts stay null.
        /// </summary>
        public AvailabilityItemViewModel(DiaryRule diaryRule)
        {
            Rule = diaryRule;

            if (diaryRule.EventType == EventType.SinlgeDayOnly)
            {
                ItemType = AvailabilityTypes.SinlgeDayOnly;
                Text1 = diaryRule.DateFrom.ToString("dddd, dd MMM yyyy");
                Text2 = diaryRule.Address;
                Text3 = string.Join(", ", diaryRule.Slots);
            }
            else if (diaryRule.EventType == EventType.Availability)
            {
                // A null DateTo becomes DateTime.MaxValue, so an open-ended rule never counts as
                // single-day. Only the calendar dates are compared, so 09:00 to 17:00 on the same
                // day gives SingleDayPeriod.
                if (diaryRule.DateTo.GetValueOrDefault(DateTime.MaxValue).Date == diaryRule.DateFrom.Date)
                {
                    ItemType = AvailabilityTypes.SingleDayPeriod;
                    Text1 = diaryRule.DateFrom.ToString("dddd, dd MMM yyyy");
                    Text2 = string.Join(", ", diaryRule.Slots);
                }
                else
                {
                    ItemType = AvailabilityTypes.Period;

                    var recurrs = BuildDaysOfWeekString(diaryRule);
                    // With no usable days the text stays empty and gets no "Every" prefix.
                    if (!string.IsNullOrWhiteSpace(recurrs))
                    {
                        recurrs = $"Every {recurrs}";
                    }

                    Text1 = recurrs;

                    if (diaryRule.DateTo.HasValue)
                    {
                        Text2 = $"From {diaryRule.DateFrom:dd/MM/yyyy} until {diaryRule.DateTo.Value:dd/MM/yyyy}";
                    }
                    else
                    {
                        Text2 = "until further notice";
                    }

                    Text3 = string.Join(", ", diaryRule.Slots);
                }
            }
        }

        private string BuildDaysOfWeekString(DiaryRule rule)
        {
            var builder = new StringBuilder();
            foreach (int day in rule.Days)
            {
                DayOfWeek dayOfWeek;
                // A numeric string parses to the matching DayOfWeek value, so 0 gives Sunday and 1
                // gives Monday.
                if (Enum.TryParse(day.ToString(), out dayOfWeek))
                {
                    builder.AppendFormat("{0}, ", dayOfWeek.ToString());
                }
            }

            var days = builder.ToString();
            // Removes the trailing separator, so days 1 and 3 give "Monday, Wednesday". An empty
            // Days list returns an empty string.
            if (days.Length > 2)
            {
                days = days.Substring(0, days.Length - 2);
            }

            return days;
        }
    }
}
